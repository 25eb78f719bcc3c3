using System.Collections;
using System.Collections.Generic;

namespace ObneNex.p7.util
{
    /// <summary>
    /// A <see cref="List{T}"/> held in an array that grows.
    /// </summary>
    public class ArrayList<T> : List<T>
    {
        private readonly System.Collections.Generic.List<T> items;

        public ArrayList()
        {
            items = new System.Collections.Generic.List<T>();
        }

        public ArrayList(int initialCapacity)
        {
            items = new System.Collections.Generic.List<T>(initialCapacity);
        }

        private ArrayList(IEnumerable<T> items)
        {
            this.items = new System.Collections.Generic.List<T>(items);
        }

        public void add(T elem) { items.Add(elem); }
        public void add(int index, T elem) { items.Insert(index, elem); }
        public T get(int index) { return items[index]; }
        public int size() { return items.Count; }
        public T[] toArray() { return items.ToArray(); }
        public void set(int index, T elem) { items[index] = elem; }
        public List<T> clone() { return new ArrayList<T>(items); }

        public T remove(int index)
        {
            T elem = items[index];
            items.RemoveAt(index);
            return elem;
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Last in, first out.
    /// </summary>
    public class Stack<T>
    {
        private readonly System.Collections.Generic.Stack<T> items = new System.Collections.Generic.Stack<T>();

        public void push(T elem) { items.Push(elem); }
        public T pop() { return items.Pop(); }
        public T peek() { return items.Peek(); }
        public int size() { return items.Count; }
    }

    public static class Collections
    {
        /// <summary>
        /// Index of key in the sorted list, or -(insertion point) - 1 when it is not there.
        /// </summary>
        public static int binarySearch<T>(List<T> list, T key)
        {
            int low = 0, high = list.size() - 1;
            while (low <= high)
            {
                int mid = (low + high) / 2;
                int comparison = Comparer<T>.Default.Compare(list.get(mid), key);
                if (comparison == 0)
                    return mid;
                if (comparison < 0)
                    low = mid + 1;
                else
                    high = mid - 1;
            }
            return -(low + 1);
        }
    }

    public static class Pattern
    {
        /// <summary>
        /// True when the whole input matches the regular expression.
        /// </summary>
        public static bool matches(string regex, string input)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(input, "^(?:" + regex + ")$");
        }
    }
}
