 
/*
 * Screenshot modes numbered from zero, so the default value is None.
 */
namespace Peldeza.Engine
{
    public enum GenerateScreenShotMode
    {
        None,
        SaveToSaveDir,
        SaveToExeDir,
        SaveToPaintings,
        SaveAndOverrideLevelScreenshot,
    }
}
