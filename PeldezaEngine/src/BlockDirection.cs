/*
 * Byte flags with one bit per axis direction (1 to 32); all six together make 63, below UNSET_MAX
 * at 128.
 */
using System;

namespace Peldeza.Engine
{
    [Flags]
    public enum BlockDirection : byte
    {
        UNSET_MIN  = 0,
        ZposNorth  = 1,
        ZnegSouth  = 2,
        XposEast   = 4,
        XnegWest   = 8,
        YposUp     = 16,
        YnegDown   = 32,
        UNSET_MAX  = 128
    }
}
