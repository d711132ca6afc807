/*
 * Byte-backed states Closed, Opening, Opened, Closing numbered 0 to 3; Closed is default.
 */
namespace Peldeza.Engine
{
    public enum State : byte
    {
        Closed,
        Opening,
        Opened,
        Closing,
    }
}
