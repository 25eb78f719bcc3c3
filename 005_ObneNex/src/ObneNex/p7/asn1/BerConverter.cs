/*
 * Converts between lists of Asn1Element and BER bytes. Encoding takes a flat list in which each
 * constructed element appears as an opening element, its children and a closing element, and
 * builds definite-length tag-length-value bytes from the inside out. Decoding reads an InputStream
 * one header at a time and keeps a stack of Section records for the open constructed elements. It
 * queues opening and closing elements in a FIFO and hands them to an Asn1DecodeListener as soon as
 * they exist, or collects them for synchronousDecode. Decoding runs in a BerConverterThread,
 * either on its own thread or on the caller's.
 */
using ObneNex.io;
using ObneNex.p7.lang;
using ObneNex.p7.util;
using ObneNex.p7.asn1;
using System;

namespace ObneNex.p7.asn1
{
	public class BerConverter
	{
		/// <summary>
		/// Queue of decoded elements not yet handed on; BerConverterThread.run recreates it for
		/// each decode, and doGet returns it whole when no listener is set.
		/// </summary>
		FifoBuffer<Asn1Element> elements;
		/// <summary>
		/// True while a decode runs; volatile because asynchronousDecode reads it on the caller's
		/// thread while the decode thread clears it.
		/// </summary>
		volatile bool isConverting;
		
		InputStream bis;
		/// <summary>
		/// When set, each byte the decoder reads from bis is also written here, and the stream is
		/// closed when decoding ends.
		/// </summary>
		OutputStream redirectOutputStream;
		Asn1DecodeListener listener;
		
		/// <summary>
		/// Open constructed elements, innermost on top.
		/// </summary>
		Stack<Section> sections;
		/// <summary>
		/// pos counts headers read, end-of-contents markers included, and becomes each element's
		/// id_; topLevelPos counts top-level children for relPos_.
		/// </summary>
		int pos;
		int topLevelPos;
		
		bool lazy = false;
		int lazyThreshold = 1 * 1024 * 1024; // 1Mb, if lazy==true and a primitive 0x80 block is larger than this, its content is not read in advance

		public BerConverter ()
		{
		}
		
		public BerConverter (bool lazy)
		{
			this.lazy = lazy;
		}

		public static LinkedByteBuffer encode (Asn1Element[] elements)
		{
			List<Asn1Element> l = new ArrayList<Asn1Element> ();
			foreach (Asn1Element asn1e in elements) {
				l.add (asn1e);
			}
			return encode (l);
		}
		
		/// <summary>
		/// Consumes elements from the front of the caller's list. An opening element recurses on
		/// the same list, so the recursion returns at the next closing element and the outer loop
		/// carries on after it. Children are encoded first because the definite length written
		/// before them needs their total size. Example: [open A, x, close A, y] puts x inside A and
		/// appends y after A.
		/// </summary>
		public static LinkedByteBuffer encode (List<Asn1Element> elements)
		{
			LinkedByteBuffer elementList = new LinkedByteBuffer ();
			
			while (elements.size () > 0) {
				Asn1Element asn1e = remove (elements);

				if (asn1e is Asn1Raw) { // not encoded by us, already encoded
					byte[] raw = ((Asn1Raw)asn1e).getContent ();
					elementList.append (raw);
				} else if (asn1e.isPrimitive ()) {
					
					LinkedByteBuffer lbb;
					// A delayed element's block is appended as it is, so its bytes are produced
					// only when the buffer is written out.
					if (asn1e is Asn1DelayedElement) {
						lbb = encode (asn1e.getHeader (), new LinkedByteBuffer (((Asn1DelayedElement)asn1e).getDelayedBlock ()));
					} else {
						lbb = encode (asn1e.getHeader (), new LinkedByteBuffer (asn1e.encode ()));
					}
					elementList.append (lbb);
				} else if (asn1e.isOpenEncapsulatingTag()) {
					
					LinkedByteBuffer content = encode (elements);
					LinkedByteBuffer lbb = encode (asn1e.getHeader(), content);
					elementList.append (lbb);				
				} else {
					// a closing tag ends the current level
					return elementList;
				}
			}
			
			return elementList;		
			
		}
		
		/// <summary>
		/// Uses short form below 128, otherwise 0x81 to 0x84 followed by the fewest big-endian
		/// bytes. Example: 300 fits in 16 bits, giving 0x82 0x01 0x2C.
		/// </summary>
		static byte[] getBytesForLength (int length)
		{
			byte[] lengthBytes;
			if (length < 128) {
				lengthBytes = new byte[] {(byte)length};
			} else {
				if ((length & 0xff) == length) {
					lengthBytes = new byte[] {(byte)0x81, (byte)(length & 0xff)};
				} else {
					if ((length & 0xffff) == length) {
						lengthBytes = new byte[] {(byte)0x82, (byte)((length >> 8) & 0xff), (byte)(length & 0xff)};
					}
					else {
						if ((length & 0xffffff) == length) {
							lengthBytes = new byte[] {(byte)0x83, (byte)((length >> 16) & 0xff), (byte)((length >> 8) & 0xff), (byte)(length & 0xff)};
						}
						else {
							lengthBytes = new byte[] {(byte)0x84, (byte)((length >> 24) & 0xff), (byte)((length >> 16) & 0xff), (byte)((length >> 8) & 0xff), (byte)(length & 0xff)};						
						}
					}
				}				
			}
			return lengthBytes;
		}
		
		/// <summary>
		/// The int overload writes at most four length bytes, so larger long lengths are refused
		/// here.
		/// </summary>
		static byte[] getBytesForLength (long length)
		{
			if (length > int.MaxValue) {
				throw new BerConversionException (cc.aao(1183754396) + length + cc.aao(1183754350));
			}
			return getBytesForLength ((int)length);
		}
		
		/// <summary>
		/// Output is the header byte, the length octets for the content's size, then the content.
		/// </summary>
		static LinkedByteBuffer encode (byte header, LinkedByteBuffer content)
		{
			byte[] length = getBytesForLength (content.size ());
			byte[] tl = new byte[length.Length + 1];
			tl [0] = header;
			Array.Copy (length, 0, tl, 1, length.Length);
			return new LinkedByteBuffer ().append (tl).append (content);
		}
		
		/// <summary>
		/// Bit 0x20 of the identifier byte marks a constructed encoding; when it is clear the
		/// element is primitive.
		/// </summary>
		static bool isPrimitive (byte header)
		{
			return (header & 0x20) == 0;
		}
		
		static Asn1Element remove (List<Asn1Element> l)
		{
			return l.remove (0);
		}
		
		/// <summary>
		/// Returns the started thread at once; elements and errors reach the caller only through
		/// the listener. One instance runs one decode at a time.
		/// </summary>
		public Thread asynchronousDecode (InputStream berEncodedValue, Asn1DecodeListener listener)
		{
			if (isConverting) {
				throw new InvalidOperationException (cc.aao(1183754316));
			}
			// Set here, not only in the thread, so a second call before the thread runs is refused.
			isConverting = true;
			
			this.bis = berEncodedValue;
			this.listener = listener;
			
			Thread t = new BerConverterThread (this);
			t.start ();
			return t;
		}
		
		/// <summary>
		/// Each pass reads one header and its length, then either closes the innermost
		/// indefinite-length section (header 0), builds a primitive element, or builds an opening
		/// and a closing element for a constructed one and pushes a Section. bytePos is the
		/// absolute offset consumed, so definite-length sections are closed when it reaches their
		/// end. The loop ends at end of input or when the listener asks to stop.
		/// </summary>
		void doDecode ()
		{
			int bytePos = 0;
			sections = new Stack<Section>();
			
			pos = 0;
			topLevelPos = 0;
			
			while (true) {
				pos++;
				byte? _header = getNextByteIn ();
				// End of input is accepted only when no section is open; the remaining queued
				// elements are then flushed with the finished flag.
				if (!_header.HasValue) {
					// berEncodedValue ended
					if (sections.size () != 0) {
						throw new BerConversionException (cc.aao(1183754273));
					}
					tryOutput (true);
					break;
				}
					
				byte header = _header.Value;
					
				bytePos++;
				int[] length = getLengthIn ();
				// Adds the count of length octets, e.g. 3 for 0x82 0x01 0x2C, so bytePos now
				// points at the first content byte.
				bytePos += length [0];
				
				if (header == 0) {
					// header == 0 closes an element of undefined length
					if (sections.size () == 0) { // if we don't find what we expect..
						throw new BerConversionException (cc.aao(1183754667));
					}
					// An end-of-contents marker must have length zero and may only close a section
					// opened with indefinite length.
					if (length [1] != 0) {
						throw new BerConversionException (cc.aao(1183754598));
					}
					Section myEndElementSection = sections.peek ();
					if (myEndElementSection.endpos != -1) {
						// end tag must have pos == -1
						throw new BerConversionException (cc.aao(1183754505));
					}
					
					// The closing element made when the section opened is queued now, where its
					// content ends.
					elements.add (myEndElementSection.endElement);
					sections.pop ();
					
				} else { // header != 0
					Asn1Element element;
					
					if (isPrimitive (header)) { // it's a primitive element
						
						if (length [1] == -1) {
							// -1 is illegal in primitive elements
							throw new BerConversionException (cc.aao(1183754252));
						}
						
						// Only header 0x80 with a length over lazyThreshold, and only when lazy
						// was requested, skips reading the content here; bytePos still advances by
						// the full length.
						if (lazy && length[1] > lazyThreshold && header == 0x80) {
							// a primitive element that's too long to convert and has a 0x80 tag 
							element = new Asn1CustomPrimitive (header, bis, length[1]);
						} else {
							byte[] value = getBytesForValueIn (length [1]);
							
							// isKnownTag checks the whole header byte, while the type is looked up
							// by its low five bits, the tag number.
							if (Tags.isKnownTag (header)) {
								Type type = Tags.getType ((byte)(header & 0x1f));
								element = (Asn1Element) Activator.CreateInstance(type, value);
							} else {
								element = new Asn1CustomPrimitive (header, value);
							}
						}
						
						bytePos += length[1];

						initElement (element);
						
					} else { // it's a constructed element
						
						// A constructed element gets two instances: the opening one, queued now,
						// and the closing one, held in its Section until the element ends. The
						// boolean argument selects which of the two an instance is.
						if (Tags.isKnownTag (header)) {
							Type type = Tags.getType (header);
							element = (Asn1Element) Activator.CreateInstance(type /*element type*/, new object[] { true /*header or no header*/ });
						}
						else {
							element = new Asn1CustomConstructed (header, true);
						}
						
						initElement (element);
						
						Asn1Element endElement;

						if (Tags.isKnownTag (header)) {
							Type type = Tags.getType (header);

							endElement = (Asn1Element) Activator.CreateInstance(type /*element type*/, new object[] { false /*header or no header*/ });
						}
						else {
							endElement = new Asn1CustomConstructed (header, false);
						}

						initElement (endElement);

						Section mySection;
						// endpos is the absolute offset just past the content, e.g. content
						// starting at bytePos 2 with length 10 ends at 12; -1 marks indefinite
						// length, which only a header-0 marker ends.
						if (length [1] >= 0) { // element with definited length
							
							mySection = new Section (bytePos + length [1], element, endElement);
							
						} else { // element with undefinied length
							
							mySection = new Section (-1, element, endElement);
							
						}
						
						sections.push (mySection);
						
					}
					elements.add (element);
				}
				
				// check whether we have a decoded element we may now send to the listener; an
				// end-of-contents marker can also end the enclosing definite-length section
				do {
					// Pops each definite-length section that ends exactly at bytePos, so one
					// element can close several nested parents; it stops at an indefinite section,
					// and overrunning a parent's end is an error.
					if (sections.size () <= 0) {
						break;
					}
					
					Section section = sections.peek ();
					if (section.endpos == -1) {
						break;
					}	
					
					if (bytePos == section.endpos) {
						elements.add (section.endElement);
						sections.pop ();
					} else if (bytePos > section.endpos) {
						throw new BerConversionException (cc.aao(1183754696));
					} else {
						break;
					}
				} while (sections.size () > 0);
				
				// False means the listener asked to stop; decoding then ends without
				// noMoreElementsCallback.
				if (!tryOutput (false)) {
					break;
				}
				
			}
		}
		
		/// <summary>
		/// Returns {number of length octets, length}, with length -1 for the indefinite form 0x80.
		/// Example: 0x82 0x01 0x2C gives lengthBits 2, then length 1, then 300, returning {3, 300}.
		/// </summary>
		int[] getLengthIn ()
		{
			int b = getByteOrThrow ();
			int lengthBits = b & 0x7f;
				
			if (b == lengthBits) {	// decide, whether it is a simple 7bit length or the 1<<7 bit is set
				return new int[] {1, b};
			}
				
			if (b == 128) { // length == 128 means undefinied length
				return new int[] {1, -1};
			}
				
			// length bigger than 127:	
			// the lower 7 bits give the number of length bytes that follow
			
			int length = 0;
			for (int i = 0; i < lengthBits; i++) {
				int b2 = getByteOrThrow () & 0xff;
				// Once bit 23 or above is set, another shift by eight would pass 31 bits.
				if ((length >> 23) != 0) {
					throw new BerConversionException ("length does not fit into 31 bits");
				}
				length = (length << 8) | b2;
			}
			
			return new int[] {lengthBits + 1, length};
		}
		
		/// <summary>
		/// With no listener nothing is sent and elements stay queued for doGet; otherwise each
		/// queued element goes to decodeCallback in order, and the finished call then signals the
		/// end.
		/// </summary>
		bool tryOutput (bool finished)
		{
			if (listener == null) {
				return true;
			}
			if (finished) {
				while (elements.size () > 0) { // send the rest of the elements
					if (!listener.decodeCallback (elements.remove ())) {
						return false;
					}
				}
				listener.noMoreElementsCallback ();
			} else { // callback while some elements remain
				while (elements.size () > 0) {
					bool cont = listener.decodeCallback (elements.remove ());
	
					if (!cont) {
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Returns null at end of input, allowed only before a header; getByteOrThrow is used
		/// inside a header, where end of input is an error.
		/// </summary>
		byte? getNextByteIn ()
		{
			int b = bis.read ();
			if (b < 0) { // berEncodedValue ended
				return null; 
			}
			if (redirectOutputStream != null) {
				redirectOutputStream.write (b);
			}
			return (byte) b;
		}
		
		byte getByteOrThrow ()
		{
			int b = bis.read ();
			if (b < 0) {
				throw new BerConversionException (cc.aao(1183755989));
			}
			if (redirectOutputStream != null) {
				redirectOutputStream.write (b);
			}
			return (byte) b;
		}
		
		/// <summary>
		/// Starts with a buffer of at most 64 KiB and doubles it toward number as data arrives, so
		/// memory grows only with bytes actually read. Example: 200000 uses 65536, then 131072,
		/// then 200000.
		/// </summary>
		byte[] getBytesForValueIn (int number)
		{
			int filled = 0;
			byte[] bytes = new byte[Math.Min (number, 65536)];
			while (filled < number) {
				if (filled == bytes.Length) {
					byte[] larger = new byte[(int) Math.Min ((long) number, (long) bytes.Length * 2)];
					Array.Copy (bytes, 0, larger, 0, filled);
					bytes = larger;
				}
				int got = bis.read (bytes, filled, bytes.Length - filled);
				if (got <= 0) {
					throw new BerConversionException (cc.aao(1183753685)); // berEncodedValue inconsistent: length longer than actual length
				}
				filled += got;
			}
			if (redirectOutputStream != null) {
				redirectOutputStream.write (bytes);
			}
			return bytes;
		}
		
		/// <summary>
		/// Called before a constructed element's own Section is pushed, so depth_ and parent_ refer
		/// to the enclosing section. Only primitives and opening tags advance the child counter;
		/// any other element reuses the last position.
		/// </summary>
		void initElement (Asn1Element asn1Element)
		{
			asn1Element.id_ = pos;
			asn1Element.depth_ = sections.size ();
			if (sections.size () > 0) { // not in the root element
				Section mySection = sections.peek ();
				asn1Element.parent_ = mySection.currentElement;
				if (asn1Element.isPrimitive () || asn1Element.isOpenEncapsulatingTag ()) {
					mySection.currentChildId++;
				}
				asn1Element.relPos_ = mySection.currentChildId - 1;
			} else { // in the root element
				asn1Element.parent_ = null;
				
				if (asn1Element.isPrimitive () || asn1Element.isOpenEncapsulatingTag ()) {
					topLevelPos++;
				}						
				asn1Element.relPos_ = topLevelPos - 1;
			}											
		}
		
		public static Asn1Element[] synchronousDecode (byte[] berEncodedValue)
		{
			return synchronousDecode (new ByteArrayInputStream (berEncodedValue));
		}
		
		/// <summary>
		/// Decodes on the calling thread and returns every element, closing elements included, in
		/// input order.
		/// </summary>
		public static Asn1Element[] synchronousDecode (InputStream berEncodedValue)
		{
			BerConverter d = new BerConverter ();
			return d.doGet (berEncodedValue);
		}
		
		/// <summary>
		/// Runs the decode on the calling thread. With no listener set, an exception is thrown to
		/// the caller.
		/// </summary>
		Asn1Element[] doGet (InputStream ais)
		{
			// Without a listener all elements stay queued and run() rethrows errors to this
			// caller.
			listener = null;
			bis = ais;
			new BerConverterThread (this).run ();
			return elements.toArray ();
		}
		
		public void setRedirectStream_ (OutputStream redirectStream)
		{
			this.redirectOutputStream = redirectStream;
		}
		
		private class BerConverterThread : ObneNex.p7.lang.Thread
		{
			BerConverter converter;
			
			public BerConverterThread (BerConverter converter)
			{	
				this.converter = converter; 
			}
			
			/// <summary>
			/// A fresh queue is made for each decode and isConverting is cleared on success and
			/// failure alike; with a listener the exception is reported instead of thrown. The
			/// redirect stream is closed either way.
			/// </summary>
			public override void run ()
			{
				try {
					converter.isConverting = true;
					converter.elements = new FifoBuffer<Asn1Element> ();
					converter.doDecode ();
					converter.isConverting = false;
				} catch (Exception e) {
					converter.isConverting = false;
					if (converter.listener != null) {
						converter.listener.exceptionCallback (e);
					} else {
						throw;
					}
				} finally {
					if (converter.redirectOutputStream != null) {
						converter.redirectOutputStream.close ();
					}
				}
			}

		}
	
		/// <summary>
		/// One open constructed element: where its content ends, the opening element used as
		/// parent_ of its children, the closing element queued when it ends, and its child counter.
		/// </summary>
		private class Section
		{

			public int endpos;
			public Asn1Element currentElement;
			public Asn1Element endElement;
			public int currentChildId = 0;
			
			public Section (int endpos, Asn1Element currentElement, Asn1Element endElement)
			{
				this.endpos = endpos;
				this.currentElement = currentElement;
				this.endElement = endElement;
			}
		}
	}
}
