/*
 * Tilt is 0 and VirtualThumbs is 1; MAX_TYPES (2) equals their count.
 */
namespace Peldeza.Engine
{
    public enum ControlType
    {
        Tilt = 0,
        VirtualThumbs,
        MAX_TYPES
    }
}
