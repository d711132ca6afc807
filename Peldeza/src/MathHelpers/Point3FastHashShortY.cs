/*
 * Integer block coordinate with y held in a byte, carrying a precomputed hash so it can serve as a
 * fast lookup key. Each constructor assigns x, y and z, then stores CalcHash's result in HashCode.
 * GetHashCode returns that field unchanged, and ==, != and the typed Equals compare it first, so
 * points with different hashes are turned away before the fields are read. Adding a Point3Byte
 * offset builds a new point, which computes a fresh hash.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.MathHelpers
{
    public struct Point3FastHashShortY : IEquatable<Point3FastHashShortY>
    {
        /// <summary>
        /// Must match CalcHash for the current x, y and z, because equality and hashing both read
        /// it; anything that writes it directly has to keep that true.
        /// </summary>
        public int HashCode;//Cant make it readonly because I need to set it later on.

        public readonly int x;
        public readonly byte y;
        public readonly int z;

        public Point3FastHashShortY(int X, byte Y, int Z)
        {
            x = X;
            y = Y;
            z = Z;

            // A struct constructor must assign every field before it can call an instance method
            // like CalcHash, so this placeholder fills HashCode and is replaced at once.
            HashCode = -999999;

            HashCode = CalcHash();
        }
        public Point3FastHashShortY(Point3FastHashShortY L, Point3FastHashShortY R)
        {
            x = L.x + R.x;
            // The sum is an int cast back to byte, so y wraps: 200 + 100 gives 44.
            y = (byte)(L.y + R.y);
            z = L.z + R.z;

            HashCode = -999999;

            HashCode = CalcHash();
        }
        public Point3FastHashShortY(byte X)
        {
            x = X;
            y = X;
            z = X;

            HashCode = -999999;
            HashCode = CalcHash();
        }
        public Point3FastHashShortY(Vector3 in_Vector3)
        {
            x = (int)in_Vector3.X;
            y = (byte)in_Vector3.Y;
            z = (int)in_Vector3.Z;
            HashCode = -999999;
            HashCode = CalcHash();
        }
        public Point3FastHashShortY(Vector3D in_Vector3)
        {
            x = (int)in_Vector3.X;
            y = (byte)in_Vector3.Y;
            z = (int)in_Vector3.Z;
            HashCode = -999999;
            HashCode = CalcHash();
        }
        public Point3FastHashShortY(Point3 in_Vector3)
        {
            x = in_Vector3.x;
            y = (byte)in_Vector3.y;
            z = in_Vector3.z;
            HashCode = -999999;
            HashCode = CalcHash();
        }

        public override bool Equals(object obj)
        {
            if (obj is Point3)
            {
                Point3 other = (Point3)obj;
                if (x == other.x && y == other.y && z == other.z)
                {
                    return true;
                }
                return false;
            }
            // A boxed Point3 is compared by its coordinates; anything else goes to
            // ValueType.Equals.
            return base.Equals(obj);
        }

        public bool Equals(Point3FastHashShortY other)
        {
            return HashCode == other.HashCode && x == other.x && y == other.y && z == other.z;
        }

        public static Point3 Zero = new Point3(0, 0, 0);
        public static Point3 One = new Point3(1, 1, 1);
        public static Point3 Two = new Point3(2, 2, 2);
        public static Point3 Four = new Point3(4, 4, 4);
        public static Point3 Six = new Point3(6, 6, 6);
        public static Point3 Eight = new Point3(8, 8, 8);

        /// <summary>
        /// x * 2048 plus the Cantor pairing of y and z: (1, 2, 3) gives 2048 + 5 * 6 / 2 + 3 =
        /// 2066. Distinct points can share a hash, which is why equality also checks the fields.
        /// </summary>
        public int CalcHash()
        {
            int hash = x * 2048;

            hash += ((y + z) * (y + z + 1) / 2) + z;

            HashCode = hash;
            return HashCode;
        }
        public override int GetHashCode()
        {
            return HashCode;
        }

        public override string ToString()
        {
            string stringRep = "X: ";
            stringRep += x;
            stringRep += " Y: ";
            stringRep += y;
            stringRep += " Z: ";
            stringRep += z;

            return stringRep;
        }

        /// <summary>
        /// Largest coordinate by signed value, not magnitude: (-5, 2, 1) gives 2. Ties favour x,
        /// then y.
        /// </summary>
        public int GetLargestLength()
        {
            if (x >= y && x >= z)
            {
                return x;
            }
            if (y >= x && y >= z)
            {
                return y;
            }
            return z;
        }

        /// <summary>
        /// x and z can move either way because Point3Byte's x and z are signed; y wraps, so 250 +
        /// 10 gives 4.
        /// </summary>
        public static Point3FastHashShortY operator +(Point3FastHashShortY a, Point3Byte b)
        {
            return new Point3FastHashShortY(a.x + b.x, (byte)(a.y + b.y), a.z + b.z);
        }
        public static Point3FastHashShortY operator +(Point3Byte a, Point3FastHashShortY b)
        {
            return new Point3FastHashShortY(a.x + b.x, (byte)(a.y + b.y), a.z + b.z);
        }

        public static bool operator ==(Point3FastHashShortY a, Point3FastHashShortY b)
        {
            if (a.HashCode != b.HashCode)
            {
                return false;
            }
            if (a.x != b.x)
            {
                return false;
            }
            if (a.y != b.y)
            {
                return false;
            }
            if (a.z != b.z)
            {
                return false;
            }
            return true;
        }

        public static bool operator !=(Point3FastHashShortY a, Point3FastHashShortY b)
        {
            if (a.HashCode == b.HashCode && a.x == b.x && a.y == b.y && a.z == b.z)
            {
                return false;
            }
            return true;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }
        public Vector3D ToVector3D()
        {
            return new Vector3D(x, y, z);
        }
        public Point3Byte ToPoint3Byte()
        {
            // Outside -128 to 127, x and z keep only their low 8 bits, so 200 becomes -56.
            return new Point3Byte((sbyte)x, (byte)y, (sbyte)z);
        }

        /// <summary>
        /// Uses int arithmetic, so very large distances wrap past int.MaxValue.
        /// </summary>
        public int GetDistanceSquared(Point3 point)
        {
            int deltaX = x - point.x;
            int deltaY = y - point.y;
            int deltaZ = z - point.z;

            return deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ;
        }
    }
}
