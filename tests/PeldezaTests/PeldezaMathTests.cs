/*
 * Exercises the PeldezaMath helpers, imported statically so they are called unqualified. They
 * cover seeded chance, angle wrapping in radians and degrees, wrapping of positions and intervals,
 * signed angle differences along a chosen path, offsets from angles, fixed-size steps towards a
 * target, clamping, rounding and a few vector measurements. Many helpers come in both a returning
 * form and a ref form. Apply runs a ref form on a copy and hands back the result, so both forms
 * are checked against the same expected value. Expected values are worked out by hand, with
 * Perigon used as one full turn.
 */
using System;
using Microsoft.Xna.Framework;
using Peldeza.MathHelpers;
using Xunit;
using static Peldeza.MathHelpers.PeldezaMath;

namespace PeldezaTests
{
    public class PeldezaMathTests
    {
        const float TwoPi = MathHelper.TwoPi; // the float turn the wrapping code adds and subtracts

        [Fact]
        public void ChanceTrueAfterSeededReInitIsRepeatable()
        {
            // The seed is shared static state, so it is saved here and put back at the end.
            int OldSeed = PeldezaMath.RandomSeed;
            PeldezaMath.ReInit(4242);
            var First = new bool[32];
            for (int i = 0; i < First.Length; i++)
                First[i] = PeldezaMath.ChanceTrue(0.5);
            // Reseeding with the same value must replay the same 32 draws.
            PeldezaMath.ReInit(4242);
            for (int i = 0; i < First.Length; i++)
                Assert.Equal(First[i], PeldezaMath.ChanceTrue(0.5));
            // With odds of one half, 32 draws hold both results, which rules out a constant answer
            // passing the replay check.
            Assert.Contains(true, First);
            Assert.Contains(false, First);
            PeldezaMath.ReInit(OldSeed);
        }

        /// <summary>
        /// With the float turn 6.2831855, -13 + 3 turns ≈ 5.8496 and 20 - 3 turns ≈ 1.1504, both
        /// inside 0..TwoPi.
        /// </summary>
        [Theory]
        [InlineData(-13.0, -13.0 + 3.0 * TwoPi)] // several turns added
        [InlineData(20.0, 20.0 - 3.0 * TwoPi)]   // several turns taken off
        [InlineData(TwoPi, TwoPi)]             // a full turn is kept, the range is inclusive
        public void RadianWrapAngleFoldsIntoOneTurn(double Angle, double Expected)
        {
            RadianWrapAngle(ref Angle);
            Assert.Equal(Expected, Angle, 1e-9);
        }

        [Theory]
        [InlineData(-450.0, 270.0)]
        [InlineData(725.0, 5.0)]
        [InlineData(0.0, 0.0)]   // up to 360 and back down: 360 itself is excluded
        public void DegreeWrapAngleFoldsIntoZeroTo360(double Angle, double Expected)
        {
            // -450 + 2·360 = 270 and 725 - 2·360 = 5, so whole turns are added or removed as often
            // as needed.
            DegreeWrapAngle(ref Angle);
            Assert.Equal(Expected, Angle, 1e-9);
        }

        [Theory]
        [InlineData(-3f, 25f, 7f, 5f)]
        [InlineData(23f, -4f, 3f, 6f)]
        public void WrapPositionPutsPointInsideBounds(float X, float Y, float ExpectedX, float ExpectedY)
        {
            // Each axis is folded into 0..10 by whole widths: -3 + 10 = 7, 25 - 20 = 5, 23 - 20 =
            // 3 and -4 + 10 = 6.
            var Position = new Vector2(X, Y);
            WrapPosition(ref Position, new Vector2(10, 10));
            Assert.Equal(new Vector2(ExpectedX, ExpectedY), Position);
        }

        [Fact]
        public void WrapFoldsIntoIntervalAndRejectsEmptyOne()
        {
            // Folding -1 into 0..5 gives -1 + 5 = 4, while an interval whose two ends are equal
            // throws ArithmeticException.
            Assert.Equal(4.0, Wrap(-1, 0, 5), 1e-12);
            Assert.Throws<ArithmeticException>(() => Wrap(1, 2, 2));
        }

        /// <summary>
        /// Shortest picks the smaller way round: 0.1 to 6.2 is 6.1 forward but about 0.18 backward,
        /// so the result is the negative 6.1 - Perigon. Positive never goes below zero and Negative
        /// never above it, adding or removing a turn as needed, so 1 to 0 the positive way is
        /// Perigon - 1.
        /// </summary>
        [Theory]
        [InlineData(1.0, 2.0, TangentialPath.Shortest, 1.0)]
        [InlineData(0.1, 6.2, TangentialPath.Shortest, 6.1 - Perigon)]
        [InlineData(0.0, 1.0, TangentialPath.Positive, 1.0)]
        [InlineData(0.0, 1.0, TangentialPath.Negative, 1.0 - Perigon)]
        [InlineData(1.0, 0.0, TangentialPath.Positive, Perigon - 1.0)]
        [InlineData(1.0, 0.0, TangentialPath.Negative, -1.0)]
        public void AngleBetweenFollowsTheChosenPath(double First, double Second, TangentialPath Path, double Expected)
        {
            Assert.Equal(Expected, AngleBetween(First, Second, Path), 1e-12);
        }

        [Fact]
        public void AngleReleventToMeasuresDirectionToTarget()
        {
            // Each call measures the angle from the first point towards the second. Straight up +Y
            // from (1,1) is π/2 and along -X is 180°. From (1,1) to (2,0) is one right and one
            // down, giving -45°, so degree results are not folded into 0..360.
            Assert.Equal(Math.PI / 2, AngleRadianReleventTo(new Vector2(1, 1), new Vector2(1, 3)), 1e-12);
            Assert.Equal(180.0, AngleDegreeReleventTo(new Vector2(2, 2), new Vector2(0, 2)), 1e-9);
            Assert.Equal(-45.0, AngleDegreeReleventTo(new Vector2D(1, 1), new Vector2D(2, 0)), 1e-9);
        }

        [Fact]
        public void GetOffsetPointsAlongMinusSinCosScaledBySpeed()
        {
            // Offsets are (-sin, cos) times speed: π/2 at speed 3 gives (-3, 0), and 180° at speed
            // 2 gives (0, -2).
            var Radian = RadianGetOffset(Math.PI / 2, 3);
            Assert.Equal(-3f, Radian.X, 1e-5f);
            Assert.Equal(0f, Radian.Y, 1e-5f);
            var Degree = DegreeGetOffset(180, 2);
            Assert.Equal(0f, Degree.X, 1e-5f);
            Assert.Equal(-2f, Degree.Y, 1e-5f);
        }

        /// <summary>
        /// The angle moves in steps of 0.1 along the shorter way round and snaps when the target is
        /// within one step. In the last case, -0.5 folds to TwoPi - 0.5 and 7.0 to about 0.717.
        /// Going on through a full turn is then shorter, so one step forward gives TwoPi - 0.4.
        /// </summary>
        [Theory]
        [InlineData(1.0, 1.05, 1.05)]               // within one step: snaps
        [InlineData(1.0, 2.0, 1.1)]                 // target ahead
        [InlineData(2.0, 1.0, 1.9)]                 // target behind
        [InlineData(0.5, 6.0, 0.4)]                 // shorter to go back through zero
        [InlineData(6.0, 0.5, 6.1)]                 // shorter to go on through a full turn
        [InlineData(-0.5, 7.0, TwoPi - 0.4)]        // negative and over-a-turn inputs are folded first
        public void RadianChangeDirectionTurnsTheShortWay(double Current, double Desired, double Expected)
        {
            RadianChangeDirection(ref Current, Desired, 0.1);
            Assert.Equal(Expected, Current, 1e-9);
        }

        /// <summary>
        /// Same rule in degrees with a step of 5: from 10 towards 350 the short way is back through
        /// zero, giving 5, and from 350 towards 10 it is forward, giving 355.
        /// </summary>
        [Theory]
        [InlineData(10.0, 12.0, 12.0)]
        [InlineData(10.0, 50.0, 15.0)]
        [InlineData(50.0, 10.0, 45.0)]
        [InlineData(10.0, 350.0, 5.0)]
        [InlineData(350.0, 10.0, 355.0)]
        public void DegreeChangeDirectionTurnsTheShortWay(double Current, double Desired, double Expected)
        {
            DegreeChangeDirection(ref Current, Desired, 5);
            Assert.Equal(Expected, Current, 1e-9);
        }

        /// <summary>
        /// The value takes a step of 3 towards the target and lands on it when the target is nearer
        /// than that. Each case runs through the returning double form, the ref double form and the
        /// ref float form.
        /// </summary>
        [Theory]
        [InlineData(0.0, 10.0, 3.0)]
        [InlineData(0.0, 2.0, 2.0)]   // no overshoot going up
        [InlineData(10.0, 0.0, 7.0)]
        [InlineData(10.0, 9.0, 9.0)]  // no overshoot going down
        [InlineData(5.0, 5.0, 5.0)]
        public void TweenTowardsStepsWithoutOvershoot(double From, double Target, double Expected)
        {
            Assert.Equal(Expected, TweenTowards(From, Target, 3.0), 1e-12);
            Assert.Equal(Expected, Apply(From, (ref double D) => TweenTowards(ref D, Target, 3.0)), 1e-12);
            Assert.Equal((float)Expected, Apply((float)From, (ref float F) => TweenTowards(ref F, (float)Target, 3f)));
        }

        [Fact]
        public void TweenTowardsStepsEachComponentOfCompositeValues()
        {
            // Each component steps on its own by up to 3, so (0, 10) towards (1, 0) gives (1, 7).
            // The move is not scaled along the line to the target, so a diagonal move can cover
            // more than 3 in total.
            Assert.Equal(new Vector2(1, 7), Apply(new Vector2(0, 10), (ref Vector2 V) => TweenTowards(ref V, new Vector2(1, 0), 3)));
            Assert.Equal(new Vector3D(3, 9, 4), Apply(new Vector3D(0, 10, 4), (ref Vector3D V) => TweenTowards(ref V, new Vector3D(5, 9, 4), 3)));
            Assert.Equal(new Vector4(1, 7, 3, 9), Apply(new Vector4(0, 10, 0, 10), (ref Vector4 V) => TweenTowards(ref V, new Vector4(1, 0, 5, 9), 3)));
            Assert.Equal(new Quaternion(1, 7, 3, 9), Apply(new Quaternion(0, 10, 0, 10), (ref Quaternion Q) => TweenTowards(ref Q, new Quaternion(1, 0, 5, 9), 3)));

            // Bytes are stepped in a short, so stepping past 0 or 255 clamps instead of wrapping.
            var From = new Color(2, 250, 100);
            var Target = new Color(0, 255, 50);
            // Both colors are passed by ref. Red at 2 - 10 would wrap to 248 as a byte but stops
            // at 0, green stops at 255, and blue moves 10 from 100 towards 50, giving 90.
            TweenTowards(ref From, ref Target, 10);
            Assert.Equal(new Color(0, 255, 90), From);

            Assert.Equal(0, Apply((byte)2, (ref byte B) => TweenTowardsByte(ref B, 0, 10)));
            Assert.Equal(255, Apply((byte)250, (ref byte B) => TweenTowardsByte(ref B, 255, 10)));
        }

        /// <summary>
        /// A delegate of its own is needed because Action&lt;T&gt; cannot take its argument by ref.
        /// </summary>
        delegate void RefStep<T>(ref T Value);

        /// <summary>
        /// Value is Apply's own copy: the step changes it through ref and the changed copy is
        /// returned, leaving the caller's variable untouched.
        /// </summary>
        static T Apply<T>(T Value, RefStep<T> Step)
        {
            Step(ref Value);
            return Value;
        }

        [Fact]
        public void CapValueClampsToUnitRange()
        {
            // One argument clamps to 0..1, for doubles, floats, ints and each component of a
            // Vector3.
            Assert.Equal(0.0, CapValue(-0.5));
            Assert.Equal(1.0, CapValue(1.5));
            Assert.Equal(0f, CapValue(-0.5f));
            Assert.Equal(1f, CapValue(1.5f));
            Assert.Equal(0, CapValue(-3));
            Assert.Equal(1, CapValue(3));
            Assert.Equal(0.0, Apply(-1.0, (ref double D) => CapValue(ref D)));
            Assert.Equal(1.0, Apply(2.0, (ref double D) => CapValue(ref D)));
            Assert.Equal(0, Apply(-1, (ref int I) => CapValue(ref I)));
            Assert.Equal(1, Apply(2, (ref int I) => CapValue(ref I)));
            Assert.Equal(new Vector3(0, 0.5f, 1), CapValue(new Vector3(-2, 0.5f, 2)));
            Assert.Equal(new Vector3(1, 0, 0.25f), Apply(new Vector3(2, -2, 0.25f), (ref Vector3 V) => CapValue(ref V)));
        }

        [Fact]
        public void CapValueClampsToZeroAndMax()
        {
            // Two arguments clamp to 0..max.
            Assert.Equal(0.0, CapValue(-1.0, 5.0));
            Assert.Equal(5.0, CapValue(9.0, 5.0));
            Assert.Equal(0, CapValue(-1, 5));
            Assert.Equal(5, CapValue(9, 5));
            Assert.Equal(0.0, Apply(-1.0, (ref double D) => CapValue(ref D, 5.0)));
            Assert.Equal(5.0, Apply(9.0, (ref double D) => CapValue(ref D, 5.0)));
            Assert.Equal(0, Apply(-1, (ref int I) => CapValue(ref I, 5)));
            Assert.Equal(5, Apply(9, (ref int I) => CapValue(ref I, 5)));
        }

        [Fact]
        public void CapValueClampsBetweenBounds()
        {
            // Three arguments clamp between a lower and an upper bound.
            Assert.Equal(2.0, CapValue(1.0, 2.0, 4.0));
            Assert.Equal(4.0, CapValue(5.0, 2.0, 4.0));
            Assert.Equal(2f, CapValue(1f, 2f, 4f));
            Assert.Equal(4f, CapValue(5f, 2f, 4f));
            Assert.Equal(2, CapValue(1, 2, 4));
            Assert.Equal(4, CapValue(5, 2, 4));
            Assert.Equal(2.0, Apply(1.0, (ref double D) => CapValue(ref D, 2.0, 4.0)));
            Assert.Equal(4.0, Apply(5.0, (ref double D) => CapValue(ref D, 2.0, 4.0)));
            Assert.Equal(2, Apply(1, (ref int I) => CapValue(ref I, 2, 4)));
            Assert.Equal(4, Apply(5, (ref int I) => CapValue(ref I, 2, 4)));
        }

        [Fact]
        public void SlowLerpCappedClampsRatioAndGivesOneForZeroMax()
        {
            // The first argument is the maximum. A value above it gives 1 and a negative value
            // gives 0, while a maximum of 0 gives 1 even for -10.
            Assert.Equal(1.0, SlowLerpCapped(4, 10.0));
            Assert.Equal(0.0, SlowLerpCapped(4, -10.0));
            Assert.Equal(1.0, SlowLerpCapped(0, -10.0));
            Assert.Equal(1f, SlowLerpCapped(4f, 10f));
            Assert.Equal(0f, SlowLerpCapped(4f, -10f));
            Assert.Equal(1f, SlowLerpCapped(0f, -10f));
            Assert.Equal(1.0, Apply(10.0, (ref double D) => SlowLerpCapped(4, ref D)));
            Assert.Equal(0.0, Apply(-10.0, (ref double D) => SlowLerpCapped(4, ref D)));
            Assert.Equal(1.0, Apply(-10.0, (ref double D) => SlowLerpCapped(0, ref D)));
        }

        [Fact]
        public void RoundKeepsTheRequestedDigits()
        {
            // Rounding keeps one digit by default, so 1.24 becomes 1.2, and with 2 digits 1.2449
            // becomes 1.24. Vectors round each component, so 0.001 at 2 digits becomes 0.
            Assert.Equal(1.2, Round(1.24));
            Assert.Equal(1.24, Round(1.2449, 2));
            Assert.Equal(new Vector2(1.2f, -3.5f), Round(new Vector2(1.24f, -3.46f)));
            Assert.Equal(new Vector2(1.24f, 0f), Round(new Vector2(1.2449f, 0.001f), 2));
            Assert.Equal(new Vector4(1.2f, 0f, 3f, -0.1f), Round(new Vector4(1.24f, 0.04f, 2.96f, -0.14f)));
            Assert.Equal(new Vector4(1.24f, 0f, 3f, 0f), Round(new Vector4(1.2449f, 0.004f, 2.996f, 0.001f), 2));
            Assert.Equal(new Vector3D(1.2, 0, -3.5), Round(new Vector3D(1.24, 0.04, -3.46)));
            Assert.Equal(new Vector3D(1.24, 0, -3.46), Round(new Vector3D(1.2449, 0.004, -3.4551), 2));
        }

        /// <summary>
        /// 5 is 1 from 4 but 3 from 8, so it gives 4. 10 is 2 from both 8 and 12, and the tie goes
        /// to 12.
        /// </summary>
        [Theory]
        [InlineData(5.0, 4.0, 4.0)]   // both examples from the comment
        [InlineData(10.0, 4.0, 12.0)] // halfway rounds up
        public void NearestMultipleFindsClosestMultiple(double Value, double Factor, double Expected)
        {
            Assert.Equal(Expected, NearestMultiple(Value, Factor));
        }

        [Fact]
        public void DistanceToLineIsPerpendicularDistance()
        {
            // The line through (0,0,4) and (5,0,4) runs along X at z = 4, and the point (2,3,4)
            // sits 3 away from it along Y.
            Assert.Equal(3.0, DistanceToLine(new Vector3D(2, 3, 4), new Vector3D(0, 0, 4), new Vector3D(5, 0, 4)), 1e-12);
        }

        /// <summary>
        /// The plane lies at y = 2 through (7, 2, -1) and the point at y = -3, giving 2 - (-3) = 5;
        /// x and z play no part.
        /// </summary>
        [Fact]
        public void SignedDistanceToPlaneIsDistanceFromPointAlongNormal()
        {
            // As its comment says: the distance from the point to the plane straight up, so a
            // point below an upward facing plane is positive.
            Assert.Equal(5.0, SignedDistanceToPlane(new Vector3D(5, -3, 1), new Vector3D(7, 2, -1), new Vector3D(0, 1, 0)), 1e-12);
        }

        [Fact]
        public void AddOffsetToVectorMovesAlongRotatedForward()
        {
            // A quarter turn about Up takes XNA's forward (0, 0, -1) to (-1, 0, 0), so moving 2
            // along it takes (1, 2, 3) to (-1, 2, 3).
            var Turned = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.PiOver2);
            var Moved = AddOffsetToVector(new Vector3D(1, 2, 3), Turned, 2);
            Assert.Equal(-1.0, Moved.X, 1e-6);
            Assert.Equal(2.0, Moved.Y, 1e-6);
            Assert.Equal(3.0, Moved.Z, 1e-6);
        }

        [Fact]
        public void InverseCrossProductScalesWantedByAlignment()
        {
            // (2, 2, 0) times the absolute cosine of the 45° between the vectors, 0.7071, gives
            // (1.414, 1.414, 0), which has length 2.
            var Diagonal = InverseCrossProduct(new Vector3D(5, 0, 0), new Vector3D(2, 2, 0));
            Assert.Equal(Math.Sqrt(2), Diagonal.X, 1e-9);
            Assert.Equal(Math.Sqrt(2), Diagonal.Y, 1e-9);
            Assert.Equal(0.0, Diagonal.Z, 1e-9);
            // Opposite directions keep the full length: the alignment is taken as an absolute value.
            Assert.Equal(new Vector3D(-3, 0, 0), InverseCrossProduct(new Vector3D(1, 0, 0), new Vector3D(-3, 0, 0)));
            // A zero wanted vector gives a zero result.
            Assert.Equal(Vector3D.Zero, InverseCrossProduct(new Vector3D(1, 0, 0), Vector3D.Zero));
        }

        [Fact]
        public void GetAngleBetweenVectorsTakesAnyLength()
        {
            // Lengths are normalized away: parallel vectors of lengths 2 and 3 give 0, and (5, 5,
            // 0) lies 45° from X.
            Assert.Equal(0.0, GetAngleBetweenVectors(new Vector3D(2, 0, 0), new Vector3D(3, 0, 0)), 1e-9);
            Assert.Equal(Math.PI / 4, GetAngleBetweenVectors(new Vector3D(1, 0, 0), new Vector3D(5, 5, 0)), 1e-9);
        }
    }
}
