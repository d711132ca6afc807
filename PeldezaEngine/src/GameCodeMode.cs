/*
 * Game code modes with explicit values 0 to 3; default value equals UNSET.
 */
namespace Peldeza.Engine
{
    public enum GameCodeMode
    {
        UNSET       = 0x00,
        AMP         = 0x01,
        BLOCKWORLD  = 0x02,
        CRAFTWORLD  = 0x03,
    }
}
