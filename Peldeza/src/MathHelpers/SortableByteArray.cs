/*
 * Wraps a byte array so that a list of them sorts by array length, shortest first, which lets the
 * buffer pool find the tightest fit.
 */
using System;

namespace Peldeza.MathHelpers
{
    public class SortableByteArray : IComparable<SortableByteArray>
    {
        public byte[] Data;

        public SortableByteArray(byte[] in_Bytes)
        {
            Data = in_Bytes;
        }

        public int CompareTo(SortableByteArray other)
        {
            return this.Data.Length.CompareTo(other.Data.Length);
        }
    }
}
