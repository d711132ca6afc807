 
/*
 * Byte-backed plant quality with two levels, Low at 0 and High at 1.
 */
namespace Peldeza.Engine
{
    public enum PlantQuality : byte
    {
        Low,
        High,
    }
}
