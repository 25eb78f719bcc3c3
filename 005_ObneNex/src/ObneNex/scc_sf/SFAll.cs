/*
 * Builds the field values of a container that carries encrypted content, an encrypted content key
 * and an encrypted hash, and turns them into Mivatra writer items. There are two ways out:
 * output() returns a list for content already encrypted in memory, and startEncryptData writes
 * directly to a MivatraLiteWriterVer1pt0 while encrypting a plain file in 1024-byte blocks. Both
 * first call setContentDatas, which fills contentDatas, and then setHeaderDatas, which derives
 * lengths and fixed values at header offsets from those entries. The constructor used decides
 * which of the two methods has the inputs it needs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObneNex.io;
using ObneNex.p7.security;
using ObneNex.p7.util;
using ObneNex.scc;
using ObneNex.scc.utils;
using ObneNex.sce;
using ObneNex.security;
using AltaZa.Encryption.Mivatra;
using ObneNex.p7.math;

namespace ObneNex.scc_sf
{
    public class SFAll : AllData
    {
        /// <summary>
        /// Fields of the fixed 39-byte header in the order they sit; setHeaderDatas places each at
        /// the offset in the last column, and each offset is the previous offset plus the previous
        /// length, e.g. HeaderSize at 10 follows Reserved at 8 plus 2.
        /// </summary>
        public enum HeaderData
        {
            //NAME                              // SFFormat.FullFormat : SFFormat.LiteFormat : Length	// SFFormat.LiteFormat Offset
            MagicNumber,                        // "SL"               : "SL"               :  2L	//  0
            FileSize,                           //  4 bytes           : 4 bytes            :  4L   //  2
            Version,                            //  2 bytes           : 2 bytes            :  2L   //  6
            Reserved,                           //  2 bytes           : 2 bytes            :  2L   //  8
            HeaderSize,                         //  4 bytes           : 4 bytes            :  4L   // 10
            ContentEncAlgoIdLen,                //  2 bytes           : 2 bytes            :  2L   // 14
            EncAlgoParamLen,                    //  2 bytes           : 2 bytes            :  2L   // 16
            EncContentDataLen,                  //  4 bytes           : 4 bytes            :  4L   // 18
            HashAlgoIdLen,                      //  2 bytes           : 2 bytes            :  2L   // 22
            EncContentDataHashLen,              //  2 bytes           : 2 bytes            :  2L   // 24
            EncCEKCount,                        //  0x01              : 0x01               :  1L   // 26
            CEKEncAlgoIdLen,                    //  2 bytes           : 2 bytes            :  2L   // 27
            CEKEncAlgoParamLen,                 //  2 bytes           : 2 bytes            :  2L   // 29
            EncCEKLen,                          //  2 bytes           : 2 bytes            :  2L   // 31
            SGNCount,                           //  0x01              : 0x01               :  1L   // 33
            SGNAlgoIdLen,                       //  2 bytes           : 2 bytes            :  2L   // 34
            SGNDataLen,                         //  2 bytes           : 2 bytes            :  2L   // 36
            SignerCertCount                     //  0x00              : 0x00               :  1L   // 38
        };

        /// <summary>
        /// Keys of contentDatas. setContentDatas fills every key except the three chunk keys, so
        /// getContentLength and setHeaderDatas never see chunk entries; the file path writes its
        /// ciphertext directly as partial items instead.
        /// </summary>
        public enum ContentData
        {
            ContentEncAlgoId,       // CompleteData
            EncAlgoParam,           // CompleteData
            EncContentData_Complete,// CompleteData
            EncContentData_Chunk1,  // PartialData
            EncContentData_Chunk2,  // PartialData
            EncContentData_Chunk3,  // PartialData
            HashAlgoId,             // CompleteData
            EncContentDataHash,     // CompleteData
            CEKEncAlgoId,           // CompleteData
            CEKEncAlgoParam,        // CompleteData
            EncCEK,                 // CompleteData
            SGNAlgoId,              // CompleteData
            SGNData                 // CompleteData
            // no SignerCert
        };

        /// <summary>
        /// Set by setMembers; setContentDatas reads only element 0 of each array, so both need at
        /// least one entry or it throws IndexOutOfRangeException.
        /// </summary>
        SFRecipientInfo[] recipients;
        SFSignerInfo[] signerInfos;
        /// <summary>
        /// Already-encrypted content from the in-memory constructor; null on the file path, where
        /// setContentDatas stores an empty array in its place.
        /// </summary>
        byte[] encryptedContent;

        /// <summary>
        /// File-path inputs: startEncryptData reads this plain file and encrypts it with secretKey;
        /// both stay null when the encryptedContent constructor is used.
        /// </summary>
        File file;
        /// <summary>
        /// Parallel to signerInfos: entry i is signerInfos[i].getCertificate(), which is null for
        /// signer infos built without a certificate.
        /// </summary>
        X509Certificate[] signerCertificates;
        SecretKey secretKey;
        SymmetricEncryption symmetricEncryption;

        /// <summary>
        /// Rebuilt from scratch by every setContentDatas call, so repeated calls to output or
        /// startEncryptData do not hit Add's duplicate-key exception.
        /// </summary>
        Dictionary<ContentData, Byte[]> contentDatas;
        /// <summary>
        /// Header bytes with their offsets, derived by setHeaderDatas; it has to be built after
        /// contentDatas, since its length fields are read from it.
        /// </summary>
        Dictionary<HeaderData, SFAll.Indices> headerDatas;

        private SFAll(SFRecipientInfo[] recipients, SFSignerInfo[] signerInfos)
        {
            setMembers(this, recipients, signerInfos);
        }

        /// <summary>
        /// For content already encrypted in memory; output() writes it as one complete
        /// EncContentData item.
        /// </summary>
        public SFAll(SFRecipientInfo[] recipients, SFSignerInfo[] signerInfos, byte[] encryptedContent, ObneNex.sce.SymmetricEncryption symmetricEncryption)
        {
            setMembers(this, recipients, signerInfos);
            this.encryptedContent = encryptedContent;
            this.symmetricEncryption = symmetricEncryption;
        }

        /// <summary>
        /// For a plain file that startEncryptData encrypts block by block with the given key while
        /// writing.
        /// </summary>
        public SFAll(SFRecipientInfo[] recipients, SFSignerInfo[] signerInfos, File plainFile, SecretKey secretKey, SymmetricEncryption symmetricEncryption)
        {
            setMembers(this, recipients, signerInfos);
            this.file = plainFile;
            this.secretKey = secretKey;
            this.symmetricEncryption = symmetricEncryption;
        }

        /**
        * Returns the bytes of an integer/short/char in big endian order.
        * @param val Value to get bytes from
        * @param size size to cast, can only be 1, 2, or 4.
        * @return bytes
        */
        private static Byte[] getBytesBigEndian(int val, int size)
        {
            // BitConverter yields host byte order, so on a little-endian host the bytes are
            // reversed: 300 with size 2 becomes ushort 0x012C, GetBytes gives {0x2C, 0x01}, and
            // reversal gives {0x01, 0x2C}.
            byte[] result;
            switch (size)
            {
                // One byte needs no reordering; the cast keeps only the low 8 bits.
                case 1: result = new byte[] { (byte)val }; break;
                // The cast keeps only the low 16 bits, so 70000 is written as 4464 (70000 -
                // 65536).
                case 2: result = BitConverter.GetBytes((ushort)val); break;
                case 4: result = BitConverter.GetBytes(val); break;
                default: throw new Exception("size must be 1, 2 or 4");
            }
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(result);
            }
            return result;
        }


        /// <summary>
        /// Static helper shared by all constructors; it throws NullReferenceException if
        /// signerInfos is null, and copies each signer's certificate into signerCertificates at the
        /// same index.
        /// </summary>
        private static void setMembers(SFAll sfalls, SFRecipientInfo[] recipients, SFSignerInfo[] signerInfos)
        {
            sfalls.recipients = recipients;
            sfalls.signerInfos = signerInfos;
            sfalls.signerCertificates = new X509Certificate[signerInfos.Length];
            for (int i = 0; i < signerInfos.Length; i++)
            {
                sfalls.signerCertificates[i] = sfalls.signerInfos[i].getCertificate();
            }
        }

        /// <summary>
        /// Sums the byte lengths of every contentDatas entry except EncContentData_Complete;
        /// dictionary order does not affect the sum. contentDatas is null until setContentDatas has
        /// run.
        /// </summary>
        private int getContentLength()
        {
            IEnumerator<ContentData> iter = contentDatas.Keys.GetEnumerator();
            int len = 0;

            while (iter.MoveNext())
            {
                ContentData key = iter.Current;
                if (key != ContentData.EncContentData_Complete)
                {
                    len = len + contentDatas[key].Length;
                }
            }
            return len;
        }



        /// <summary>
        /// Gathers every complete field value: ASCII bytes of three algorithm id strings, empty
        /// arrays for both parameter fields and both SGN fields, the encrypted content or an empty
        /// array, the first signer's encrypted digest as the content hash, and the first
        /// recipient's encrypted key.
        /// </summary>
        private void setContentDatas()
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            contentDatas = new Dictionary<ContentData, Byte[]>();
            contentDatas.Add(ContentData.ContentEncAlgoId, encoding.GetBytes(AlgorithmIds.ContentEncAlgoIdValue));
            contentDatas.Add(ContentData.EncAlgoParam, new byte[] { });
            // On the file path encryptedContent is null, so this entry is empty and
            // EncContentDataLen becomes 0; the ciphertext is streamed later as partial items.
            contentDatas.Add(ContentData.EncContentData_Complete, encryptedContent == null ? new byte[0] : encryptedContent);
            contentDatas.Add(ContentData.HashAlgoId, encoding.GetBytes(AlgorithmIds.HashAlgoIdValue));
            // SFBuilder stores the symmetric-encrypted signature of the content digest here, so
            // that value becomes EncContentDataHash.
            contentDatas.Add(ContentData.EncContentDataHash, signerInfos[0].getEncryptedDigest());

            // cek
            contentDatas.Add(ContentData.CEKEncAlgoId, encoding.GetBytes(AlgorithmIds.CEKEncAlgoIdValue));
            contentDatas.Add(ContentData.CEKEncAlgoParam, new byte[] { });
            contentDatas.Add(ContentData.EncCEK, recipients[0].GetEncryptedKey());

            // sgn
            contentDatas.Add(ContentData.SGNAlgoId, new byte[] { });
            contentDatas.Add(ContentData.SGNData, new byte[] { });

        }



        /// <summary>
        /// Places every header field at its HeaderData offset. This must run after setContentDatas
        /// because each length field reads contentDatas; for example, a 3-byte ContentEncAlgoId
        /// would give {0x00, 0x03} at offset 14.
        /// </summary>
        private void setHeaderDatas()
        {
            headerDatas = new Dictionary<HeaderData, SFAll.Indices>();
            headerDatas.Add(HeaderData.MagicNumber, new Indices(new byte[] { 0x53, 0x4c }, 0));
            // FileSize is getContentLength plus the 39 header bytes: if the content entries total
            // 300 bytes, 339 is stored as {0x00, 0x00, 0x01, 0x53}.
            headerDatas.Add(HeaderData.FileSize, new Indices(getBytesBigEndian(getContentLength() + 39, 4), 2));
            headerDatas.Add(HeaderData.Version, new Indices(new byte[] { 0x01, 0x00 }, 6));
            headerDatas.Add(HeaderData.Reserved, new Indices(new byte[] { 0x00, 0x00 }, 8));
            // 39 is the whole header length: the last field, SignerCertCount, is 1 byte at offset
            // 38.
            headerDatas.Add(HeaderData.HeaderSize, new Indices(getBytesBigEndian(39, 4), 10));
            headerDatas.Add(HeaderData.ContentEncAlgoIdLen, new Indices(getBytesBigEndian(contentDatas[ContentData.ContentEncAlgoId].Length, 2), 14));
            headerDatas.Add(HeaderData.EncAlgoParamLen, new Indices(getBytesBigEndian(contentDatas[ContentData.EncAlgoParam].Length, 2), 16));
            headerDatas.Add(HeaderData.EncContentDataLen, new Indices(getBytesBigEndian(contentDatas[ContentData.EncContentData_Complete].Length, 4), 18));
            headerDatas.Add(HeaderData.HashAlgoIdLen, new Indices(getBytesBigEndian(contentDatas[ContentData.HashAlgoId].Length, 2), 22));
            headerDatas.Add(HeaderData.EncContentDataHashLen, new Indices(getBytesBigEndian(contentDatas[ContentData.EncContentDataHash].Length, 2), 24));
            // Both count fields are 1, matching the single recipient and single signer taken in
            // setContentDatas.
            headerDatas.Add(HeaderData.EncCEKCount, new Indices(getBytesBigEndian(1, 1), 26));
            headerDatas.Add(HeaderData.CEKEncAlgoIdLen, new Indices(getBytesBigEndian(contentDatas[ContentData.CEKEncAlgoId].Length, 2), 27));
            headerDatas.Add(HeaderData.CEKEncAlgoParamLen, new Indices(getBytesBigEndian(contentDatas[ContentData.CEKEncAlgoParam].Length, 2), 29));
            headerDatas.Add(HeaderData.EncCEKLen, new Indices(getBytesBigEndian(contentDatas[ContentData.EncCEK].Length, 2), 31));
            headerDatas.Add(HeaderData.SGNCount, new Indices(getBytesBigEndian(1, 1), 33));
            headerDatas.Add(HeaderData.SGNAlgoIdLen, new Indices(getBytesBigEndian(contentDatas[ContentData.SGNAlgoId].Length, 2), 34));
            headerDatas.Add(HeaderData.SGNDataLen, new Indices(getBytesBigEndian(contentDatas[ContentData.SGNData].Length, 2), 36));
            headerDatas.Add(HeaderData.SignerCertCount, new Indices(getBytesBigEndian(0, 1), 38));
        }



        /// <summary>
        /// Builds the item list for in-memory content: three header values, then complete content
        /// items in field order, after refreshing contentDatas and headerDatas in that order.
        /// </summary>
        public ObneNex.p7.util.List<MivatraData> output()
        {
            setContentDatas();
            setHeaderDatas();

            ObneNex.p7.util.List<MivatraData> mivatraDataList = new ArrayList<MivatraData>();

            // Header values given directly: format version 1, reserved 0, and 0 signer
            // certificates.
            mivatraDataList.add(MivatraData.GetWriteHeaderData(MivatraParam.FullFormatVersion, 1));
            mivatraDataList.add(MivatraData.GetWriteHeaderData(MivatraParam.Reserved, 0));
            mivatraDataList.add(MivatraData.GetWriteHeaderData(MivatraParam.SignerCertCount, 0));

            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.ContentEncAlgoId, contentDatas[ContentData.ContentEncAlgoId]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.EncAlgoParam, contentDatas[ContentData.EncAlgoParam]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.EncContentData, contentDatas[ContentData.EncContentData_Complete]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.HashAlgoId, contentDatas[ContentData.HashAlgoId]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.EncContentDataHash, contentDatas[ContentData.EncContentDataHash]));

            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoId, contentDatas[ContentData.CEKEncAlgoId]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoParam, contentDatas[ContentData.CEKEncAlgoParam]));
            mivatraDataList.add(MivatraData.GetWriteCompleteContentData(MivatraParam.EncCEK, contentDatas[ContentData.EncCEK]));

            return mivatraDataList;
        }

        /// <summary>
        /// Streams the file path. It writes the header items and the first two content items,
        /// encrypts the plain file in 1024-byte blocks as partial EncContentData items at running
        /// ciphertext offsets, then writes the hash and key items. It returns true when done;
        /// failures inside the block loop propagate after the input is closed.
        /// </summary>
        public bool startEncryptData(MivatraLiteWriterVer1pt0 writer)
        {
            int offset = 0;
            int bufferSize = 1024;
            // setContentDatas must come first because setHeaderDatas reads its lengths through
            // getContentLength and the length fields.
            setContentDatas();
            setHeaderDatas();

            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.FullFormatVersion, 1));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.Reserved, 0));
            writer.Write(MivatraData.GetWriteHeaderData(MivatraParam.SignerCertCount, 0));

            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.ContentEncAlgoId, contentDatas[ContentData.ContentEncAlgoId]));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncAlgoParam, contentDatas[ContentData.EncAlgoParam]));

            // encrypt the plain file block by block
            FileInputStream input = new FileInputStream(file);
            byte[] buffer = new byte[bufferSize];
            byte[] encryptedBlock;
            // Has to precede any EncryptBlock call; true selects encryption, and secretKey comes
            // from the file constructor.
            symmetricEncryption.initBlock(true, new byte[8], secretKey);
            try
            {
                while (true)
                {
                    // A short read is not the end of the file: the buffer is filled until it is.
                    int read = 0, got;
                    while (read < bufferSize && (got = input.read(buffer, read, bufferSize - read)) > 0) read += got;
                    // A read short of 1024 bytes, including 0, ends the file, so EncryptFinalBlock
                    // runs exactly once: a 2500-byte file gives two full blocks and a 452-byte
                    // final block, a 2048-byte file gives two full blocks and an empty final
                    // block, and an empty file gives only an empty final block.
                    if (read < bufferSize)
                    {
                        byte[] lastBlock = new byte[read];
                        Array.Copy(buffer, lastBlock, read);
                        encryptedBlock = symmetricEncryption.EncryptFinalBlock(lastBlock);
                        // The true flag marks the last chunk; offset is where this ciphertext
                        // starts, counted in encrypted bytes, not plain bytes.
                        writer.Write(MivatraData.GetWritePartialContentData(MivatraParam.EncContentData, encryptedBlock, offset, true));
                        offset += encryptedBlock.Length;
                        break;
                    }
                    // Middle blocks go through EncryptBlock with the whole buffer; only the last
                    // block goes through EncryptFinalBlock.
                    encryptedBlock = symmetricEncryption.EncryptBlock(buffer);
                    writer.Write(MivatraData.GetWritePartialContentData(MivatraParam.EncContentData, encryptedBlock, offset, false));
                    offset += encryptedBlock.Length;
                }
            }
            finally
            {
                input.close();
            }

            // These items follow the streamed chunks, which gives the same field order as
            // output().
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.HashAlgoId, contentDatas[ContentData.HashAlgoId]));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncContentDataHash, contentDatas[ContentData.EncContentDataHash]));

            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoId, contentDatas[ContentData.CEKEncAlgoId]));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.CEKEncAlgoParam, contentDatas[ContentData.CEKEncAlgoParam]));
            writer.Write(MivatraData.GetWriteCompleteContentData(MivatraParam.EncCEK, contentDatas[ContentData.EncCEK]));

            return true;
        }

        /// <summary>
        /// Algorithm identifier strings, Base64-decoded through StringStuffer when the type is
        /// first initialized; setContentDatas writes three of them as ASCII.
        /// </summary>
        private sealed class AlgorithmIds
        {
            public AlgorithmIds()
            {
            }

            public  static readonly string CEKEncAlgoIdValue = StringStuffer.GetInstance().Decode64("MS4zLjEwLjIuMS4zNg==");//CEKEncAlgoId
            public  static readonly string HashAlgoIdValue = StringStuffer.GetInstance().Decode64("MS4zLjE0LjIuMS4yNg==");//HashAlgoId
            public  static readonly string AsymmetricAlgoParamValue = StringStuffer.GetInstance().Decode64("KDEsMw==");
            public  static readonly string ContentEncAlgoIdValue = StringStuffer.GetInstance().Decode64("MS4zLjEzLjIuMS43"); //ContentEncAlgoId
            public  static readonly string SGNAlgoIdValue = StringStuffer.GetInstance().Decode64("MS4yLjg0MC4xMTMyNDkuMS45LjE2LjMuNg==");
            public  static readonly string AltSGNAlgoIdValue = StringStuffer.GetInstance().Decode64("MS4yLjg0MC4xMTMyNDkuMS45LjE2LjMuNg==");
        }

        /// <summary>
        /// A header field's bytes paired with its byte offset in the header.
        /// </summary>
        private sealed class Indices
        {
            public byte[] bytes;
            public long offset;

            internal Indices(byte[] bytes, long offset)
            {
                this.bytes = bytes;
                this.offset = offset;
            }
        }

    }
}
