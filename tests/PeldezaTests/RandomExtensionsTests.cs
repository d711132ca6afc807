/*
 * Checks the random helpers by seeding generators and drawing many times, asserting that each
 * result falls inside its range. Where two generators share a seed, the second replays the first's
 * raw draws, which pins down how a method uses them: reversed bounds and biased draws are checked
 * this way. Seeds differ per test, so every test is repeatable on its own. Most tests use
 * FastRandom; the last test also checks NextWithBias on System.Random.
 */
using System;
using Microsoft.Xna.Framework;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class RandomExtensionsTests
    {
        /// <summary>
        /// 500 draws per loop is enough for the range ends to be reached, which
        /// UnitFloatsAndAnglesCoverTheirRanges relies on.
        /// </summary>
        const int Draws = 500;

        /// <summary>
        /// Assert.InRange is inclusive, so each component may equal either end of its range.
        /// </summary>
        static void InBox(Vector3 V, Vector3 Min, Vector3 Max)
        {
            Assert.InRange(V.X, Min.X, Max.X);
            Assert.InRange(V.Y, Min.Y, Max.Y);
            Assert.InRange(V.Z, Min.Z, Max.Z);
        }

        [Fact]
        public void NextFloatStaysWithinBoundsGivenInEitherOrder()
        {
            var Ordered = new FastRandom(11);
            // Same seed as Ordered, so both see identical raw draws and any difference comes only
            // from how the bounds are handled.
            var Reversed = new FastRandom(11);
            var Other = new FastRandom(111);
            for (int i = 0; i < Draws; i++)
            {
                float Value = Ordered.NextFloat(2f, 5f);
                Assert.InRange(Value, 2f, 5f);
                Assert.Equal(Value, Reversed.NextFloat(5f, 2f)); // reversed bounds are swapped, not mirrored
                // A separate seed keeps these draws from shifting Ordered and Reversed. The
                // one-argument form is expected to stay in 0..max, and the no-argument form in
                // 0..1.
                Assert.InRange(Other.NextFloat(3f), 0f, 3f);
                Assert.InRange(Other.NextFloat(), 0f, 1f);
            }
        }

        [Fact]
        public void UnitFloatsAndAnglesCoverTheirRanges()
        {
            var Rand = new FastRandom(12);
            float Low = 1, High = -1;
            for (int i = 0; i < Draws; i++)
            {
                float Unit = Rand.NextUnitFloat();
                Low = Math.Min(Low, Unit);
                High = Math.Max(High, Unit);
                Assert.InRange(Rand.RandomAngleRadians(), 0f, MathHelper.TwoPi);
                Assert.InRange(Rand.RandomAngleDegrees(), 0f, 360f);
            }
            // After 500 draws the lowest unit float must be at or below -0.9 and the highest at or
            // above 0.9, so a generator confined to 0..1 would fail.
            Assert.InRange(Low, -1f, -0.9f);
            Assert.InRange(High, 0.9f, 1f);
        }

        [Fact]
        public void RandomVectorStaysWithinBoundsGivenInEitherOrder()
        {
            var Rand = new FastRandom(13);
            for (int i = 0; i < Draws; i++)
            {
                // The one-argument form is centred on zero, giving -4..4 on X and Y.
                var Centred = Rand.RandomVector(4f);
                Assert.InRange(Centred.X, -4f, 4f);
                Assert.InRange(Centred.Y, -4f, 4f);
                var Ordered = Rand.RandomVector(6f, 2f);
                Assert.InRange(Ordered.X, 2f, 6f);
                Assert.InRange(Ordered.Y, 2f, 6f);
                // Bounds given low-first land in the same 2..6 range as high-first.
                var Mirrored = Rand.RandomVector(2f, 6f);
                Assert.InRange(Mirrored.X, 2f, 6f);
                Assert.InRange(Mirrored.Y, 2f, 6f);
            }
        }

        [Fact]
        public void GetRandomVector3StaysWithinItsBox()
        {
            var Rand = new FastRandom(14);
            for (int i = 0; i < Draws; i++)
            {
                // (5, -3) gives -3..5 on every axis, whichever order the bounds are given in.
                InBox(Rand.GetRandomVector3(5f, -3f), new Vector3(-3), new Vector3(5));
                // Three floats, or one vector, act as per-axis half-extents: (1, 2, 3) gives
                // -1..1, -2..2 and -3..3.
                InBox(Rand.GetRandomVector3(1f, 2f, 3f), new Vector3(-1, -2, -3), new Vector3(1, 2, 3));
                InBox(Rand.GetRandomVector3(new Vector3(1, 2, 3)), new Vector3(-1, -2, -3), new Vector3(1, 2, 3));
                // Min and max are taken per axis: (0, 10, -2) with (1, 8, 2) gives X 0..1, Y 8..10
                // and Z -2..2.
                InBox(Rand.GetRandomVector3(new Vector3(0, 10, -2), new Vector3(1, 8, 2)), new Vector3(0, 8, -2), new Vector3(1, 10, 2));
                // Each component of a random normal must lie in -1..1.
                InBox(Rand.GetRandomNormalVector3(), new Vector3(-1), new Vector3(1));
            }
        }

        [Fact]
        public void GetRandomVector3IntoListOverwritesOnlyExistingEntries()
        {
            var Rand = new FastRandom(15);
            var Points = new MicroList<Vector3>();
            // An empty list stays empty, so the method only fills entries that already exist.
            Rand.GetRandomVector3(Vector3.Zero, Vector3.One, Points);
            Assert.Equal(0, Points.Count);
            // 100 lies outside the 1..2 box, so an entry left unwritten fails InBox.
            var Far = new Vector3(100);
            Points.Add(Far);
            Points.Add(Far);
            Rand.GetRandomVector3(new Vector3(1), new Vector3(2), Points);
            Assert.Equal(2, Points.Count);
            InBox(Points[0], new Vector3(1), new Vector3(2));
            InBox(Points[1], new Vector3(1), new Vector3(2));
        }

        [Fact]
        public void NextColorIsOpaqueWhileNextRGBAColorDrawsAlpha()
        {
            var Rand = new FastRandom(16);
            bool SawTranslucent = false;
            for (int i = 0; i < 50; i++)
            {
                // NextColor must always be opaque, while at least one of 50 NextRGBAColor draws
                // must have alpha below 255.
                Assert.Equal(255, Rand.NextColor().A);
                SawTranslucent |= Rand.NextRGBAColor().A < 255;
            }
            Assert.True(SawTranslucent);
        }

        [Fact]
        public void NextWithBiasDrawsEachPassBelowThePrevious()
        {
            var Rand = new FastRandom(17);
            var Replay = new FastRandom(17);
            // Zero passes return the bound itself.
            Assert.Equal(100, Rand.NextWithBias(100, 0));
            for (int i = 0; i < 50; i++)
                Assert.Equal(Replay.Next(Replay.Next(Replay.Next(100))), Rand.NextWithBias(100, 3));
            Assert.Equal(0, Rand.NextWithBias(1, 5)); // the first pass gives 0 and it stays there

            var SystemRand = new Random(17);
            var SystemReplay = new Random(17);
            Assert.Equal(100, SystemRand.NextWithBias(100, 0));
            for (int i = 0; i < 50; i++)
                Assert.Equal(SystemReplay.Next(SystemReplay.Next(100)), SystemRand.NextWithBias(100, 2));
        }
    }
}
