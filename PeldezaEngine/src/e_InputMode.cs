/*
 * Input modes numbered 0 to 2: Normal, Record, Playback; Normal is the default.
 */
namespace Peldeza.Engine
{
   public enum e_InputMode
    {
        Normal,
        Record,
        Playback,
    }
}
