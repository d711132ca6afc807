/*
 * Bit flags for placing content: horizontal bits 1, 2 and 4 and vertical bits 8, 16 and 32, with
 * named pairs built by OR.
 */
using System;

namespace Peldeza.Engine
{
    [Flags]
    public enum Alignment : byte
    {
        None = 0,
        Left = 1,
        Right = 2,
        HorizontalCenter = 4,
        Top = 8,
        Bottom = 16,
        VerticalCenter = 32,
        /// <summary>
        /// Each pair ORs one vertical and one horizontal bit, e.g. TopLeft is 8 | 1 = 9.
        /// </summary>
        TopLeft = Top | Left,
        TopRight = Top | Right,
        TopCenter = Top | HorizontalCenter,
        BottomLeft = Bottom | Left,
        BottomRight = Bottom | Right,
        BottomCenter = Bottom | HorizontalCenter,
        CenterLeft = VerticalCenter | Left,
        CenterRight = VerticalCenter | Right,
        Center = VerticalCenter | HorizontalCenter
    }
}
