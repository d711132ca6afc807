 
/*
 * Byte-backed particle kinds numbered 0 to 5 in the listed order.
 */
namespace Peldeza.Engine
{
    public enum ParticleTypes : byte
    {
        Fire,
        Smoke,
        Snow,
        Sparks,
        Leaves,
        Clouds,
    }
}
