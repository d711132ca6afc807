/*
 * Holder for the game's screen captures (see GenerateScreenShotMode and PictureFormat).
 * PeldezaGame makes one at start up in GameScreenCaptureManager; nothing in the engine asks it
 * for anything yet, so it holds nothing.
 */
namespace Peldeza.Engine
{
    public class ScreenCaptureManager
    {
        public ScreenCaptureManager()
        {
        }
    }
}
