/*
 * Delegate mapping a float progress value to a float scale result.
 */
namespace Peldeza.Engine
{
    public delegate float InterpolatorScaleDelegate(float progress);
}
