/// <summary>
/// Lets an object return its encoded form as a byte array.
/// </summary>
internal interface IByteEncodable
{
	byte[] GetEncoded();
}
