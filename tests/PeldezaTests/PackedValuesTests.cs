/*
 * Checks two packed value types. Nibble2 keeps X in the low four bits and Y in the high four bits
 * of one byte. Point3FastHashShortY builds its hash arithmetically from its coordinates, while its
 * equality compares the coordinates themselves, so points that share a hash stay distinct.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class PackedValuesTests
    {
        [Fact]
        public void Nibble2PacksXLowAndYHigh()
        {
            // 3 | (12 << 4) = 0x03 | 0xC0 = 0xC3; casting that byte gives an equal value.
            var Packed = new Nibble2(3, 12);
            Assert.Equal(0xC3, Packed.PackedValue);
            Assert.Equal(3, Packed.X);
            Assert.Equal(12, Packed.Y);
            Assert.Equal(Packed, (Nibble2)0xC3);
        }

        [Fact]
        public void Nibble2SettersKeepFourBitsAndLeaveTheOtherHalf()
        {
            var Packed = new Nibble2(0xC3);
            // Only the low four bits of 0x1A survive, so X becomes 0xA and the C half is
            // untouched, giving 0xCA. Likewise Y = 0x15 keeps 5, giving 0x5A.
            Packed.X = 0x1A;
            Assert.Equal(0xCA, Packed.PackedValue);
            Packed.Y = 0x15;
            Assert.Equal(0x5A, Packed.PackedValue);
        }

        [Fact]
        public void Nibble2EqualityAndHashFollowPackedValue()
        {
            var A = new Nibble2(1, 2);
            var B = new Nibble2(0x21);
            var C = new Nibble2(2, 1);
            Assert.True(A == B);
            Assert.False(A != B);
            Assert.True(A != C);
            Assert.False(A == C);
            Assert.True(A.Equals((object)B));
            Assert.False(A.Equals((object)C));
            // A byte with the same bits is not equal: Equals(object) also needs the type to match.
            Assert.False(A.Equals((object)(byte)0x21));
            Assert.Equal(0x21, A.GetHashCode());
        }

        [Fact]
        public void Point3FastHashShortYEqualPointsMatchAndShareHash()
        {
            var A = new Point3FastHashShortY(2, 5, -1);
            // (1, 2, 0) plus the byte offset (1, 3, -1) is (2, 5, -1).
            var B = new Point3FastHashShortY(1, 2, 0) + new Point3Byte(1, 3, -1);
            Assert.True(A == B);
            Assert.False(A != B);
            Assert.True(A.Equals(B));
            Assert.True(A.Equals((object)B));
            Assert.Equal(A.GetHashCode(), B.GetHashCode());
            // Equality also accepts a plain Point3 with the same coordinates.
            Assert.True(A.Equals((object)new Point3(2, 5, -1)));
            Assert.False(A.Equals((object)new Point3(2, 5, 1)));
        }

        [Fact]
        public void Point3FastHashShortYHashIsXTimes2048PlusPairedYZ()
        {
            // The hash is X times 2048 plus the Cantor pairing of Y and Z: 3·2048 + 9·10/2 + 5 =
            // 6144 + 45 + 5 = 6194. The pairing depends on order, so (0,1,0) hashes to 1 and
            // (0,0,1) to 2.
            Assert.Equal(3 * 2048 + (4 + 5) * (4 + 5 + 1) / 2 + 5, new Point3FastHashShortY(3, 4, 5).GetHashCode());
            Assert.NotEqual(new Point3FastHashShortY(0, 1, 0).GetHashCode(), new Point3FastHashShortY(0, 0, 1).GetHashCode());
        }

        [Fact]
        public void Point3FastHashShortYSharingAHashAreStillUnequal()
        {
            // (0,31,32) pairs y and z to 2016 + 32 = 2048, the same hash as x = 1.
            var A = new Point3FastHashShortY(1, 0, 0);
            var B = new Point3FastHashShortY(0, 31, 32);
            Assert.Equal(A.GetHashCode(), B.GetHashCode());
            Assert.False(A == B);
            Assert.True(A != B);
            Assert.False(A.Equals(B));
            // The set keeps both points because, when hashes match, equality falls back to the
            // coordinates.
            Assert.Equal(2, new HashSet<Point3FastHashShortY> { A, B }.Count);
        }
    }
}
