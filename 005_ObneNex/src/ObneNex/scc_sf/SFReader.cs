/*
 * Reads a container through a MivatraLiteReaderVer1pt0. The constructor pulls header and content
 * fields in a fixed sequence and keeps only the encrypted content key and the stored encrypted
 * hash, each wrapped in a single info object. A caller reads these through the getters, supplies
 * the content key itself and calls SetAlgorithms; StartReadData then decrypts the whole encrypted
 * content into an output stream. Close releases the in-memory stream that StartReadData opened.
 */
using System;
using ObneNex.io;
using ObneNex.p7.security;
using ObneNex.p7.util;
using ObneNex.scc;
using ObneNex.scc.utils;
using ObneNex.sce;
using ObneNex.security;
using AltaZa.Encryption.Mivatra;

namespace ObneNex.scc_sf
{
	public class SFReader : DataReader
	{
		SFRecipientInfo[] recipients;
        SFSignerInfo[] signerInfos;
        X509[] senderCertificates;
        InputStream input;

        SymmetricEncryption symmetricEncryption;
        Digester digester;
        private MivatraLiteReaderVer1pt0 reader;

		/// <summary>
		/// A reader of another type fails the cast; that failure and any read error are rethrown as
		/// a plain Exception carrying only the message.
		/// </summary>
		private SFReader(MivatraFile reader)
        {
            try
            {
                this.reader = (MivatraLiteReaderVer1pt0)reader;

                /* header length datas */
                MivatraData conEncAlgoIDLenSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.ContentEncAlgoIdLen));
                MivatraData encAlgoParLenSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncAlgoParamLen));
                MivatraData encConDataLenSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncContentDataLen));
                MivatraData hashAlgoIDLenSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.HashAlgoIdLen));
                MivatraData encConDataHashLenSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncContentDataHashLen));

                /* header datas */
                MivatraData formVerSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.FullFormatVersion));
                MivatraData resSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.Reserved));
                MivatraData sgnCertCountSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.SignerCertCount));

                /* content datas */
                MivatraData conEncAlgoIDSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.ContentEncAlgoId));
                MivatraData fileSizeSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.FileSize));
                MivatraData hashAlgoIDSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.HashAlgoId));
                MivatraData encConDataHashSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncContentDataHash));

                /* cek datas */
                MivatraData cekEncAlgoIDSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.CEKEncAlgoId));
                MivatraData encCEKSD = this.reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncCEK));

                byte[] encConDataHash = encConDataHashSD.ContentValue;
                byte[] encCEK = encCEKSD.ContentValue;

                // only need the encrypted key
                SFRecipientInfo recipientInfo = new SFRecipientInfo(null, null, encCEK);

                recipients = new SFRecipientInfo[] { recipientInfo };
                // The reader never fills sender certificates; getSenderCertificates returns this
                // empty array.
                senderCertificates = new X509[] { };
                // The stored hash, for the caller to check against the digest StartReadData gives.
                signerInfos = new SFSignerInfo[] { new SFSignerInfo(null, null, encConDataHash) };
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
		}

		public static SFReader load(MivatraFile reader)
        {
            return new SFReader(reader);
		}

		public void SetAlgorithms(SymmetricEncryption symmetricEncryption, Digester digester)
        {
			this.symmetricEncryption = symmetricEncryption;
			this.digester = digester;
		}

		/// <summary>
		/// Throws with an empty message unless SetAlgorithms supplied both objects.
		/// </summary>
		private void setMembers()
        {
			if (symmetricEncryption == null || digester == null)
            {
				throw new ObneNex.p7.lang.RuntimeException ("");
			}
		}

		public RecipientInfo[] GetRecipientInfos()
        {
			return this.recipients;
		}

		public X509[] getSenderCertificates()
        {
			return this.senderCertificates;
		}

		public SFSignerInfo[] getSignerInfos()
        {
			return this.signerInfos;
		}
		
		/// <summary>
		/// The whole EncContentData value is read into memory and wrapped as a stream; Decrypt
		/// writes the plain bytes to output and fills digest through the ref parameter. The reader
		/// never decrypts EncCEK itself, so secretKey must come from the caller.
		/// </summary>
		public void StartReadData(SecretKey secretKey, OutputStream output, ref byte[] digest)
        {
			setMembers();
			MivatraData encConData = reader.Read(MivatraData.GetReadCompleteData(MivatraParam.EncContentData));
			input = new ByteArrayInputStream(encConData.ContentValue);
			symmetricEncryption.Decrypt(input, output, secretKey, digester, ref digest);
		}

		/// <summary>
		/// Does nothing if StartReadData never ran, since input is then still null.
		/// </summary>
		public void Close()
        {
			if (input != null)
            {
				input.close ();
			}
		}
	}
}
