/*
 * Scales for Interpolator: each maps progress from 0 to 1 onto how far along the value is from
 * its start to its end value.
 */
namespace Peldeza.Engine
{
    public static class InterpolatorScales
    {
        /// <summary>
        /// Even speed: the value moves as much each second.
        /// </summary>
        public static float Linear(float progress)
        {
            return progress;
        }
    }
}
