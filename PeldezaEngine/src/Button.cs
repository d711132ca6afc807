/*
 * Byte codes for controller inputs, numbered 0 to 23 with no gaps.
 */
namespace Peldeza.Engine
{
    public enum Button : byte
    {
        A = 0,
        B = 1,
        X = 2,
        Y = 3,
        LB = 4,
        RB = 5,
        LT = 6,
        RT = 7,
        DUP = 8,
        DLEFT = 9,
        DDOWN = 10,
        DRIGHT = 11,
        START = 12,
        BACK = 13,
        LTCLICK = 14,
        RTCLICK = 15,
        LTUP = 16,
        LTLEFT = 17,
        LTDOWN = 18,
        LTRIGHT = 19,
        RTUP = 20,
        RTLEFT = 21,
        RTDOWN = 22,
        RTRIGHT = 23,
        /// <summary>
        /// MAX_BUTTONS equals the number of inputs, so indexes 0 to MAX_BUTTONS - 1 cover every
        /// entry.
        /// </summary>
        MAX_BUTTONS = 24
    }
}
