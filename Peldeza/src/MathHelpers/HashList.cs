/*
 * Keeps unique values in insertion order. A dictionary answers membership checks and a MicroList
 * holds the order and serves index access. Add, Remove, RemoveAt and Clear update both so they
 * stay in step, and so does the indexer setter, which swaps the replaced value for the new one.
 */
using System;
using System.Collections.Generic;

namespace Peldeza.MathHelpers
{
    /// <summary>
    /// This is not thread safe unless you use it through a thread safe wrapper
    /// (which is simple enough)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HashList<T> 
    {
        protected readonly Peldeza.Parallels.ConcurrentDictionary<T, bool> Hashes; // TryAdd/TryGetValue etc
        public MicroList<T> Listed;

        public HashList()
        {
            Hashes = new Peldeza.Parallels.ConcurrentDictionary<T, bool>();
            Listed = new MicroList<T>();
        }

        public HashList(int Length)
        {
            Hashes = new Peldeza.Parallels.ConcurrentDictionary<T, bool>();
            Listed = new MicroList<T>(Length);
        }

        public T this[int x]
        {
            get
            {
                return Listed[x];
            }
            set
            {
                bool b;
                Hashes.TryRemove(Listed[x], out b);
                Listed[x] = value;
                Hashes.TryAdd(value, false);
            }
        }

        public int Count
        {
            get { return Listed.Count; }
        }

        public void Add(T in_Val)
        {
            // TryAdd fails for a value already present, so a duplicate never reaches the list. The
            // stored bool only marks presence.
            if (Hashes.TryAdd(in_Val, false))
            {
                Listed.Add(in_Val);
            }
        }

        public void Remove(T in_Val)
        {
            Listed.Remove(in_Val);
            bool b;
            Hashes.TryRemove(in_Val,out b);
        }

        public bool Contains(T in_Val)
        {
            return Hashes.ContainsKey(in_Val);
        }

        public void Clear()
        {
            Hashes.Clear();
            Listed.Clear();
        }

        public void RemoveAt(int in_Location)
        {
            bool b;
            // The value is read from the list before the list entry is removed, because after the
            // removal that index holds a different value.
            Hashes.TryRemove(Listed[in_Location],out b);
            Listed.RemoveAt(in_Location);
        }

        /// <summary>
        /// Sorts the list in place with a stable insertion sort. Each element is lifted out, and
        /// larger ones shift up a slot until its place opens. For example, 3,1,2 becomes 1,3,2 and
        /// then 1,2,3. Only the order changes, so the dictionary needs no update.
        /// </summary>
        public void InsertionSort(Comparison<T> comparison)
        {
            int Length = Listed.Count;
            for (int i = 1; i < Length; i++)
            {
                T temp = Listed[i];

                int j;

                // Shift elements up until A[j-1] < temp
                for (j = i - 1; j >= 0 && comparison(Listed[j], temp) > 0; j--)
                {
                    Listed[j + 1] = Listed[j];
                }

                Listed[j + 1] = temp;
            }
        }
    }
}
