using System.Runtime.CompilerServices;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;

namespace Org.BouncyCastle.Bcpg
{
    /// <summary>Basic interface for BCPG key objects.</summary>
	public interface IBcpgKey
	{
		/**
        * return the name of the key format.
        */
		string Format { get; }
    }
}
