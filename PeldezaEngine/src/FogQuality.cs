 
/*
 * Byte-backed fog quality levels; zero and default both map to Off.
 */
namespace Peldeza.Engine
{
    public enum FogQuality : byte
    {
        Off,
        Low,
        High,
    }
}
