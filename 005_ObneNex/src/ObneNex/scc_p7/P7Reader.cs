using ObneNex.p7.asn1;
using ObneNex.p7.lang;
using ObneNex.p7.math;
using ObneNex.p7.security;
using ObneNex.p7.util;
using ObneNex.scc;
using ObneNex.sce;
using ObneNex.security;
using IO = ObneNex.io;

namespace ObneNex.scc_p7
{
	/// <summary>
	/// Used to instantiate data for an existing SCC file. 
	/// </summary>
	public partial class P7Reader : DataReader
	{
		/// <summary>
		/// Parse an existing file to see data
		/// </summary>
		/// <param name="inputStream">inputstream that contains an scc/p7 file</param>
		private P7Reader(IO.InputStream inputStream)
		{
			this.inputStream = inputStream;
			
			Asn1DecodeListener decodeListener = new P7Reader.DecodeHandler(this);
			BerConverter berConverter = new BerConverter(true);
			
			// Decoding starts at once on its own thread. The public methods meet it through the
			// latches below.
			this.decodeThread = berConverter.asynchronousDecode(this.inputStream, decodeListener);
		}
		
		/// <summary>
		/// Parse an existing file to see data
		/// </summary>
		/// <param name="inputStream">inputstream that contains an scc/p7 file</param>
		/// <returns>an object of the subclass P7Reader</returns>
		public static P7Reader load(IO.InputStream inputStream)
		{
			return new P7Reader(inputStream);
		}
		
		/// <summary>
		/// Set the algorithms used to decipher the reader's content and normally its digest.
		/// </summary>
		/// <param name="symmetricEncryption">the algorithm used to decipher the content</param>
		/// <param name="digester">the algorithm used to hash the content</param>
		public void SetAlgorithms(SymmetricEncryption symmetricEncryption, Digester digester)
		{
			this.symmetricEncryption = symmetricEncryption;
			this.digester = digester;
		}
		
		private void CheckAlgorithms()
		{
			if (this.symmetricEncryption == null || this.digester == null)
			{
				throw new RuntimeException(cc.aao(1183756356));
			}
		}
		
		/// <summary>
		/// Closes the P7Reader, releasing the resource, cancelling async reading.
		/// </summary>
		public void Close()
		{
			// Set before the stream is closed so exceptionCallback can tell a failure caused by
			// Close from a real one. The interrupt frees the decode thread from any latch it waits
			// on.
			this.closed = true;
			try
			{
				this.inputStream.close();
			}
			catch(IO.IOException ex)
			{
				System.Console.WriteLine(ex.Message);
			}
			this.decodeThread.interrupt();
		}
		
		/// <summary>
		/// Written by the decode thread before it counts down contentReadyLatch, and read only
		/// after that latch opens.
		/// </summary>
		private IO.InputStream contentStream;
		
		/// <summary>
		/// Starts an asynchronous operation to deliver plain content to the specified output.
		/// </summary>
		/// <param name="secretKey">the symmetric key used to unlock the encryption</param>
		/// <param name="output">where the decrypted content will go</param>
		/// <param name="digest">the digest will be computed and delivered in this parameter</param>
		public void StartReadData(SecretKey secretKey, IO.OutputStream output, ref byte[] digest)
		{
			this.CheckAlgorithms();
			
			// Handshake order: tell the decode thread a read is wanted, then wait for it to
			// publish contentStream. The decode thread stays paused until contentDoneLatch, so the
			// stream is read while nothing else consumes the input.
			this.readRequestedLatch.countDown();
			this.contentReadyLatch.@await();
			
			try
			{
				this.symmetricEncryption.Decrypt(this.contentStream, output, secretKey, this.digester, ref digest);
			}
			finally
			{
				// Lets the decode thread go on even when decryption fails.
				this.contentDoneLatch.countDown();
			}
		}
		
		/// <summary>
		/// Get the array of recipient infos of this p7.
		/// </summary>
		/// <returns>the array of recipient infos</returns>
		public RecipientInfo[] GetRecipientInfos()
		{
			// Blocks until the decode thread reaches the content element. If decoding fails first,
			// the latch is still released and null is returned.
			if (this.recipientInfos == null)
			{
				System.Console.WriteLine(cc.aao(1183757860));
				this.recipientsLatch.@await();
				System.Console.WriteLine(cc.aao(1183757844));
			}
			
			return this.recipientInfos;
		}
		
		/// <summary>
		/// Get the array of sender certificates of this p7.
		/// </summary>
		/// <returns>the array of sender certificates</returns>
		public X509[] getSenderCertificates()
		{
			// Certificates and signer infos are only published once decoding ends. Decoding cannot
			// pass the content until StartReadData has run, so without that call this waits until
			// a failure or Close.
			if (this.senderCertificates == null)
			{
				this.completedLatch.@await();
			}
			return this.senderCertificates;
		}
		
		/// <summary>
		/// Get the array of signer infos of this p7.
		/// </summary>
		/// <returns>the array of signer infos</returns>
		public P7SignerInfo[] getSignerInfos()
		{
			if (this.signerInfos == null)
			{
				this.completedLatch.@await();
			}
			return this.signerInfos;
		}
		
		private IO.InputStream inputStream;
		private P7RecipientInfo[] recipientInfos;
		private X509[] senderCertificates;
		private P7SignerInfo[] signerInfos;
		/// <summary>
		/// Each latch has a count of one and opens only once, so every stage of the handshake
		/// happens a single time per reader.
		/// </summary>
		private CountDownLatch2 recipientsLatch = new CountDownLatch2(1);
		private CountDownLatch2 readRequestedLatch = new CountDownLatch2(1);
		private CountDownLatch2 contentReadyLatch = new CountDownLatch2(1);
		private CountDownLatch2 contentDoneLatch = new CountDownLatch2(1);
		private CountDownLatch2 completedLatch = new CountDownLatch2(1);
		private Thread decodeThread;
		
		/// <summary>
		/// Read by the decode thread in exceptionCallback.
		/// </summary>
		private volatile bool closed = false;
		
		private SymmetricEncryption symmetricEncryption;
		private ObneNex.sce.Digester digester;
		
		private sealed partial class DecodeHandler : Asn1DecodeListener
		{
			public DecodeHandler(P7Reader reader)
			{
				this.reader = reader;
			}
			
			/// <summary>
			/// Called once per decoded element, in stream order. Issuer and serial number are kept
			/// across calls until the element that completes an info arrives.
			/// </summary>
			public bool decodeCallback(Asn1Element element)
			{
				if (element.matchPath(cc.aao(1183756319)))
				{
					if (issuerElements == null)
					{
						issuerElements = new ObneNex.p7.util.ArrayList<Asn1Element>();
						System.Console.WriteLine(cc.aao(1183756768) + element.getPathAsString());
					}
					// An issuer name spans several consecutive elements. The first element outside
					// the path ends the group, and the group is encoded into one X500Principal.
					issuerElements.@add(element);
				}
				else if (issuerElements != null)
				{
					System.Console.WriteLine(cc.aao(1183756747) + element.getPathAsString());
					byte[] encodedTBSCertificate = BerConverter.encode(issuerElements).toByteArray();
					issuer = new X500Principal(encodedTBSCertificate);
					System.Console.WriteLine(cc.aao(1183756766) + issuer);
					issuerElements = null;
				}
				
				if (element.matchPath(cc.aao(1183756709)))
				{
					serialNumber = (BigInteger)element.getValue();
					System.Console.WriteLine(cc.aao(1183756681) + serialNumber);
				}
				
				if (element.matchPath(cc.aao(1183756701)))
				{
					byte[] encryptedKey = (byte[])element.getValue();
					// Uses the last issuer and serial seen, then clears both so the next info
					// cannot inherit them.
					recipientInfos.@add(new P7RecipientInfo(issuer, serialNumber, encryptedKey));
					issuer = null;
					serialNumber = null;
				}
				
				// The content element: publish the recipient infos, wait for StartReadData, hand
				// over the content stream, then block until decryption ends. The decoder must not
				// move past the content while it is being read.
				if (element.matchPath(cc.aao(1183756643)))
				{
					reader.recipientInfos = recipientInfos.toArray();
					System.Console.WriteLine(cc.aao(1183756659));
					reader.recipientsLatch.countDown();
					System.Console.WriteLine(cc.aao(1183756585));
					reader.readRequestedLatch.@await();
					System.Console.WriteLine(cc.aao(1183756560));
					
					Asn1CustomPrimitive data = (Asn1CustomPrimitive)element;
					reader.contentStream = data.getInputStream();
					reader.contentReadyLatch.countDown();
					reader.contentDoneLatch.@await();
				}
				
				if (element.matchPath(cc.aao(1183758066)))
				{
					// This path index tells certificates apart. A new index closes the certificate
					// collected so far.
					int id = element.getPath()[4];
					if (certificateIndex != id)
					{
						if (certificateElements != null)
						{
							addCollectedCertificate();
						}
					}
					
					if (certificateElements == null)
					{
						certificateElements = new ObneNex.p7.util.ArrayList<Asn1Element>();
						System.Console.WriteLine(cc.aao(1183758017) + element.getPathAsString());
					}
					
					certificateElements.@add(element);
					certificateIndex = id;
				}
				else if (certificateElements != null)
				{
					// The first element outside the certificate path closes the last certificate.
					addCollectedCertificate();
				}
				
				if (element.matchPath(cc.aao(1183757997)))
				{
					if (signerIssuerElements == null)
					{
						signerIssuerElements = new ObneNex.p7.util.ArrayList<Asn1Element>();
						System.Console.WriteLine(cc.aao(1183756768) + element.getPathAsString());
					}
					signerIssuerElements.@add(element);
				}
				else if (signerIssuerElements != null)
				{
					System.Console.WriteLine(cc.aao(1183756747) + element.getPathAsString());
					byte[] encodedTBSCertificate = BerConverter.encode(signerIssuerElements).toByteArray();
					// Shares the issuer and serialNumber fields used for recipients, which were
					// cleared after the last recipient info.
					issuer = new X500Principal(encodedTBSCertificate);
					System.Console.WriteLine(cc.aao(1183756766) + issuer);
					signerIssuerElements = null;
				}
				
				if (element.matchPath(cc.aao(1183758006)))
				{
					serialNumber = (BigInteger)element.getValue();
					System.Console.WriteLine(cc.aao(1183756681) + serialNumber);
				}
				
				if (element.matchPath(cc.aao(1183757978)))
				{
					byte[] encryptedDigest = (byte[])element.getValue();
					signerInfos.@add(new P7SignerInfo(issuer, serialNumber, encryptedDigest));
					issuer = null;
					serialNumber = null;
				}
				
				return true;
			}
			
			public void exceptionCallback(System.Exception exception)
			{
				if (reader.closed)
				{
					System.Console.WriteLine(cc.aao(1183757950));
				}
				else
				{
					System.Console.WriteLine(exception.Message);
				}
				// Waiting callers are released; what was not decoded stays null.
				reader.recipientsLatch.countDown();
				reader.contentReadyLatch.countDown();
				reader.completedLatch.countDown();
			}
			
			public void noMoreElementsCallback()
			{
				// Certificates and signer infos become visible only here, after the whole stream
				// has been decoded.
				reader.senderCertificates = certificates.toArray();
				reader.signerInfos = signerInfos.toArray();
				reader.completedLatch.countDown();
			}
			
			private P7Reader reader = null;
			private List<Asn1Element> issuerElements = null;
			private List<Asn1Element> certificateElements = null;
			private List<Asn1Element> signerIssuerElements = null;
			/// <summary>
			/// Starts at -1 so the first certificate index always counts as new.
			/// </summary>
			private int certificateIndex = -1;
			private X500Principal issuer = null;
			private BigInteger serialNumber = null;
			private List<P7RecipientInfo> recipientInfos = new ObneNex.p7.util.ArrayList<P7RecipientInfo>();
			private List<X509> certificates = new ObneNex.p7.util.ArrayList<X509>();
			private List<P7SignerInfo> signerInfos = new ObneNex.p7.util.ArrayList<P7SignerInfo>();
		}
	}
}
