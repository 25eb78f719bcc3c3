namespace ObneNex.security
{
    public interface PublicKey : Key
    {
    }

    public interface PrivateKey : Key
    {
    }

    public interface SecretKey : Key
    {
    }
}
