/*
 * A fast seedable pseudo random generator (Marsaglia's xorshift128). The same seed always gives
 * the same sequence, which PeldezaMath.ReInit relies on for repeatable worlds.
 */
namespace Peldeza.MathHelpers
{
    public class FastRandom
    {
        private const double IntToUnit = 1.0 / (int.MaxValue + 1.0);

        private uint x, y, z, w;

        public FastRandom(int in_Seed)
            : this(in_Seed, 0)
        {
        }

        public FastRandom(int in_Seed, int in_Seed2)
        {
            x = (uint)in_Seed;
            y = 842502087u ^ (uint)in_Seed2;
            z = 3579807591u;
            w = 273326509u;
            if ((x | y | z | w) == 0)
                w = 1;
        }

        private uint NextUInt()
        {
            uint t = x ^ (x << 11);
            x = y;
            y = z;
            z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        /// <summary>
        /// A value from 0 up to but not including int.MaxValue.
        /// </summary>
        public int Next()
        {
            int Value = (int)(NextUInt() & 0x7FFFFFFF);
            return Value == int.MaxValue ? Next() : Value;
        }

        /// <summary>
        /// A value from 0 up to but not including in_Max; 0 when in_Max is 0.
        /// </summary>
        public int Next(int in_Max)
        {
            return (int)(NextDouble() * in_Max);
        }

        /// <summary>
        /// A value from in_Min up to but not including in_Max.
        /// </summary>
        public int Next(int in_Min, int in_Max)
        {
            return in_Min + (int)(NextDouble() * ((long)in_Max - in_Min));
        }

        /// <summary>
        /// A value from 0.0 up to but not including 1.0.
        /// </summary>
        public double NextDouble()
        {
            return (NextUInt() & 0x7FFFFFFF) * IntToUnit;
        }
    }
}
