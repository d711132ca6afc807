 
/*
 * Picture formats with JPEG at 0, so it is the default.
 */
namespace Peldeza.Engine
{
    public enum PictureFormat
    {
        JPEG,
        PNG,
    }
}
