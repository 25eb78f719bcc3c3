/*
 * Extension methods for Collection<T> that append items one Add call at a time, or copy its
 * contents into a new array sized from Count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AltaZa.Util.Collections.ObjectModel
{
    public static class CollectionExtension
    {
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var i in items)
            {
                collection.Add(i);
            }
        }

        /// <summary>
        /// Appends to dest without clearing it, so items already in dest stay ahead of the copied
        /// ones.
        /// </summary>
        public static void CopyTo<T>(this Collection<T> src, Collection<T> dest)
        {
            foreach (var i in src)
            {
                dest.Add(i);
            }
        }

        public static T[] ToArray<T>(this Collection<T> src)
        {
            var dest = new T[src.Count];
            src.CopyTo(dest, 0);
            return dest;
        }
    }
}
