/*
 * Fast sine and cosine from a parabola, which can be refined by a blend step, plus a short Taylor
 * series and a bit-trick inverse square root. Each sine or cosine method first folds the angle by
 * one full turn toward -π..π. Cosine then adds a quarter turn and reuses the sine formula.
 */
using System;
using System.Runtime.InteropServices;

namespace Peldeza.Helpers
{
    public static class PeldezaMathApprox
    {
        /// <summary>
        /// Parabola only. For π/2 it gives 1.27323954·1.5708 − 0.405284735·2.4674 ≈ 2 − 1 = 1. The
        /// fold adds or subtracts 2π only once, so the input must lie within -3π..3π to land in
        /// -π..π.
        /// </summary>
        public static float LowSin(float x)
        {
            // y = 1.27323954 * x - 0.405284735 * x * abs(x)
            // Always wrap input angle between -PI and PI
            if (x < -(float)Math.PI)
                x += (float)(Math.PI+Math.PI);
            else if (x > (float)Math.PI)
                x -= (float)(Math.PI + Math.PI);

            // The two branches differ only in sign, which gives x·|x|, so negative angles give
            // negative results.
            if (x < 0)
                return 1.27323954f * x + .405284735f * x * x;
            return 1.27323954f * x - 0.405284735f * x * x;
        }

        public static float HighSin(float x)
        {
            // Always wrap input angle between -PI and PI
            if (x < -(float)Math.PI)
                x += (float)(Math.PI + Math.PI);
            else if (x > (float)Math.PI)
                x -= (float)(Math.PI + Math.PI);

            // Blends the parabola value y as 0.225·(y·|y| − y) + y. For π/6 the parabola gives
            // 0.5556, and the blend gives 0.225·(0.3086 − 0.5556) + 0.5556 ≈ 0.5.
            if (x < 0)
            {
                var y = 1.27323954f * x + .405284735f * x * x;
                // y·-y for a negative y forms y·|y|, so the blend keeps the sign of y.
                if (y < 0)
                    return 0.225f * (y * -y - y) + y;
                return 0.225f * (y * y - y) + y;
            }
            var y2 = 1.27323954f * x - 0.405284735f * x * x;
            if (y2 < 0)
                return 0.225f * (y2 * -y2 - y2) + y2;
            return 0.225f * (y2 * y2 - y2) + y2;
        }

        public static float LowCos(float x)
        {
            // Always wrap input angle between -PI and PI
            if (x < -(float)Math.PI)
                x += (float)(Math.PI + Math.PI);
            else if (x > (float)Math.PI)
                x -= (float)(Math.PI + Math.PI);

            // compute cosine: sin(x + PI/2) = cos(x)
            x += (float)(Math.PI / 2);
            // After the first fold x is at least -π, so adding a quarter turn leaves it at or
            // above -π/2 and only the upper bound needs checking.
            if (x > (float)Math.PI)  // Always wrap input angle between -PI and PI
                x -= (float)(Math.PI + Math.PI);

            if (x < 0)
                return 1.27323954f * x + .405284735f * x * x;
            return 1.27323954f * x - 0.405284735f * x * x;
        }

        public static float HighCos(float x)
        {
            // Always wrap input angle between -PI and PI
            if (x < -(float)Math.PI)
                x += (float)(Math.PI + Math.PI);
            else if (x > (float)Math.PI)
                x -= (float)(Math.PI + Math.PI);

            // compute cosine: sin(x + PI/2) = cos(x)
            x += (float)(Math.PI / 2);
            if (x > (float)Math.PI)  // Always wrap input angle between -PI and PI
                x -= (float)(Math.PI + Math.PI);

            if (x < 0)
            {
                var y = 1.27323954f * x + .405284735f * x * x;
                if (y < 0)
                    return 0.225f * (y * -y - y) + y;
                return 0.225f * (y * y - y) + y;
            }
            var y2 = 1.27323954f * x - 0.405284735f * x * x;
            if (y2 < 0)
                return 0.225f * (y2 * -y2 - y2) + y2;
            return 0.225f * (y2 * y2 - y2) + y2;
        }

        /// <summary>
        /// Same steps as HighCos, with the angle held in y.
        /// </summary>
        public static float HighCoss(float y)
        {
            if (y < -(float)Math.PI)
                y += (float)(Math.PI + Math.PI);
            else if (y > (float)Math.PI)
                y -= (float)(Math.PI + Math.PI);

            // compute cosine: sin(x + PI/2) = cos(x)
            y += (float)(Math.PI / 2);
            if (y > (float)Math.PI)  // Always wrap input angle between -PI and PI
                y -= (float)(Math.PI + Math.PI);

            if (y < 0)
            {
                var y3 = 1.27323954f * y + .405284735f * y * y;
                if (y3 < 0)
                    return 0.225f * (y3 * -y3 - y3) + y3;
                return 0.225f * (y3 * y3 - y3) + y3;
            }
            var y4 = 1.27323954f * y - 0.405284735f * y * y;
            if (y4 < 0)
                return 0.225f * (y4 * -y4 - y4) + y4;
            return 0.225f * (y4 * y4 - y4) + y4;
        }

        /// <summary>
        /// Returns the cosine and writes the sine to sins. It uses the same fold and blend as
        /// HighSin and HighCos, but in double. The fold bounds and coefficients are float values
        /// widened to double, so they carry float rounding.
        /// </summary>
        public static double SinAndCos(double x, out double sins)
        {
            // Always wrap input angle between -PI and PI
            if (x < -(float)Math.PI)
                x += (float)(Math.PI + Math.PI);
            else if (x > (float)Math.PI)
                x -= (float)(Math.PI + Math.PI);

            if (x < 0)
            {
                double Y = 1.27323954f * x + .405284735f * x * x;

                if (Y < 0)
                    sins = 0.225 * (Y * -Y - Y) + Y;
                else
                    sins = 0.225 * (Y * Y - Y) + Y;
            }
            else
            {
                double Y2 = 1.27323954f * x - 0.405284735f * x * x;

                if (Y2 < 0)
                    sins = 0.225 * (Y2 * -Y2 - Y2) + Y2;
                else
                    sins = 0.225 * (Y2 * Y2 - Y2) + Y2;
            }

            // compute cosine: sin(x + PI/2) = cos(x)
            x = x + 1.57079632;
            if (x > (float)Math.PI)  // Always wrap input angle between -PI and PI
                x -= (float)(Math.PI + Math.PI);

            if (x < 0)
            {
                double Y3 = 1.27323954f * x + .405284735f * x * x;

                if (Y3 < 0)
                    return 0.225 * (Y3 * -Y3 - Y3) + Y3;
                return 0.225 * (Y3 * Y3 - Y3) + Y3;
            }
            double Y4 = 1.27323954f * x - 0.405284735f * x * x;

            if (Y4 < 0)
                return 0.225 * (Y4 * -Y4 - Y4) + Y4;
            return 0.225 * (Y4 * Y4 - Y4) + Y4;

        }

        /// <summary>
        /// Series up to x^7 with no folding, so it is close only near zero. At π/2 it gives 1.5708
        /// − 0.6460 + 0.0797 − 0.0047 ≈ 0.9998, and the error grows quickly for larger angles.
        /// </summary>
        public static float TaylorSin(float x)
        {
            return x - x * x * x / 6.0f + x * x * x * x * x / 120.0f - x * x * x * x * x * x * x / 5040.0f;
        }


        /// <summary>
        /// Overlays an int and a float on the same four bytes, so the float's bit pattern can be
        /// read and written as an integer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Convert
        {
            [FieldOffset(0)]
            public int i;
            [FieldOffset(0)]
            public float x;
        }

        public static float InvSqrt(float x)
        {
            // Lots of assumptions here, only will work on x86 architecture -- but oh well.
            Convert convert = new Convert();

            convert.x = x;
            // Taken before x is overwritten with the estimate, because the Newton step y·(1.5 −
            // xhalf·y²) needs the original input. For example, with x = 4 and an estimate of 0.48
            // the step gives 0.48·(1.5 − 0.4608) ≈ 0.499.
            float xhalf = 0.5f * x;

            // CLR re-interprets bits for us automatically
            convert.i = 0x5f3759df - (convert.i >> 1);

            // Back to float
            x = convert.x;

            // Now do our compute f(x) = x^-.5
            x = x * (1.5f - xhalf * x * x);

            return x;
        }
    }
}
