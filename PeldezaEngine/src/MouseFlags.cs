/*
 * Bit flags for mouse buttons, each on its own bit, so lb|rb gives 0x03.
 */
using System;

namespace Peldeza.Engine
{
    [Flags]
    public enum MouseFlags
    {
        None    = 0x00,
        lb      = 0x01,
        rb      = 0x02,
        mb      = 0x04,
        xb1     = 0x08,
        xb2     = 0x10
    }
}
