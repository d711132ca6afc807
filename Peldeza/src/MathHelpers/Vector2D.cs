/*
 * Double precision 2D vector, the counterpart of XNA's Vector2 for PeldezaMath's angle helpers.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.MathHelpers
{
    /// <summary>
    /// Fields are mutable, so Normalize changes the variable it is called on; called on a copy, it
    /// leaves the original unchanged.
    /// </summary>
    public struct Vector2D
    {
        public double X;
        public double Y;

        public static readonly Vector2D Zero = new Vector2D(0, 0);

        public Vector2D(double in_X, double in_Y)
        {
            X = in_X;
            Y = in_Y;
        }

        public double Length()
        {
            return Math.Sqrt(X * X + Y * Y);
        }

        /// <summary>
        /// Scales to length 1 in place. A zero vector stays zero instead of turning into NaN from
        /// dividing by 0.
        /// </summary>
        public void Normalize()
        {
            double Len = Length();
            if (Len == 0)
                return;
            X /= Len;
            Y /= Len;
        }

        /// <summary>
        /// Amount 0 gives in_From, 1 gives in_To and 0.5 the midpoint; nothing clamps the amount,
        /// so values outside 0 to 1 extrapolate.
        /// </summary>
        public static Vector2D Lerp(Vector2D in_From, Vector2D in_To, double in_Amount)
        {
            return new Vector2D(in_From.X + (in_To.X - in_From.X) * in_Amount, in_From.Y + (in_To.Y - in_From.Y) * in_Amount);
        }

        /// <summary>
        /// Casting to float drops precision: 16777217.0 becomes 16777216.
        /// </summary>
        public Vector2 ToVector2()
        {
            return new Vector2((float)X, (float)Y);
        }

        public static Vector2D operator -(Vector2D in_A, Vector2D in_B)
        {
            return new Vector2D(in_A.X - in_B.X, in_A.Y - in_B.Y);
        }

        public static Vector2D operator *(Vector2D in_A, double in_Scale)
        {
            return new Vector2D(in_A.X * in_Scale, in_A.Y * in_Scale);
        }
    }
}
