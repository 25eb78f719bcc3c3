/*
 * Builds a byte sequence from chunks, each a byte[] or a DelayedBlock, without copying them
 * together. positions holds each chunk's start offset in step with elements, so appending adds one
 * entry and random access can binary-search the offsets. toByteArray or writeTo produce the bytes,
 * and delayed blocks write themselves only then.
 */
using ObneNex.io;
using ObneNex.p7.util;

namespace ObneNex.p7.asn1
{
	public class LinkedByteBuffer
	{
		/// <summary>
		/// positions[i] is the start offset of elements[i]; the list stays ascending, which get
		/// relies on.
		/// </summary>
		List<long> positions = new ArrayList<long> (1);
		List<object> elements = new ArrayList<object> (1); // each element can be a byte[] or a delayedblock
		long totalSize = 0;
		
		public LinkedByteBuffer ()
		{
		}
		
		public LinkedByteBuffer (byte[] bytes)
		{
			append (bytes);
		}
		
		public LinkedByteBuffer (DelayedBlock block)
		{
			append (block);
		}
		
		public long size()
		{
			return totalSize;
		}
		
		public LinkedByteBuffer clone()
		{
			LinkedByteBuffer lbb = new LinkedByteBuffer ();
			lbb.elements = elements.clone ();
			lbb.positions = positions.clone ();
			lbb.totalSize = totalSize;
			return lbb;
		}
		
		public LinkedByteBuffer append (byte[] bytes)
		{
			// Empty arrays are skipped so no zero-length chunk is stored.
			if (bytes.Length == 0) {
				return this;
			}
			
			elements.add (bytes);
			positions.add (totalSize);
			totalSize += bytes.Length;
			return this;
		}
		
		public LinkedByteBuffer append (DelayedBlock db)
		{
			elements.add (db);
			positions.add (totalSize);
			totalSize += db.length();
			return this;
		}
		
		public LinkedByteBuffer append (LinkedByteBuffer buf)
		{
			if (buf.size() == 0) {
				return this;
			}
			if (this == buf) { // make a clone if we append to ourselves
				buf = buf.clone ();
			}
			
			// Offsets continue from this buffer's size; size() is rechecked each pass, so the
			// self-append clone above keeps this loop from reading the entries it adds.
			for (int i = 0; i < buf.elements.size (); i++) {
				object ob = buf.elements.get(i);
				elements.add (ob);
				positions.add (totalSize);
				totalSize += getSizeOf (ob);
			}
			return this;
		}
		
		long getSizeOf (object o)
		{
			if (o is byte[]) {
				return ((byte[])o).Length;
			} else if (o is DelayedBlock) {
				return ((DelayedBlock)o).length ();
			} else {
				throw new System.InvalidCastException (cc.aao(1183755845));
			}
		}
		
		public LinkedByteBuffer prepend (byte[] bytes)
		{
			if (bytes.Length == 0) {
				return this;
			}
			
			// Every existing start offset shifts by the new length before offset 0 is inserted at
			// the front.
			for (int i = 0; i < positions.size (); i++) {
				positions.set (i, positions.get (i) + bytes.Length);
			}
			positions.add (0, (long)0);
			elements.add (0, bytes);
			totalSize += bytes.Length;
			return this;
		}
		
		public byte get(long bytePos)
		{
			if (!(bytePos < totalSize && bytePos >= 0)) {
				throw new System.IndexOutOfRangeException (cc.aao(1183755835) + totalSize + cc.aao(1183755828) + bytePos);
			}
			// find block that byte refers to
			int pos = Collections.binarySearch<long>((ArrayList<long>) positions, bytePos);
			if (pos < 0) {
				pos = -(pos + 2);
			}
			
			return getByteAt(elements.get(pos), (int) (bytePos - positions.get(pos)));
		}
		
		/// <summary>
		/// Only byte[] chunks can be read by index; a DelayedBlock chunk throws.
		/// </summary>
		byte getByteAt(object o, int pos)
		{
			if (o is byte[]) {
				return ((byte[])o)[pos];
			} else {
				throw new System.InvalidCastException (cc.aao(1183756270));
			}
		}
		
		public byte[] toByteArray()
		{
			if (totalSize > int.MaxValue) {
				throw new System.IndexOutOfRangeException (cc.aao(1183756244));
			}
			
			byte[] bytes = new byte[(int)totalSize];
			for (int i = 0; i < elements.size (); i++) {
				object o = elements.get (i);
				int position = (int)positions.get(i);
				
				if (o is byte[]) {
					System.Array.Copy (((byte[])o), 0, bytes, position, ((byte[])o).Length);
				} else if (o is DelayedBlock) {
					// The delayed block writes straight into the result array at its own offset.
					ByteArrayReusingOutputStream baros = new ByteArrayReusingOutputStream (bytes, position);
					try {
						((DelayedBlock)o).write (baros);
					} catch (IOException e) {
						System.Console.WriteLine (e.Message);
						throw;
					}
				}
			}
			return bytes;
		}
		
		/// <summary>
		/// Chunks are written in order; a DelayedBlock produces its bytes only now.
		/// </summary>
		public void writeTo (OutputStream os)
		{
			for (int i = 0; i < elements.size (); i++) {
				object o = elements.get (i);
				
				if (o is byte[]) {
					os.write ((byte[])o);					
				} else if (o is DelayedBlock) {
					try {
						((DelayedBlock)o).write (os);
					} catch (IOException e) {
						System.Console.WriteLine (e.Message);
						throw;
					}
				}
			}
		}
	}
}
