namespace AltaZa.Encryption.Mivatra
{
    /// <summary>
    /// The public names of a Mivatra file's fields; each has the number of its internal field.
    /// </summary>
    public enum MivatraParam
    {
        // Headers
        FullFormatVersion = 2,
        Reserved = 3,
        FileSize = 4,
        HeaderSize = 5,
        EncCEKCount = 100,
        SGNCount = 101,
        SignerCertCount = 102,
        ContentEncAlgoIdLen = 200,
        EncAlgoParamLen = 201,
        EncContentDataLen = 202,
        HashAlgoIdLen = 203,
        EncContentDataHashLen = 204,
        CEKEncAlgoIdLen = 205,
        CEKEncAlgoParamLen = 206,
        EncCEKLen = 207,
        SGNAlgoIdLen = 208,
        SGNDataLen = 209,
        SignerCertDataLen = 210,

        // Contents
        ContentEncAlgoId = 300,
        EncAlgoParam = 301,
        EncContentData = 302,
        HashAlgoId = 303,
        EncContentDataHash = 304,
        CEKEncAlgoId = 305,
        CEKEncAlgoParam = 306,
        EncCEK = 307,
        SGNAlgoId = 308,
        SGNData = 309,
        SignerCert = 310
    }
}
