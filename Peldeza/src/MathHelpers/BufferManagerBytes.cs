/*
 * Keeps a pool of reusable byte arrays. Callers borrow them with GetBuffer and hand them back with
 * ReturnBuffer. GetBuffer sorts the pool and takes the shortest array that is long enough. If none
 * is long enough, it grows the longest pooled array, and it allocates a new one only when the pool
 * is empty. ReleaseAllFreeMemory drops every pooled array and zeroes the byte counter.
 */
using System;
using System.Collections.Generic;

namespace Peldeza.MathHelpers
{
    public class BufferManagerBytes
    {
        /// <summary>
        /// Static, so it sums over every pool instance. It grows only on fresh allocations. Growth
        /// through Array.Resize and returned buffers do not add to it.
        /// </summary>
        public static long MemUsed;
        public readonly List<SortableByteArray> WorldBufferPool;

        public BufferManagerBytes(int InitialBuffers, int InitialSize)
        {
            WorldBufferPool = new List<SortableByteArray>();

            for (int i = 0; i < InitialBuffers; i++)
            {
                MemUsed += InitialSize;
                WorldBufferPool.Add(new SortableByteArray(new byte[InitialSize]));
            }
        }


        public byte[] GetBuffer(int in_DesiredLength)
        {
            byte[] ba = null;

            WorldBufferPool.Sort(); // the List class in C# provides a quicksort implementation when you call this method.
                            // since we're actually very often only returning one or just a few instances, this is 
                            // actually... totally okay

            for (int i = 0; i < WorldBufferPool.Count; i++)
            {
                // After sorting, the first match is the tightest fit. For example, with pooled
                // lengths 16, 64 and 256, a request for 50 gets the 64-byte array. The array
                // handed out may be longer than asked.
                if (WorldBufferPool[i] != null && WorldBufferPool[i].Data.Length >= in_DesiredLength)
                {
                    ba = WorldBufferPool[i].Data;
                    WorldBufferPool.RemoveAt(i);
                    return ba;
                }
            }

            // So easily we can just resize the last element to the needed value. *That's typically always the biggest one*
            if (WorldBufferPool.Count > 0)
            {
                ba = WorldBufferPool[WorldBufferPool.Count - 1].Data;
                WorldBufferPool.RemoveAt(WorldBufferPool.Count - 1);
                // Reached only when every pooled array is too short. Array.Resize copies the bytes
                // into a new array of the requested length, so the caller gets that copy with the
                // old bytes at its front.
                Array.Resize(ref ba, in_DesiredLength);
            }

            if (ba != null)
            {
                return ba;
            }

            MemUsed += in_DesiredLength;
            return new byte[in_DesiredLength];
        }

        public void ReturnBuffer(byte[] in_BufferGroup)
        {
            if (in_BufferGroup == null)
            {
                return;
            }

            WorldBufferPool.Add(new SortableByteArray(in_BufferGroup));
        }


        /*NOTE: Safe to use only when no one else is fetching*/
        public void ReleaseAllFreeMemory(bool RunGC)
        {
            while (WorldBufferPool.Count > 0)
            {
                WorldBufferPool[0] = null; // hope this helps the gc to clear it. really it's not right but ~not convinced we need to try more than this.
                WorldBufferPool.RemoveAt(0);
            }

            MemUsed = 0;
            if (RunGC)
            {
                GC.Collect();
            }
        }
    }
}
