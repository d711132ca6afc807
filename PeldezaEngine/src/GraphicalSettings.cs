 
/*
 * Two quality enums whose explicit zero value is Off, making it the default.
 */
namespace Peldeza.Engine
{
    public enum HDRQuality
    {
        Off = 0,
        Low,
        High,
    }
 
    public enum HDRAA_Quality
    {
        Off = 0,
        Low,
        Medium,
        High,
    }
}
