/*
 * Double precision versions of the MathHelper angle conversions.
 */
using System;

namespace Peldeza.MathHelpers
{
    public static class MathHelperD
    {
        public static double ToRadians(double in_Degrees)
        {
            return in_Degrees * (Math.PI / 180.0);
        }

        public static double ToDegrees(double in_Radians)
        {
            return in_Radians * (180.0 / Math.PI);
        }
    }
}
