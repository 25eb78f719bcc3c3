/*
 * Shared Asn1Oid constants for the identifiers named here, each built from a string that cc.aao
 * returns. Oid is a plain holder whose toString returns the string it was given.
 */
namespace ObneNex.p7.asn1
{
	public class Oids
	{
		public readonly static Asn1Oid signedAndEnvelopedData 				= new Asn1Oid(cc.aao(1183782673));
		
		public readonly static Asn1Oid rsaEncryption 						= new Asn1Oid(cc.aao(1183781084));
		
		public readonly static Asn1Oid sha1 								= new Asn1Oid(cc.aao(1183777976));
		public readonly static Asn1Oid sha1WithRsaEncryption				= new Asn1Oid(cc.aao(1183780936));
		
		public readonly static Asn1Oid des_ede3_cbc							= new Asn1Oid(cc.aao(1183782470));
		
		public readonly static Asn1Oid data          						= new Asn1Oid(cc.aao(1183782722));

		public readonly static Asn1Oid pbeWithShaAnd3KeyTripleDesCbc 		= new Asn1Oid(cc.aao(1183784826));
		public readonly static Asn1Oid pbewithShaAnd40BitRC2Cbc 			= new Asn1Oid(cc.aao(1183784704));

	}
	
	public class Oid
	{
		string s;
		
		public Oid (string st)
		{
			this.s = st;
		}
		
		public string toString ()
		{
			return s;
		}
	}
}
