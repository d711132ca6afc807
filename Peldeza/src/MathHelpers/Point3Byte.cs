/*
 * A small offset in 3D, packed into three bytes: signed x and z, unsigned y (as
 * Point3FastHashShortY keeps y in a byte).
 */
namespace Peldeza.MathHelpers
{
    public struct Point3Byte
    {
        public sbyte x;
        public byte y;
        public sbyte z;

        public Point3Byte(sbyte X, byte Y, sbyte Z)
        {
            x = X;
            y = Y;
            z = Z;
        }
    }
}
