/*
 * Gamepad kinds numbered from zero, so the default value is None.
 */
namespace Peldeza.Engine
{
    public enum GamePadType
    {
        None,
        Xbox,
        Moga_Pro,
        Moga_Pocket
    }
}
