/*
 * Takes symmetric, asymmetric, signing and digest algorithm objects through SetAlgorithms and
 * produces an AllData result from GenerateData.
 */
using System.Runtime.CompilerServices;
using ObneNex.sce;
using ObneNex.p7.security;
using ObneNex.p7.asn1;
using ObneNex.p7.util;
using ObneNex.io;

namespace ObneNex.scc
{
	public interface DataBuilder
    {
        void SetAlgorithms(SymmetricEncryption symmetricEncryption, AsymmetricEncryption asymmetricEncryption, Signer signer, Digester digester);
        AllData GenerateData();
    }
}
