/*
 * Byte-backed refraction setting with two values, Off at 0 and On at 1.
 */
namespace Peldeza.Engine
{
    public enum WaterRefractionQuality : byte
    {
        Off,
        On,
    }
}
