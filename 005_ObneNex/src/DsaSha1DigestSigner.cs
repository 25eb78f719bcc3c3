/*
 * Pairs a DSA signer with SHA-1, hashing messages before signing and verifying.
 */
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Signers;

internal sealed class DsaSha1DigestSigner
	: DsaDigestSigner
{
	internal DsaSha1DigestSigner() : base(new DsaSigner(), new Sha1Digest())
	{
	}
}
