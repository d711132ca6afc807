 
/*
 * Byte-backed terrain quality levels and int-backed streaming kinds; AlwaysInSim is the zero
 * default.
 */
namespace Peldeza.Engine
{
    public enum TerrainQuality : byte
    {
        Low,
        High,
    }
 
    public enum StreamableType : int
    {
        AlwaysInSim,
        NeverInSim,
        StreamInWhenFarAway,
        StreamInWhenClose,
    }
}
