/*
 * Integer 3D point, the block coordinate beside Point3FastHashShortY.
 */
namespace Peldeza.MathHelpers
{
    /// <summary>
    /// Plain mutable integer coordinates. Equality and hashing are the ValueType defaults, unlike
    /// Point3FastHashShortY's cached hash.
    /// </summary>
    public struct Point3
    {
        public int x;
        public int y;
        public int z;

        public Point3(int X, int Y, int Z)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public override string ToString()
        {
            return "X: " + x + " Y: " + y + " Z: " + z;
        }
    }
}
