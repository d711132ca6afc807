using System;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Peldeza.MathHelpers
{
    public class PeldezaMath
    {
        public const double Perigon = Math.PI*2;
        public const double RadiansPerDegree = Math.PI/180;

        private static bool UseNonRandomSeed = true;
        public static int RandomSeed = 1337;
        public static FastRandom Rand;

        private static readonly PeldezaMath instance = new PeldezaMath();

        private static void Sleep(int ms)
        {
        }

        public static void PlatformSleep(int Time)
        {
            try
            {
                Thread.Sleep(Time);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Build a rectangle that above a center point
        /// </summary>
        /// <param name="in_Size"></param>
        /// <param name="in_CenterPoint"></param>
        /// <returns></returns>
        public static Rectangle BuildRectangleFromCenter(Vector2 in_Size, Vector2 in_CenterPoint)
        {
            var Rect = new Rectangle((int) (in_CenterPoint.X - in_Size.X/2), (int) (in_CenterPoint.Y - in_Size.Y/2),
                                     (int) in_Size.X, (int) in_Size.Y);
            return Rect;
        }

        /// <summary>
        /// Get if a random number is higher than a desired amount
        /// </summary>
        /// <param name="in_I"></param>
        /// <returns></returns>
        public static bool ChanceTrue(double in_I)
        {
            if (Rand.NextFloat() < in_I)
            {
                return true;
            }
            return false;
        }

        private PeldezaMath()
        {
            ReInit();
        }

        /// <summary>
        /// Generates a new seed for the parralax number generator
        /// </summary>
        public static void ReInit(int Seed = 0)
        {
            //Set the seed to your desired one to gain a non random sequence
            if (Seed != 0)
            {
                RandomSeed = Seed;
                Rand = new FastRandom(RandomSeed);
                return;
            }

            if (!UseNonRandomSeed)
            {
                var Time = DateTime.Now;
                RandomSeed = Time.Millisecond + DateTime.Now.Second;
            }

            Rand = new FastRandom(RandomSeed, 555);
        }

        public static void RadianWrapAngle(ref double in_AngleRadians)
        {
            while (in_AngleRadians < 0)
            {
                in_AngleRadians += MathHelper.TwoPi;
            }
            while (in_AngleRadians > MathHelper.TwoPi)
            {
                in_AngleRadians -= MathHelper.TwoPi;
            }
        }

        public static void DegreeWrapAngle(ref double in_AngleDegrees)
        {
            while (in_AngleDegrees <= 0)
            {
                in_AngleDegrees += 360;
            }
            while (in_AngleDegrees >= 360)
            {
                in_AngleDegrees -= 360;
            }
        }

        public static double RadianGetAngle(Vector2 in_Vector)
        {
            return Math.Atan2(in_Vector.Y, in_Vector.X);
        }

        public static float DegreeGetAngle(Vector2 Vector)
        {
            var Angle = MathHelper.ToDegrees((float) Math.Atan2(Vector.Y, Vector.X));
            return Angle;
        }

        public static Vector2 RadianGetOffset(double in_AngleRadians, double in_Speed)
        {
            Vector2D OffsetVector = Vector2D.Zero;

            OffsetVector.X = -Math.Sin(in_AngleRadians);
            OffsetVector.Y = Math.Cos(in_AngleRadians);

            OffsetVector.Normalize();
            return (OffsetVector*in_Speed).ToVector2();
        }

        public static Vector2 DegreeGetOffset(double in_AngleDegrees, double in_Speed)
        {
            Vector2D OffsetVector = Vector2D.Zero;

            in_AngleDegrees = MathHelperD.ToRadians(in_AngleDegrees);

            OffsetVector.X = -Math.Sin(in_AngleDegrees);
            OffsetVector.Y = Math.Cos(in_AngleDegrees);

            OffsetVector.Normalize();
            return (OffsetVector*in_Speed).ToVector2();
        }

        public static void RadianChangeDirection(ref double in_CurrentAngle, double in_DesiredAngle, double in_TurnSpeed)
        {
            if (in_DesiredAngle < 0)
            {
                in_DesiredAngle += MathHelper.TwoPi;
            }

            if (in_CurrentAngle < 0)
            {
                in_CurrentAngle += MathHelper.TwoPi;
            }

            in_CurrentAngle %= MathHelper.TwoPi;
            in_DesiredAngle %= MathHelper.TwoPi;

            double difference = in_CurrentAngle - in_DesiredAngle;
            if (Math.Abs(difference) < in_TurnSpeed)
            {
                in_CurrentAngle = in_DesiredAngle;
                return;
            }

            if (difference > Math.PI)
                difference += MathHelper.TwoPi;
            else if (difference < -Math.PI)
                difference -= MathHelper.TwoPi;

            if (difference <= 0)
            {
                if (difference <= -Math.PI)
                    in_CurrentAngle -= in_TurnSpeed;
                else
                    in_CurrentAngle += in_TurnSpeed;
                return;
            }

            if (difference >= Math.PI)
                in_CurrentAngle += in_TurnSpeed;
            else
                in_CurrentAngle -= in_TurnSpeed;
        }

        public static void DegreeChangeDirection(ref double in_CurrentAngle, double in_DesiredAngle, double in_TurnSpeed)
        {
            double difference = in_CurrentAngle - in_DesiredAngle;
            if (Math.Abs(difference) < in_TurnSpeed)
            {
                in_CurrentAngle = in_DesiredAngle;
                return;
            }

            if (difference > 180)
                difference += 360;
            else if (difference < -180)
                difference -= 360;

            if (difference <= 0)
            {
                if (difference <= -180)
                    in_CurrentAngle -= in_TurnSpeed;
                else
                    in_CurrentAngle += in_TurnSpeed;
            }
            else
            {
                if (difference >= 180)
                    in_CurrentAngle += in_TurnSpeed;
                else
                    in_CurrentAngle -= in_TurnSpeed;
            }
        }

        /// <summary>
        /// Give the direction vector to another object in radians
        /// </summary>
        /// <param name="in_MyPosition">Absolute Position of myself</param>
        /// <param name="in_otherPosition">Absolute Position of target</param>
        /// <returns>A direction vectot from my self to target in radians</returns>
        public static Double AngleRadianReleventTo(Vector2 in_MyPosition, Vector2 in_otherPosition)
        {
            in_otherPosition -= in_MyPosition;
            return Math.Atan2(in_otherPosition.Y, in_otherPosition.X);
        }

        /// <summary>
        /// Give the direction vector to another object in degrees
        /// </summary>
        /// <param name="in_MyPosition">Absolute Position of myself</param>
        /// <param name="in_OtherPosition">Absolute Position of target</param>
        /// <returns>A direction vectot from my self to target in degrees</returns>
        public static double AngleDegreeReleventTo(Vector2 in_MyPosition, Vector2 in_OtherPosition)
        {
            in_OtherPosition -= in_MyPosition;
            return MathHelperD.ToDegrees(Math.Atan2(in_OtherPosition.Y, in_OtherPosition.X));
        }

        public static Double AngleDegreeReleventTo(Vector2D in_MyPosition, Vector2D in_OtherPosition)
        {
            in_OtherPosition -= in_MyPosition;
            return MathHelperD.ToDegrees(Math.Atan2(in_OtherPosition.Y, in_OtherPosition.X));
        }

        /// <summary>
        /// Find the signed angular distance between two rotations expressed as radians.
        /// The returned value will be between -PI and PI.
        /// </summary>
        public static double AngleBetween(double firstPhi, double secondPhi)
        {
            return AngleBetween(firstPhi, secondPhi, TangentialPath.Shortest);
        }

        /// <summary>
        /// Wraps value into the range [lower, upper]. Returns value if value is already in the range.
        /// </summary>
        public static double Wrap(double value, double lower, double upper)
        {
            if (upper <= lower)
                throw new ArithmeticException("Rotary bounds are of negative or zero size");

            double intervalSize = upper - lower;
            double h = Math.Floor((value - lower)/intervalSize);
            double wrappedValue = value - h*intervalSize;
            return wrappedValue;
        }

        /// <summary>
        /// Which path along the tangent (sin/cos wave) to choose in AngleBetween.
        /// </summary>
        public enum TangentialPath
        {
            Positive,
            Negative,
            Shortest
        }

        public static double AngleBetween(double firstPhi, double secondPhi, TangentialPath path)
        {
            double deltaPhi = secondPhi - firstPhi;
            double radians;

            // Sorry for the unmaintainable code... there are just too many
            // degenerate cases where this can be simplified.
            if (path == TangentialPath.Shortest)
            {
                radians = Wrap(deltaPhi, 0, Perigon);
                if (radians >= Math.PI)
                    radians -= Perigon;
            }
            else if (deltaPhi < 0)
            {
                radians = Wrap(deltaPhi, -Perigon, 0);
                if (path == TangentialPath.Positive)
                    radians += Perigon; // i.e. if equal to -2PI, return 0.
            }
            else
            {
                radians = Wrap(deltaPhi, 0, Perigon);
                if (path == TangentialPath.Negative)
                    radians -= Perigon; // i.e. if equal to +2PI, return 0.
            }
            return radians;
        }

        /// <summary>
        /// Puts any number inside the bounds inclusively via remainder arith
        /// </summary>
        /// <param name="in_Position"></param>
        /// <param name="in_Bounds"></param>
        public static void WrapPosition(ref Vector2 in_Position, Vector2 in_Bounds)
        {
            while (in_Position.X < 0)
            {
                in_Position.X = in_Bounds.X + in_Position.X;
            }
            while (in_Position.X > in_Bounds.X)
            {
                in_Position.X = in_Position.X - in_Bounds.X;
            }
            while (in_Position.Y < 0)
            {
                in_Position.Y = in_Bounds.Y + in_Position.Y;
            }
            while (in_Position.Y > in_Bounds.Y)
            {
                in_Position.Y = in_Position.Y - in_Bounds.Y;
            }
        }

        /// <summary>
        /// Makes any double into a 0 - 1 range
        /// </summary>
        /// <param name="MaxBounds"></param>
        /// <param name="ToNormalise"></param>
        public static void SlowLerp(double in_MaxValue, ref double in_ToNormalise)
        {
            if (in_MaxValue == 0)
            {
                in_ToNormalise = 1;
                return;
            }
            in_ToNormalise = in_ToNormalise/in_MaxValue;
        }

        /// <summary>
        /// Makes any double into a 0 - 1 range
        /// </summary>
        /// <param name="MaxBounds"></param>
        /// <param name="ToNormalise"></param>
        public static double SlowLerp(double in_MaxValue, double in_ToNormalise)
        {
            if (in_MaxValue == 0)
            {
                return 1;
            }
            in_ToNormalise = in_ToNormalise/in_MaxValue;
            return in_ToNormalise;
        }

        /// <summary>
        /// Makes any double into a 0 - 1 range, capped.
        /// </summary>
        /// <param name="MaxBounds"></param>
        /// <param name="ToNormalise"></param>
        public static void SlowLerpCapped(double in_MaxValue, ref double in_ToNormalise)
        {
            if (in_MaxValue == 0)
            {
                in_ToNormalise = 1;
                return;
            }
            in_ToNormalise = in_ToNormalise/in_MaxValue;
            if (in_ToNormalise > 1)
            {
                in_ToNormalise = 1;
            }
            if (in_ToNormalise < 0)
            {
                in_ToNormalise = 0;
            }
        }

        /// <summary>
        /// Makes any double into a 0 - 1 range, capped.
        /// </summary>
        /// <param name="MaxBounds"></param>
        /// <param name="ToNormalise"></param>
        public static double SlowLerpCapped(double in_MaxValue, double in_ToNormalise)
        {
            if (in_MaxValue == 0)
            {
                return 1;
            }
            in_ToNormalise = in_ToNormalise/in_MaxValue;
            if (in_ToNormalise > 1)
            {
                in_ToNormalise = 1;
            }
            if (in_ToNormalise < 0)
            {
                in_ToNormalise = 0;
            }
            return in_ToNormalise;
        }

        /// <summary>
        /// Makes any double into a 0 - 1 range, capped.
        /// </summary>
        /// <param name="MaxBounds"></param>
        /// <param name="ToNormalise"></param>
        public static float SlowLerpCapped(float in_MaxValue, float in_ToNormalise)
        {
            if (in_MaxValue == 0)
            {
                return 1;
            }
            in_ToNormalise = in_ToNormalise/in_MaxValue;
            if (in_ToNormalise > 1)
            {
                in_ToNormalise = 1;
            }
            if (in_ToNormalise < 0)
            {
                in_ToNormalise = 0;
            }
            return in_ToNormalise;
        }

        /// <summary>
        /// tweens a value towards another over an amount
        /// </summary>
        /// <param name="in_FromValue"></param>
        /// <param name="Value"></param>
        public static void TweenTowards(ref double in_FromValue, double in_TargetValue, double in_Amount)
        {
            if (in_FromValue > in_TargetValue)
            {
                in_FromValue -= in_Amount;
                if (in_FromValue < in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
            else if (in_FromValue < in_TargetValue)
            {
                in_FromValue += in_Amount;
                if (in_FromValue > in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
        }

        /// <summary>
        /// tweens a value towards another over an amount
        /// </summary>
        /// <param name="in_FromValue"></param>
        /// <param name="Value"></param>
        public static void TweenTowards(ref float in_FromValue, float in_TargetValue, float in_Amount)
        {
            if (in_FromValue > in_TargetValue)
            {
                in_FromValue -= in_Amount;
                if (in_FromValue < in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
            else if (in_FromValue < in_TargetValue)
            {
                in_FromValue += in_Amount;
                if (in_FromValue > in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
        }

        /// <summary>
        /// tweens a value towards another over an amount
        /// </summary>
        /// <param name="in_FromValue">The value to tween up/down</param>
        /// <param name="Value">Th value you want to be tweening towards</param>
        /// <param name="in_TweenAmount">How much you want to be tweening by</param>
        public static void TweenTowards(ref Vector2 in_FromValue, Vector2 in_TargetValue, double in_Amount)
        {
            in_FromValue.X = (float) TweenTowards(in_FromValue.X, in_TargetValue.X, in_Amount);
            in_FromValue.Y = (float) TweenTowards(in_FromValue.Y, in_TargetValue.Y, in_Amount);
        }

        public static void TweenTowards(ref Vector3D in_FromValue, Vector3D in_TargetValue, double in_Amount)
        {
            in_FromValue.X = TweenTowards(in_FromValue.X, in_TargetValue.X, in_Amount);
            in_FromValue.Y = TweenTowards(in_FromValue.Y, in_TargetValue.Y, in_Amount);
            in_FromValue.Z = TweenTowards(in_FromValue.Z, in_TargetValue.Z, in_Amount);
        }

        public static void TweenTowards(ref Color in_FromValue, ref Color in_TargetValue, byte in_Amount)
        {
            in_FromValue.R = TweenTowardsByte(in_FromValue.R, in_TargetValue.R, in_Amount);
            in_FromValue.G = TweenTowardsByte(in_FromValue.G, in_TargetValue.G, in_Amount);
            in_FromValue.B = TweenTowardsByte(in_FromValue.B, in_TargetValue.B, in_Amount);
        }


        public static void TweenTowards(ref Vector4 in_FromValue, Vector4 in_TargetValue, double in_Amount)
        {
            in_FromValue.X = (float) TweenTowards(in_FromValue.X, in_TargetValue.X, in_Amount);
            in_FromValue.Y = (float) TweenTowards(in_FromValue.Y, in_TargetValue.Y, in_Amount);
            in_FromValue.Z = (float) TweenTowards(in_FromValue.Z, in_TargetValue.Z, in_Amount);
            in_FromValue.W = (float) TweenTowards(in_FromValue.W, in_TargetValue.W, in_Amount);
        }

        public static void TweenTowards(ref Quaternion in_FromValue, Quaternion in_TargetValue, double in_Amount)
        {
            in_FromValue.X = (float) TweenTowards(in_FromValue.X, in_TargetValue.X, in_Amount);
            in_FromValue.Y = (float) TweenTowards(in_FromValue.Y, in_TargetValue.Y, in_Amount);
            in_FromValue.Z = (float) TweenTowards(in_FromValue.Z, in_TargetValue.Z, in_Amount);
            in_FromValue.W = (float) TweenTowards(in_FromValue.W, in_TargetValue.W, in_Amount);
        }

        /// <summary>
        /// Move in_FromValue towards in_targetValue by in_Amount
        /// </summary>
        /// <param name="in_FromValue"></param>
        /// <param name="in_TargetValue"></param>
        /// <param name="in_Amount"></param>
        /// <returns></returns>
        public static double TweenTowards(double in_FromValue, double in_TargetValue, double in_Amount)
        {
            if (in_FromValue > in_TargetValue)
            {
                in_FromValue -= in_Amount;
                if (in_FromValue < in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
                return in_FromValue;
            }
            if (in_FromValue < in_TargetValue)
            {
                in_FromValue += in_Amount;
                if (in_FromValue > in_TargetValue)
                {
                    in_FromValue = in_TargetValue;
                }
            }
            return in_FromValue;
        }

        public static void TweenTowardsByte(ref byte in_FromValue, byte in_TargetValue, byte in_Amount)
        {
            var a = (short) in_FromValue;
            var b = (short) in_TargetValue;


            if (a > b)
            {
                a -= in_Amount;
                if (a < b)
                {
                    a = b;
                }
                in_FromValue = (byte) a;
                return;
            }
            if (a < b)
            {
                a += in_Amount;
                if (a > b)
                {
                    a = b;
                }
            }
            in_FromValue = (byte) a;
        }

        public static byte TweenTowardsByte(byte in_FromValue, byte in_TargetValue, byte in_Amount)
        {
            var a = (short) in_FromValue;
            var b = (short) in_TargetValue;

            if (a > b)
            {
                a -= in_Amount;
                if (a < b)
                {
                    a = b;
                }
            }
            if (a < b)
            {
                a += in_Amount;
                if (a > b)
                {
                    a = b;
                }
            }
            return (byte) a;
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static double CapValue(double in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
            }
            else if (in_Value > 1)
            {
                in_Value = 1;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref Vector3 in_Value)
        {
            CapValue(ref in_Value.X);
            CapValue(ref in_Value.Y);
            CapValue(ref in_Value.Z);
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static Vector3 CapValue(Vector3 in_Value)
        {
            CapValue(ref in_Value.X);
            CapValue(ref in_Value.Y);
            CapValue(ref in_Value.Z);
            return in_Value;
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static float CapValue(float in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
            }
            else if (in_Value > 1)
            {
                in_Value = 1;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref double in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
                return;
            }
            if (in_Value > 1)
            {
                in_Value = 1;
            }
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref float in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
                return;
            }
            if (in_Value > 1)
            {
                in_Value = 1;
            }
        }

        /// <summary>
        /// Caps a value between zero and the specified max
        /// </summary>
        /// <param name="in_Value"></param>
        public static double CapValue(double in_Value, double in_Max)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
            }
            else if (in_Value > in_Max)
            {
                in_Value = in_Max;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between zero and the specified max
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref double in_Value, double in_Max)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
                return;
            }
            if (in_Value > in_Max)
            {
                in_Value = in_Max;
            }
        }

        /// <summary>
        /// Caps a value between two specified bounds
        /// </summary>
        /// <param name="in_Value"></param>
        public static double CapValue(double in_Value, double in_MinValue, double in_MaxValue)
        {
            if (in_Value < in_MinValue)
            {
                in_Value = in_MinValue;
            }
            if (in_Value > in_MaxValue)
            {
                in_Value = in_MaxValue;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between two specified bounds
        /// </summary>
        /// <param name="in_Value"></param>
        public static float CapValue(float in_Value, float in_MinValue, float in_MaxValue)
        {
            if (in_Value < in_MinValue)
            {
                in_Value = in_MinValue;
            }
            if (in_Value > in_MaxValue)
            {
                in_Value = in_MaxValue;
            }
            return in_Value;
        }

        public static void CapValue(ref double in_Value, double Min, double Max)
        {
            if (in_Value < Min)
            {
                in_Value = Min;
                return;
            }
            if (in_Value > Max)
            {
                in_Value = Max;
            }
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static int CapValue(int in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
            }
            else if (in_Value > 1)
            {
                in_Value = 1;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between 0 and 1
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref int in_Value)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
                return;
            }
            if (in_Value > 1)
            {
                in_Value = 1;
            }
        }

        /// <summary>
        /// Caps a value between 0 and the specified value
        /// </summary>
        /// <param name="in_Value"></param>
        public static int CapValue(int in_Value, int in_Max)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
            }
            else if (in_Value > in_Max)
            {
                in_Value = in_Max;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between 0 and the specified value
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref int in_Value, int in_Max)
        {
            if (in_Value < 0)
            {
                in_Value = 0;
                return;
            }
            if (in_Value > in_Max)
            {
                in_Value = in_Max;
            }
        }

        /// <summary>
        /// Caps a value between two bounds
        /// </summary>
        /// <param name="in_Value"></param>
        public static int CapValue(int in_Value, int in_MinValue, int in_MaxValue)
        {
            if (in_Value < in_MinValue)
            {
                in_Value = in_MinValue;
            }
            if (in_Value > in_MaxValue)
            {
                in_Value = in_MaxValue;
            }
            return in_Value;
        }

        /// <summary>
        /// Caps a value between two bounds
        /// </summary>
        /// <param name="in_Value"></param>
        public static void CapValue(ref int in_Value, int Min, int Max)
        {
            if (in_Value < Min)
            {
                in_Value = Min;
                return;
            }
            if (in_Value > Max)
            {
                in_Value = Max;
            }
        }

        #region round Utilities

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector4 Round(Vector4 in_Value, int in_Percision)
        {
            return new Vector4(
                (float) (Math.Round(in_Value.X, in_Percision)),
                (float) (Math.Round(in_Value.Y, in_Percision)),
                (float) (Math.Round(in_Value.Z, in_Percision)),
                (float) (Math.Round(in_Value.W, in_Percision))
                );
        }

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector4 Round(Vector4 in_Value)
        {
            return new Vector4(
                (float) (Math.Round(in_Value.X, 1)),
                (float) (Math.Round(in_Value.Y, 1)),
                (float) (Math.Round(in_Value.Z, 1)),
                (float) (Math.Round(in_Value.W, 1))
                );
        }

        public static Double GetAngleBetweenVectors(Vector3D vec1, Vector3D vec2)
        {
            double Angle = Math.Acos(Math.Max(-1, Math.Min(1, Vector3D.Dot(vec1, vec2) / (vec1.Length() * vec2.Length()))));
            return Angle;
        }

        public static Vector3D InverseCrossProduct(Vector3D in_MyDirection, Vector3D in_WantedDirection)
        {
            Vector3D Result = in_WantedDirection;
            in_MyDirection.Normalize();

            if (in_WantedDirection == Vector3D.Zero)
            {
                return Vector3D.Zero;
            }
            in_WantedDirection.Normalize();


            double Angle = GetAngleBetweenVectors(in_MyDirection, in_WantedDirection);
            double Percent = Math.Cos(Angle);
            return Result*Math.Abs(Percent);
        }

        /// <summary>
        /// Gets the distance from a point to the line between two other points
        /// </summary>
        /// <param name="in_Point">The point in idk</param>
        /// <param name="in_LinePos1">The start of the line</param>
        /// <param name="in_LinePos2">The end of the line</param>
        /// <returns>The non signed distance of the point to the line</returns>
        public static double DistanceToLine(Vector3D point, Vector3D linePos1, Vector3D linePos2)
        {
            Vector3D line1ToLine2N = linePos2 - linePos1;
            Vector3D pointToLine1N = linePos1 - point;

            //Cross product of normalised line relative to point
            var Result = Vector3D.Cross(line1ToLine2N, pointToLine1N).Length()/line1ToLine2N.Length();
            return Result;
        }

        /// <summary>
        /// Gets the distance from a point to a 3D plane
        /// </summary>
        /// <param name="in_Point">The point in space</param>
        /// <param name="in_PlanePosition">Plane position</param>
        /// <param name="in_PlaneNormal">The plane Normal</param>
        /// <returns>The distance in units from the point to the given plane straight up</returns>
        public static double SignedDistanceToPlane(Vector3D point, Vector3D planePosition, Vector3D planeNormal)
        {
            Vector3D toPoint = planePosition - point;
            return (Vector3D.Dot(planeNormal, toPoint));
        }

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector3D Round(Vector3D in_Value, int in_Percision)
        {
            return new Vector3D(
                (Math.Round(in_Value.X, in_Percision)),
                (Math.Round(in_Value.Y, in_Percision)),
                (Math.Round(in_Value.Z, in_Percision))
                );
        }

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector3D Round(Vector3D in_Value)
        {
            return new Vector3D(
                (Math.Round(in_Value.X, 1)),
                (Math.Round(in_Value.Y, 1)),
                (Math.Round(in_Value.Z, 1))
                );
        }

        /// <summary>
        /// Get the theoretical 3D distance between 2 points
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="z1"></param>
        /// <param name="x2"></param>
        /// <param name="y2"></param>
        /// <param name="z2"></param>
        /// <returns></returns>
        public static double Get3DDistance(int x1, int y1, int z1, int x2, int y2, int z2)
        {
            var xDiff = x2 - x1;
            var yDiff = y2 - y1;
            var zDiff = z2 - z1;

            var Total = Math.Sqrt((xDiff*xDiff + yDiff*yDiff + zDiff*zDiff));

            return Total;
        }

        /// <summary>
        /// Generates a new point ahead of the current forward position by a set amount
        /// </summary>
        /// <param name="in_Position">position to base it off</param>
        /// <param name="in_Quaternion">the direction to base it off</param>
        /// <param name="in_Distance">how far to add to it forward by</param>
        /// <returns>return a position which is where the vector would be, offset by distance</returns>
        public static Vector3D AddOffsetToVector(Vector3D in_Position, Quaternion in_Quaternion, double in_Distance)
        {
            return in_Position + (Vector3D.Transform(Vector3D.Forward, in_Quaternion)*in_Distance);
        }

        /// <summary>
        /// Returns a point on a square unit square given the angle of a circle
        /// </summary>
        /// <param name="point">A point on the surface of a circle of radius 1</param>
        /// <returns></returns>
        static Vector2 CircleToSquare(Vector2 point)
        {
            return CircleToSquare(new Vector2D(point.X, point.Y), 0);
        }

        /// <summary>
        /// Returns a point on a square unit square given the angle of a circle
        /// </summary>
        /// <param name="point">A point on the surface of a circle of radius 1</param>
        /// <param name="innerRoundness">Value between 0 and 1 specifying the roundness of the interior of the square</param>
        /// <returns></returns>
        static Vector2 CircleToSquare(Vector2D point, double innerRoundness)
        {
            var angle = Math.Atan2(point.Y, point.X) + MathHelper.Pi;

            Vector2D edgePoint;
            if (angle <= MathHelper.TwoPi*.125 || angle > MathHelper.TwoPi*.875)
            {
                edgePoint = point*(1/Math.Cos(angle));
            }
            else if (angle > MathHelper.TwoPi*.125 && angle <= MathHelper.TwoPi*.375)
            {
                edgePoint = point*(1/Math.Sin(angle));
            }
            else if (angle > MathHelper.TwoPi*.375 && angle <= MathHelper.TwoPi*.625)
            {
                edgePoint = point*(-1/Math.Cos(angle));
            }
            else if (angle > MathHelper.TwoPi*.625 && angle <= MathHelper.TwoPi*.875)
            {
                edgePoint = point*(-1/Math.Sin(angle));
            }
            else
                throw new InvalidOperationException("Invalid angle...?");

            if (innerRoundness == 0)
                return edgePoint.ToVector2();

            var edgeDist = point.Length();
            var amount = Math.Pow(edgeDist, innerRoundness);

            return Vector2D.Lerp(point, edgePoint, amount).ToVector2();
        }

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector2 Round(Vector2 in_Value, int in_Percision)
        {
            return new Vector2(
                (float) Math.Round(in_Value.X, in_Percision),
                (float) Math.Round(in_Value.Y, in_Percision)
                );
        }

        /// <summary>
        /// Guess you know what this one does, it rounds
        /// </summary>
        /// <param name="v"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Vector2 Round(Vector2 in_Value)
        {
            return new Vector2(
                (float) (Math.Round(in_Value.X, 1)),
                (float) (Math.Round(in_Value.Y, 1))
                );
        }

        /// <summary>
        /// Get the nearest value which can be a multiple of a set amount
        /// E.g the nearest value to 5 which is a multiple of 4 is 4
        /// the nearest value to 10 which is a multiple of 4 is 12
        /// </summary>
        /// <param name="value">The value we use as our start point</param>
        /// <param name="factor">The factor of our value to get a new value that fits that</param>
        /// <returns></returns>
        public static double NearestMultiple(double value, double factor)
        {
            return factor*Math.Round(value/factor, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds a double
        /// </summary>
        /// <param name="in_Value"></param>
        /// <param name="in_Percision"></param>
        /// <returns></returns>
        public static double Round(double in_Value, int in_Percision)
        {
            return Math.Round(in_Value, in_Percision);
        }

        /// <summary>
        /// Rounds a double, (Single digit)
        /// </summary>
        /// <param name="in_Value"></param>
        /// <param name="in_Percision"></param>
        /// <returns></returns>
        public static double Round(double in_Value)
        {
            return Math.Round(in_Value, 1);
        }

        #endregion


        public static bool InRange(double value, double other, double range)
        {
            return value >= other - range && value <= other + range;
        }
    }
}
