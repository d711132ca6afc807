 
/*
 * Particle quality levels with explicit int backing; zero and default map to Off.
 */
namespace Peldeza.Engine
{
    public enum ParticleQuality : int
    {
        Off,
        Low,
        High,
    }
}
