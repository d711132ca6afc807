/*
 * A ring buffer of fixed capacity. Add appends an item; once Capacity items are held, each Add
 * overwrites the oldest one. [0] is the oldest item held and [Count - 1] the newest.
 */
using System;

namespace Peldeza.Helpers
{
    public class CyclicArray<T>
    {
        public const int Capacity = 64;

        private readonly T[] Items = new T[Capacity];
        /// <summary>
        /// Where the oldest item is in Items.
        /// </summary>
        private int Start;
        private int count;

        public int Count
        {
            get { return count; }
        }

        public void Add(T in_Item)
        {
            if (count < Items.Length)
            {
                Items[(Start + count) % Items.Length] = in_Item;
                count++;
            }
            else
            {
                Items[Start] = in_Item;
                Start = (Start + 1) % Items.Length;
            }
        }

        public T this[int in_Index]
        {
            get
            {
                if (in_Index < 0 || in_Index >= count)
                    throw new ArgumentOutOfRangeException("in_Index");

                return Items[(Start + in_Index) % Items.Length];
            }
        }
    }
}
