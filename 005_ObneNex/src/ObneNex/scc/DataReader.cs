/*
 * Reader contract: set a cipher and digester, list recipient infos, read data into an OutputStream
 * with a secret key, and return a digest through a ref array.
 */
using System.Runtime.CompilerServices;
using ObneNex.io;
using ObneNex.sce;
using ObneNex.security;

namespace ObneNex.scc
{
	public interface DataReader
	{
		void SetAlgorithms(SymmetricEncryption symmetricEncryption, Digester digester);
        RecipientInfo[] GetRecipientInfos();
        void StartReadData(SecretKey secretKey, OutputStream output, ref byte[] digest);
        void Close();
    }
}
