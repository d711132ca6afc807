 
/*
 * Twenty-two byte-backed scale entries with explicit values running without gaps from 0 through
 * 21.
 */
namespace Peldeza.Engine
{
    public enum GameScales : byte
    {
        Size0_25 = 0,
        Size0_30 = 1,
        Size0_40 = 2,
        Size0_50 = 3,
        Size0_60 = 4,
        Size0_70 = 5,
        Size0_75 = 6,
        Size0_80 = 7,
        Size0_90 = 8,
        /// <summary>
        /// Size1_00 sits at 9, with nine entries below it and twelve above.
        /// </summary>
        Size1_00 = 9,
        Size1_10 = 10,
        Size1_20 = 11,
        Size1_25 = 12,
        Size1_30 = 13,
        Size1_40 = 14,
        Size1_50 = 15,
        Size1_60 = 16,
        Size1_70 = 17,
        Size1_75 = 18,
        Size1_80 = 19,
        Size1_90 = 20,
        Size2_00 = 21,
    }
}
