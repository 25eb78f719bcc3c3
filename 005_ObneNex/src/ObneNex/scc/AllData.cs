namespace ObneNex.scc
{
    /// <summary>
    /// The complete data of a container format, as a DataBuilder generates it.
    /// </summary>
    public interface AllData
    {
    }

    /// <summary>
    /// A signer of a container: its certificate's issuer and serial number, and the encrypted digest.
    /// </summary>
    public interface SignerInfo
    {
        ObneNex.p7.security.X500Principal getIssuer();
        ObneNex.p7.math.BigInteger getSerialNumber();
        byte[] getEncryptedDigest();
    }
}
