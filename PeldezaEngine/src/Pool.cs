/*
 * A pool of reusable objects kept in one list: the first ValidCount entries are in use, the rest
 * are free for reuse. New (or Get) hands out the first free entry, making a new one when none is
 * free. An entry goes back to the free part either by Return, or by CleanUp when the pool's
 * predicate says it is no longer valid; IPoolable entries are Reset as they go back. Handing back
 * swaps the entry with the last one in use, so the order of the entries in use changes.
 */
using System;
using System.Collections.Generic;
using Peldeza.Parallels;

namespace Peldeza.Engine
{
    public class Pool<T> where T : class, new()
    {
        private readonly List<T> items;
        private readonly Predicate<T> isValid;
        private int validCount;

        /// <summary>
        /// A pool that starts empty, whose entries go back only through Return.
        /// </summary>
        public Pool()
            : this(0, null)
        {
        }

        /// <summary>
        /// A pool with in_InitialSize entries made up front; CleanUp hands back every entry in use
        /// for which in_IsValid is false.
        /// </summary>
        public Pool(int in_InitialSize, Predicate<T> in_IsValid)
        {
            this.items = new List<T>(in_InitialSize);
            for (int i = 0; i < in_InitialSize; i++)
            {
                this.items.Add(new T());
            }
            this.isValid = in_IsValid;
        }

        /// <summary>
        /// How many entries are in use: they are the ones at indices 0 to ValidCount - 1.
        /// </summary>
        public int ValidCount
        {
            get
            {
                return this.validCount;
            }
        }

        public T this[int in_Index]
        {
            get
            {
                return this.items[in_Index];
            }
        }

        /// <summary>
        /// Takes the first free entry (a new one if none is free) and counts it as in use.
        /// </summary>
        public T New()
        {
            if (this.validCount == this.items.Count)
            {
                this.items.Add(new T());
            }

            T Item = this.items[this.validCount];
            this.validCount++;
            return Item;
        }

        /// <summary>
        /// Same as New: for entries that are given back by Return.
        /// </summary>
        public T Get()
        {
            return this.New();
        }

        /// <summary>
        /// Gives an entry in use back to the pool. An object that is not in use does nothing.
        /// </summary>
        public void Return(T in_Item)
        {
            for (int i = 0; i < this.validCount; i++)
            {
                if (this.items[i] == in_Item)
                {
                    this.FreeAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Gives back every entry in use that the predicate says is no longer valid.
        /// </summary>
        public void CleanUp()
        {
            if (this.isValid == null)
            {
                return;
            }

            int i = 0;
            while (i < this.validCount)
            {
                if (this.isValid(this.items[i]))
                {
                    i++;
                }
                else
                {
                    // The last entry in use moves into slot i, so slot i is checked again.
                    this.FreeAt(i);
                }
            }
        }

        private void FreeAt(int in_Index)
        {
            T Item = this.items[in_Index];
            int Last = this.validCount - 1;

            this.items[in_Index] = this.items[Last];
            this.items[Last] = Item;
            this.validCount--;

            IPoolable Poolable = Item as IPoolable;
            if (Poolable != null)
            {
                Poolable.Reset();
            }
        }
    }
}
