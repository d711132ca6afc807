/*
 * Byte-sized input device kinds with explicit values 0, 1 and 2.
 */
namespace Peldeza.Engine
{
    public enum ControllerTypes : byte
    {
        MOUSE = 0,
        GAMEPAD = 1,
        TOUCH = 2
    }
}
