/*
 * Describes nested constructed ASN.1 structures in code and flattens them into the list form
 * BerConverter.encode consumes. Each Builder holds a constructed type, an optional header and
 * children that are further Builders or ready Asn1Element values. output walks the tree depth
 * first, writing an opening element, the children in order and a matching closing element for each
 * Builder.
 */
using ObneNex.p7.util;
using ObneNex.p7.asn1;
using System;
using System.Collections;

namespace ObneNex.p7.asn1
{
	public class Builder
	{
		Type type;
		List<object> contents; 
		int tag;
		
		private Builder()
		{
		}		
		
		public static Builder sequence (params object[] contents)
		{
			Builder builder = new Builder ();
			builder.type = typeof(Asn1Sequence);
			builder.contents = makeListFromArray (contents);
			return builder; 
		}
		
		public static Builder set (params object[] contents)
		{
			Builder builder = new Builder ();
			builder.type = typeof(Asn1Set);
			builder.contents = makeListFromArray (contents);
			return builder; 
		}
		
		/// <summary>
		/// header is cast to a byte when the elements are built, so only its low eight bits are
		/// used.
		/// </summary>
		public static Builder customConstructed(int header, params object[] contents)
		{
			Builder builder = new Builder();
			builder.type = typeof(Asn1CustomConstructed);
			builder.tag = header;
			builder.contents = makeListFromArray (contents);
			return builder; 
		}
		
		public void add(object element)
		{
			contents.add (element);
		}
		
		public List<Asn1Element> output ()
		{
			List<Asn1Element> returnValue = new ArrayList<Asn1Element> ();
			
			doParse (returnValue, this);
			
			return returnValue;
		}
		
		/// <summary>
		/// Example: sequence(a, set(b)) flattens to [sequence open, a, set open, b, set close,
		/// sequence close]. Children that are neither a Builder nor an Asn1Element are skipped
		/// without error.
		/// </summary>
		private static void doParse (List<Asn1Element> toList, Builder element)
		{
			Asn1Constructed beginElement = null, endElement = null;
			
			if (element.type == typeof(Asn1Sequence)) {
				beginElement = new Asn1Sequence (true);
				endElement = new Asn1Sequence (false);
			} else if (element.type == typeof(Asn1Set)) {
				beginElement = new Asn1Set (true);
				endElement = new Asn1Set (false);
			} else if (element.type == typeof(Asn1CustomConstructed)) {
				beginElement = new Asn1CustomConstructed ((byte)element.tag, true);
				endElement = new Asn1CustomConstructed ((byte)element.tag, false);
			}
			
			toList.add (beginElement);
			
			foreach (object o in element.contents) {
				if (o is Builder) {
					doParse (toList, (Builder)o);
				} else if (o is Asn1Element) {
					toList.add ((Asn1Element)o);
				}
			}
			
			toList.add (endElement);
		}
		
		private static List<object> makeListFromArray (object[] os)
		{
			List<object> ls = new ArrayList<object> ();
			foreach (object o in os) {
				ls.add (o);
			}
			return ls;
		}
	}
}
