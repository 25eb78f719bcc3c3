/*
 * First-in-first-out queue over a LinkedList: add appends at the tail, remove takes from the head,
 * and toArray copies in queue order.
 */
using System.Collections.Generic;

namespace ObneNex.p7.asn1
{	
	public class FifoBuffer<E>
	{
		LinkedList<E> ll;
	
		public FifoBuffer()
		{
			ll = new LinkedList<E> ();
		}
	
		public void add (E element)
		{
            ll.AddLast(element);
		}
		
		/// <summary>
		/// Throws when empty, since First is then null; callers check size() first.
		/// </summary>
		public E remove ()
		{
			E result = ll.First.Value;
            ll.RemoveFirst();
			return result;
		}
		
		public int size ()
		{
			return ll.Count;
		}
		
		public E[] toArray ()
		{
			E[] es = new E[size ()];
			int pos = 0;
			foreach(E e in ll) {
				es[pos++] = e;
			}
			return es;
		}
		
	}
}
