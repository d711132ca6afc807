 
/*
 * Byte-backed sky quality levels; Off is last at 3, and Low is default.
 */
namespace Peldeza.Engine
{
    public enum SkyQuality : byte
    {
        Low,
        Medium,
        High,
        Off,
    }
}
