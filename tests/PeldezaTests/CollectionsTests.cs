/*
 * Checks that HashList and SafeList skip values they already hold and keep insertion order. It
 * also checks that the BufferManagerBytes pool hands pooled arrays back and moves its static
 * MemUsed counter only when it allocates or releases memory. xUnit makes a new instance for each
 * test and disposes it afterwards, so the field initializer and Dispose bracket every test.
 */
using System;
using System.Linq;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class CollectionsTests : IDisposable
    {
        // BufferManagerBytes.MemUsed is static: put it back after each test.
        readonly long OldMemUsed = BufferManagerBytes.MemUsed;

        public void Dispose()
        {
            BufferManagerBytes.MemUsed = OldMemUsed;
        }

        static string[] Items(HashList<string> List)
        {
            return Enumerable.Range(0, List.Count).Select(i => List[i]).ToArray();
        }

        [Fact]
        public void HashListSkipsDuplicatesAndKeepsInsertionOrder()
        {
            var List = new HashList<string>();
            // With the input c, a, c, b, a, only the first c and the first a are kept, each where
            // it first came, which gives c, a, b.
            foreach (var Item in new[] { "c", "a", "c", "b", "a" })
                List.Add(Item);
            Assert.Equal(new[] { "c", "a", "b" }, Items(List));
            Assert.True(List.Contains("b"));
            Assert.False(List.Contains("d"));
        }

        [Fact]
        public void HashListRemovalsKeepLookupInStep()
        {
            var List = new HashList<string>(1);
            foreach (var Item in new[] { "a", "b", "c", "d" })
                List.Add(Item);

            // Removing index 1 drops b and moves c and d down one place, and Contains must agree
            // with their new positions.
            List.RemoveAt(1);
            Assert.Equal(new[] { "a", "c", "d" }, Items(List));
            Assert.False(List.Contains("b"));
            Assert.True(List.Contains("c"));

            List.Remove("d");
            Assert.False(List.Contains("d"));
            // Items added back after a removal go to the end rather than into their old slots,
            // which gives a, c, b, d.
            List.Add("b");
            List.Add("d");
            Assert.Equal(new[] { "a", "c", "b", "d" }, Items(List));

            List.Clear();
            Assert.False(List.Contains("a"));
            List.Add("a");
            Assert.Equal(new[] { "a" }, Items(List));

            // Setting an element by index swaps its lookup entry as well. So a can be added again
            // while a second z is skipped, leaving z, a.
            List[0] = "z";
            Assert.False(List.Contains("a"));
            Assert.True(List.Contains("z"));
            List.Add("a");
            List.Add("z");
            Assert.Equal(new[] { "z", "a" }, Items(List));
        }

        [Fact]
        public void HashListInsertionSortIsStableAndKeepsLookup()
        {
            var List = new HashList<string>();
            foreach (var Item in new[] { "ccc", "bb", "a", "dd", "e" })
                List.Add(Item);
            // Ordered by length, a and e have length 1, bb and dd have 2, and ccc has 3. Equal
            // lengths keep their insertion order, so a stays before e and bb before dd.
            List.InsertionSort((L, R) => L.Length.CompareTo(R.Length));
            Assert.Equal(new[] { "a", "e", "bb", "dd", "ccc" }, Items(List));
            Assert.True(List.Contains("ccc"));
            List.Add("a");
            Assert.Equal(5, List.Count);
        }

        [Fact]
        public void SafeListAddSkipsItemsAlreadyHeld()
        {
            // The collection initializer calls Add for each value, so the repeated 3 and 1 are
            // dropped.
            var List = new SafeList<int> { 3, 1, 3, 2, 1 };
            Assert.Equal(new[] { 3, 1, 2 }, List);
            Assert.True(List.Remove(1));
            List.Add(1);
            Assert.Equal(new[] { 3, 2, 1 }, List);
        }

        [Fact]
        public void BufferManagerHandsOutTightestFitWithoutNewMemory()
        {
            var Pool = new BufferManagerBytes(0, 0);
            var Small = new byte[16];
            var Middle = new byte[64];
            var Large = new byte[256];
            Pool.ReturnBuffer(Large);
            Pool.ReturnBuffer(Small);
            // The null return adds nothing: three arrays go into the pool, two are taken below,
            // and a single entry is left.
            Pool.ReturnBuffer(null);
            Pool.ReturnBuffer(Middle);
            long Before = BufferManagerBytes.MemUsed;

            // A request for 50 gets the 64-byte array, the smallest that fits, rather than the
            // 256-byte one. A request for 16 gets the exact fit. Since no new array is made,
            // MemUsed does not move.
            Assert.Same(Middle, Pool.GetBuffer(50));
            Assert.Same(Small, Pool.GetBuffer(16));
            Assert.Single(Pool.WorldBufferPool);
            Assert.Equal(Before, BufferManagerBytes.MemUsed);
        }

        [Fact]
        public void BufferManagerGrowsLargestWhenNoneFitsAndAllocatesOnlyWhenEmpty()
        {
            long Start = BufferManagerBytes.MemUsed;
            // Two 8-byte buffers are made up front, which adds 2 * 8 = 16 to MemUsed.
            var Pool = new BufferManagerBytes(2, 8);
            Assert.Equal(Start + 16, BufferManagerBytes.MemUsed);
            var Largest = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            Pool.ReturnBuffer(Largest);

            // No pooled buffer holds 100 bytes, so the largest one, 32 bytes, comes back resized
            // to 100 with its first 32 bytes kept. The two 8-byte buffers stay pooled and MemUsed
            // does not change.
            var Grown = Pool.GetBuffer(100);
            Assert.Equal(100, Grown.Length);
            Assert.Equal(Largest, Grown.Take(32));
            Assert.Equal(2, Pool.WorldBufferPool.Count);
            Assert.All(Pool.WorldBufferPool, Buffer => Assert.Equal(8, Buffer.Data.Length));
            Assert.Equal(Start + 16, BufferManagerBytes.MemUsed);

            // Once both 8-byte buffers are taken the pool is empty, so the 12-byte request
            // allocates and MemUsed rises by 12, to Start + 28.
            Pool.GetBuffer(8);
            Pool.GetBuffer(8);
            Assert.Equal(12, Pool.GetBuffer(12).Length);
            Assert.Equal(Start + 28, BufferManagerBytes.MemUsed);
        }

        [Fact]
        public void ReleaseAllFreeMemoryEmptiesPoolAndZeroesCounter()
        {
            var Pool = new BufferManagerBytes(3, 10);
            // The counter goes to 0, not just down by the 30 bytes the pool held. The next request
            // then allocates 5 new bytes from the empty pool.
            Pool.ReleaseAllFreeMemory(true);
            Assert.Empty(Pool.WorldBufferPool);
            Assert.Equal(0, BufferManagerBytes.MemUsed);
            Assert.Equal(5, Pool.GetBuffer(5).Length);
            Assert.Equal(5, BufferManagerBytes.MemUsed);
        }
    }
}
