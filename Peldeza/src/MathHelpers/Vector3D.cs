/*
 * Double precision 3D vector, for positions that outgrow float (XNA's Vector3). Same conventions
 * as Vector3: right handed, Forward is -Z.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.MathHelpers
{
    /// <summary>
    /// Equality is exact per component, so vectors that differ only by rounding are unequal.
    /// GetHashCode mixes the three double hashes, so equal vectors hash alike.
    /// </summary>
    public struct Vector3D : IEquatable<Vector3D>
    {
        public double X;
        public double Y;
        public double Z;

        public static readonly Vector3D Zero = new Vector3D(0, 0, 0);
        public static readonly Vector3D Forward = new Vector3D(0, 0, -1);

        public Vector3D(double in_X, double in_Y, double in_Z)
        {
            X = in_X;
            Y = in_Y;
            Z = in_Z;
        }

        public double Length()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// Works in place. A zero vector is left as it is rather than divided by 0.
        /// </summary>
        public void Normalize()
        {
            double Len = Length();
            if (Len == 0)
                return;
            X /= Len;
            Y /= Len;
            Z /= Len;
        }

        public static double Dot(Vector3D in_A, Vector3D in_B)
        {
            return in_A.X * in_B.X + in_A.Y * in_B.Y + in_A.Z * in_B.Z;
        }

        /// <summary>
        /// Right handed: (1,0,0) x (0,1,0) = (0,0,1).
        /// </summary>
        public static Vector3D Cross(Vector3D in_A, Vector3D in_B)
        {
            return new Vector3D(in_A.Y * in_B.Z - in_A.Z * in_B.Y,
                                in_A.Z * in_B.X - in_A.X * in_B.Z,
                                in_A.X * in_B.Y - in_A.Y * in_B.X);
        }

        /// <summary>
        /// Rotates the vector by the quaternion, v' = q v q*.
        /// </summary>
        public static Vector3D Transform(Vector3D in_Value, Quaternion in_Rotation)
        {
            // Expanded form v + w t + q x t with t = 2 (q x v), q the vector part and w the
            // scalar; it holds for unit quaternions. For 90 degrees about Y, q = (0, 0.7071, 0)
            // and w = 0.7071. Rotating v = (1,0,0) gives t = (0, 0, -1.4142), w t = (0, 0, -1) and
            // q x t = (-1, 0, 0), so the result is (0, 0, -1).
            Vector3D Q = new Vector3D(in_Rotation.X, in_Rotation.Y, in_Rotation.Z);
            Vector3D T = Cross(Q, in_Value) * 2;
            return in_Value + T * in_Rotation.W + Cross(Q, T);
        }

        public Vector3 ToVector3()
        {
            // Drops to float precision for XNA drawing, so far from the origin nearby points can
            // collapse to the same float.
            return new Vector3((float)X, (float)Y, (float)Z);
        }

        public static Vector3D operator +(Vector3D in_A, Vector3D in_B)
        {
            return new Vector3D(in_A.X + in_B.X, in_A.Y + in_B.Y, in_A.Z + in_B.Z);
        }

        public static Vector3D operator -(Vector3D in_A, Vector3D in_B)
        {
            return new Vector3D(in_A.X - in_B.X, in_A.Y - in_B.Y, in_A.Z - in_B.Z);
        }

        public static Vector3D operator *(Vector3D in_A, double in_Scale)
        {
            return new Vector3D(in_A.X * in_Scale, in_A.Y * in_Scale, in_A.Z * in_Scale);
        }

        public static bool operator ==(Vector3D in_A, Vector3D in_B)
        {
            return in_A.X == in_B.X && in_A.Y == in_B.Y && in_A.Z == in_B.Z;
        }

        public static bool operator !=(Vector3D in_A, Vector3D in_B)
        {
            return !(in_A == in_B);
        }

        public bool Equals(Vector3D other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3D && this == (Vector3D)obj;
        }

        public override int GetHashCode()
        {
            // The multipliers weigh Y and Z differently from X, so swapping components usually
            // changes the hash.
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            return "X: " + X + " Y: " + Y + " Z: " + Z;
        }
    }
}
