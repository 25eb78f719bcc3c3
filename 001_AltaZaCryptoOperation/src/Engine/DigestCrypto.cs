using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Digests;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// SHA-256 of the bytes given to Update since the last Digest(), or of what passes through a
	/// digest stream.
	/// </summary>
	public abstract class DigestCrypto
	{
		public static DigestCrypto GetInstance(DigestId digest, Provider provider)
		{
			return ProviderSupport.Select<DigestCrypto>(provider,
				() => new MicrosoftDigestCrypto(), () => new BouncyCastleDigestCrypto());
		}

		public DigestCryptoStream GetDigestStream(Stream inner)
		{
			return new DigestCryptoStream(inner, this);
		}

		public void Update(byte[] data)
		{
			Update(data, 0, data.Length);
		}

		public abstract void Update(byte[] data, int offset, int count);

		/// <summary>
		/// Returns the hash and starts anew.
		/// </summary>
		public abstract byte[] Digest();
	}

	internal sealed class MicrosoftDigestCrypto : DigestCrypto
	{
		private HashAlgorithm hash_ = SHA256.Create();

		public override void Update(byte[] data, int offset, int count)
		{
			hash_.TransformBlock(data, offset, count, null, 0);
		}

		public override byte[] Digest()
		{
			hash_.TransformFinalBlock(new byte[0], 0, 0);
			var value = hash_.Hash;
			hash_ = SHA256.Create();
			return value;
		}
	}

	internal sealed class BouncyCastleDigestCrypto : DigestCrypto
	{
		private readonly Sha256Digest digest_ = new Sha256Digest();

		public override void Update(byte[] data, int offset, int count)
		{
			digest_.BlockUpdate(data, offset, count);
		}

		public override byte[] Digest()
		{
			var value = new byte[digest_.GetDigestSize()];
			digest_.DoFinal(value, 0);
			return value;
		}
	}

	/// <summary>
	/// Hashes what is written through it to the inner stream. Closing it leaves the inner stream
	/// open for its owner to close.
	/// </summary>
	public sealed class DigestCryptoStream : Stream
	{
		private readonly Stream inner_;
		private readonly DigestCrypto digest_;

		internal DigestCryptoStream(Stream inner, DigestCrypto digest)
		{
			inner_ = inner;
			digest_ = digest;
		}

		/// <summary>
		/// Closes this stream and returns the hash of what was written.
		/// </summary>
		public byte[] CloseAndGetHashValue()
		{
			Close();
			return digest_.Digest();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			digest_.Update(buffer, offset, count);
			inner_.Write(buffer, offset, count);
		}

		public override void Flush()
		{
			inner_.Flush();
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new System.NotSupportedException(); } }
		public override long Position
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}
		public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
		public override void SetLength(long value) { throw new System.NotSupportedException(); }
	}
}
