/*
 * Performance view modes numbered 0 to 3; Other is the default value.
 */
namespace Peldeza.Engine
{
    public enum PerfViewMode
    {
        Other,
        UpdateAndDraw,
        Physics,
        All
    }
}
