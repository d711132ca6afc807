/*
 * A fixed-length history of values, newest first. Push puts a value at [0] and moves every older
 * value back one place; once the history is full the oldest value drops off the end. Count is how
 * many values have been pushed so far, up to the length. Places at and past Count hold default(T)
 * until a push reaches them.
 */
using System;

namespace Peldeza.Helpers
{
    public class History<T>
    {
        private readonly T[] Items;
        private int count;

        public History(int in_Length)
        {
            Items = new T[in_Length];
        }

        public int Count
        {
            get { return count; }
        }

        public void Push(T in_Value)
        {
            Array.Copy(Items, 0, Items, 1, Items.Length - 1);
            Items[0] = in_Value;

            if (count < Items.Length)
                count++;
        }

        /// <summary>
        /// [0] is the newest value, [1] the one pushed before it, and so on.
        /// </summary>
        public T this[int in_Index]
        {
            get { return Items[in_Index]; }
            set { Items[in_Index] = value; }
        }
    }
}
