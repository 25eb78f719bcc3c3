/*
 * Index-based list contract with add, insert, get, set, remove, size and clone, also enumerable so
 * it works in foreach loops.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ObneNex.p7.util
{
	public interface List<T> : IEnumerable<T>, IEnumerable
	{
        void add(T elem);
        void add(int index, T elem);
        T get(int index);
        int size();
        T[] toArray();
        T remove(int index);
        void set(int index, T elem);
        List<T> clone();
    }
}
