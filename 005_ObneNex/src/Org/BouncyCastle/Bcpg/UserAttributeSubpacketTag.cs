/*
 * OpenPGP user attribute subpacket types; only the image attribute, type 1, is defined.
 */
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Bcpg
{
	public enum UserAttributeSubpacketTag
	{
		ImageAttribute = 1
	}
}
