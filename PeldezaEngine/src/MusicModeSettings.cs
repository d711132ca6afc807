/*
 * Byte-backed music modes; zero and default both map to Always.
 */
namespace Peldeza.Engine
{
    public enum MusicModeSettings : byte
    {
        Always,
        Sometimes,
        Off
    }
}
