/*
 * Two-way table between Asn1Element types and their identifier bytes, filled once by the static
 * constructor. BerConverter calls isKnownTag before getType because the Dictionary indexers throw
 * KeyNotFoundException for a missing key.
 */
using ObneNex.p7.lang;
using ObneNex.p7.util;
using System;
using System.Collections.Generic;

namespace ObneNex.p7.asn1
{
	public class Tags
	{
		
		static Dictionary<Type,byte>	lookup		= new Dictionary<Type,byte> ();
		static Dictionary<byte,Type> 	inverseLookup = new Dictionary<byte, Type> ();
		
		static Tags ()
		{
			add (typeof(Asn1Boolean),		1);
			add (typeof(Asn1Integer),		2);
			add (typeof(Asn1BitString),		3);
			add (typeof(Asn1OctetString),	4);
			add (typeof(Asn1Oid),			6);
			add (typeof(Asn1PrintableString), 19);
			add (typeof(Asn1UtcTime),		23);
			add (typeof(Asn1GeneralizedTime),24);
			add (typeof(Asn1Null),			5);
			// Sequence and set are stored under their full header bytes 48 and 49, which include
			// the constructed bit 0x20.
			add (typeof(Asn1Sequence),		48);
			add (typeof(Asn1Set),			49);
		}

		public Tags()
		{
		}
		
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each type and each byte can be registered
		/// only once.
		/// </summary>
		private static void add (Type t, byte b)
		{
			lookup.Add(t, b);
			inverseLookup.Add (b, t);
		}
		
		public static byte getTag (Type klass)
		{
			return lookup[klass];
		}
		
		public static Type getType (byte tag)
		{
			return inverseLookup[tag];
		}
		
		public static bool isKnownTag (byte tag)
		{
			return inverseLookup.ContainsKey (tag);
		}
		
	}
}
