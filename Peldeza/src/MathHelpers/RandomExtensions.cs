/*
 * Extension methods on Random and FastRandom that draw integers biased toward zero, floats in
 * ranges, angles, colours and XNA vectors. Most float and Vector3 helpers build on NextFloat(min,
 * max), which swaps reversed bounds, so those helpers accept bounds in either order.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.MathHelpers
{
    public static class RandomExtensions
    {
        /// <summary>
        /// Each pass draws below the previous result, so more passes push the result toward zero.
        /// For example, bound 100 with two passes might draw 40 and then a value below 40. Zero
        /// passes return upperBound itself. Once a draw gives 0, every later draw stays 0.
        /// </summary>
        public static int NextWithBias(this Random rand, int upperBound, int BiasIterations)
        {
            int Value = upperBound;
            while (BiasIterations > 0)
            {
                BiasIterations--;
                Value = rand.Next(Value);
            }
            return Value;
        }

        /// <summary>
        /// Same narrowing loop, drawing from FastRandom.
        /// </summary>
        public static int NextWithBias(this FastRandom rand, int upperBound, int BiasIterations)
        {
            int Value = upperBound;
            while (BiasIterations > 0)
            {
                BiasIterations--;
                Value = rand.Next(Value);
            }
            return Value;
        }

        public static float NextFloat(this FastRandom rand)
        {
            return (float)rand.NextDouble();
        }

        public static float NextFloat(this FastRandom rand, float max)
        {
            return (float)rand.NextDouble() * max;
        }

        public static float NextFloat(this FastRandom rand, float min, float max)
        {
            // The swap keeps min + t·(max − min) between the two bounds whichever order they
            // arrive in. For example, (5, 2) becomes 2 + t·3.
            if (min > max)
            {
                float swap = min;
                min = max;
                max = swap;
            }
            return min + (float)rand.NextDouble() * (max - min);
        }

        /// <summary>
        /// Gets a random float between -1 and 1
        /// </summary>
        public static float NextUnitFloat(this FastRandom rand)
        {
            return rand.NextFloat(-1f, 1f);
        }

        public static Color NextColor(this FastRandom rand)
        {
            // Uses XNA's float constructor, which reads each channel as 0..1 and leaves alpha
            // fully opaque.
            return new Color(rand.NextFloat(), rand.NextFloat(), rand.NextFloat());
        }

        public static Color NextRGBAColor(this FastRandom rand)
        {
            // Alpha is drawn too, so the colour can come out partly transparent.
            return new Color(rand.NextFloat(), rand.NextFloat(), rand.NextFloat(), rand.NextFloat());
        }

        public static float RandomAngleRadians(this FastRandom Rand)
        {
            // Scales the draw by a full turn of 2π radians.
            return (float)(Rand.NextDouble() * (float)(Math.PI + Math.PI));
        }

        public static float RandomAngleDegrees(this FastRandom Rand)
        {
            return (float)(Rand.NextDouble() * 360.0);
        }

        public static Vector2 RandomVector(this FastRandom Rand, float in_Max)
        {
            Vector2 ret = Vector2.Zero;
            // Maps a draw t to t·2m − m, spanning -in_Max..in_Max. For example, t = 0.25 with
            // in_Max 4 gives 2 − 4 = −2.
            ret.X = (float) Rand.NextDouble() * (in_Max + in_Max) - in_Max;
            ret.Y = (float) Rand.NextDouble() * (in_Max + in_Max) - in_Max;
            return ret;
        }

        /// <summary>
        /// Takes max before min, the reverse of the Vector3 helpers. There is no swap, but if the
        /// two are reversed the result still lies between them, only mirrored.
        /// </summary>
        public static Vector2 RandomVector(this FastRandom Rand, float in_Max, float in_Min)
        {
            Vector2 ret = Vector2.Zero;
            ret.X = (float) Rand.NextDouble() * (in_Max - in_Min) + in_Min;
            ret.Y = (float) Rand.NextDouble() * (in_Max - in_Min) + in_Min;
            return ret;
        }

        public static Vector3 GetRandomVector3(this FastRandom Rand, float min, float max)
        {
            return new Vector3(Rand.NextFloat(min, max), Rand.NextFloat(min, max), Rand.NextFloat(min, max));
        }

        public static Vector3 GetRandomVector3(this FastRandom Rand, float xMax, float yMax, float zMax)
        {
            // Each axis spans -max..max, centred on the origin.
            return new Vector3(Rand.NextFloat(-xMax, xMax), Rand.NextFloat(-yMax, yMax), Rand.NextFloat(-zMax, zMax));
        }

        public static Vector3 GetRandomVector3(this FastRandom Rand, Vector3 in_Bounds)
        {
            return new Vector3(Rand.NextFloat(-in_Bounds.X, in_Bounds.X), Rand.NextFloat(-in_Bounds.Y, in_Bounds.Y), Rand.NextFloat(-in_Bounds.Z, in_Bounds.Z));
        }

        public static Vector3 GetRandomVector3(this FastRandom Rand, Vector3 in_Min, Vector3 in_Max)
        {
            return new Vector3(Rand.NextFloat(in_Min.X, in_Max.X), Rand.NextFloat(in_Min.Y, in_Max.Y), Rand.NextFloat(in_Min.Z, in_Max.Z));
        }

        /// <summary>
        /// Overwrites the entries the list already has rather than adding new ones, so an empty
        /// list stays empty.
        /// </summary>
        public static void GetRandomVector3(this FastRandom Rand, Vector3 in_Min, Vector3 in_Max, MicroList<Vector3> WaterFloatPoints)
        {
            for (int i = 0; i < WaterFloatPoints.Count; i++ )
                WaterFloatPoints[i] = new Vector3(Rand.NextFloat(in_Min.X, in_Max.X), Rand.NextFloat(in_Min.Y, in_Max.Y), Rand.NextFloat(in_Min.Z, in_Max.Z));
        }


        /// <summary>
        /// Each component is drawn separately from -1..1, so the vector is not normalised and its
        /// length varies.
        /// </summary>
        public static Vector3 GetRandomNormalVector3(this FastRandom Rand)
        {
            return new Vector3(Rand.NextFloat(-1f, 1f), Rand.NextFloat(-1f, 1f), Rand.NextFloat(-1f, 1f));
        }
    }
}
