 
/*
 * Bone identifiers numbered in order, from hat01 at 0 to spine01 at 18.
 */
namespace Peldeza.Engine
{
    public enum PeldezaBone : int
    {
        hat01,
        head01,
        larm01,
        rarm01,
        larm02,
        rarm02,
        larm03,
        rarm03,
        lleg01,
        rleg01,
        lleg02,
        rleg02,
        llegnub,
        rlegnub,
        lfoot01,
        rfoot01,
        bodycenter01,
        root,
        spine01,
        /// <summary>
        /// MaxBones is 19, one slot per bone above it; none follows at 20.
        /// </summary>
        MaxBones,
        none
    }
}
