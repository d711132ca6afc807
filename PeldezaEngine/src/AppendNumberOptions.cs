/*
 * Combinable bit flags; setting both PositiveSign and NumberGroup gives 3.
 */
using System;

namespace Peldeza.Engine
{
    [Flags]
    public enum AppendNumberOptions
    {
        None = 0,
        PositiveSign = 1,
        NumberGroup = 2
    }
}
