/*
 * Byte-backed presets numbered 0 to 4, MAX_TYPES at 5, Custom at 128.
 */
namespace Peldeza.Engine
{
    public enum GraphicsQualityPresets : byte
    {
        Very_Low,
        Low,
        Medium,
        High,
        Very_High,
        MAX_TYPES,
        Custom = 128
    }
}
