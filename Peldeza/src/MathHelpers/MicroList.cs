/*
 * A minimal growable list whose backing array (_items) is public, so callers can hand it straight
 * to the GPU (DrawUserPrimitives) without copying.
 */
using System;

namespace Peldeza.MathHelpers
{
    /// <summary>
    /// Elements live in _items[0, _size). Slots past _size hold default values, because RemoveAt
    /// and Clear reset the slots they free.
    /// </summary>
    public class MicroList<T>
    {
        public T[] _items;
        private int _size;

        public MicroList()
            : this(4)
        {
        }

        public MicroList(int in_Capacity)
        {
            // Keeps at least one slot, so the doubling in Add never multiplies zero.
            _items = new T[Math.Max(in_Capacity, 1)];
        }

        public int Count
        {
            get { return _size; }
        }

        public T this[int index]
        {
            get
            {
                // Casting to uint turns a negative index into a huge one, so one compare rejects
                // indexes below 0 and those at or past Count.
                if ((uint)index >= (uint)_size)
                    throw new ArgumentOutOfRangeException("index");
                return _items[index];
            }
            set
            {
                if ((uint)index >= (uint)_size)
                    throw new ArgumentOutOfRangeException("index");
                _items[index] = value;
            }
        }

        public void Add(T in_Item)
        {
            // Grows by doubling when full (4, 8, 16, ...), so adds take amortised constant time.
            if (_size == _items.Length)
                Array.Resize(ref _items, _items.Length * 2);
            _items[_size++] = in_Item;
        }

        public bool Remove(T in_Item)
        {
            // Searches only the live part, using the type's default equality; only the first match
            // is removed.
            int Index = Array.IndexOf(_items, in_Item, 0, _size);
            if (Index < 0)
                return false;
            RemoveAt(Index);
            return true;
        }

        public void RemoveAt(int in_Index)
        {
            if ((uint)in_Index >= (uint)_size)
                throw new ArgumentOutOfRangeException("in_Index");
            _size--;
            // Shifts the later items down one slot; there is nothing to shift when the last item
            // is removed.
            if (in_Index < _size)
                Array.Copy(_items, in_Index + 1, _items, in_Index, _size - in_Index);
            _items[_size] = default(T);
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _size);
            _size = 0;
        }
    }
}
