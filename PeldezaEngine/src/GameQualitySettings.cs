 
/*
 * Byte-backed quality settings numbered from VeryLow at 0 to CameraScreenshot at 6.
 */
namespace Peldeza.Engine
{
    public enum GameQualitySettings : byte
    {
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh,
        ScreenShot,
        CameraScreenshot,
    }
}
