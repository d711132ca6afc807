namespace Peldeza.Engine
{
    /// <summary>
    /// So you can argue if you want to use numbers to index.
    /// This does not have Wheel up and wheel down, those are handled differently.
    /// </summary>
    public enum MouseButton : byte
    {
        LEFTMOUSE,
        MIDDLEMOUSE,
        RIGHTMOUSE,
        XBUTON1,
        XBUTTON2,

        MAX_MOUSEBUTTONS,
        WHEELDOWN,
        WHEELUP
    }
}
