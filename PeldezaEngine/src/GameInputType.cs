 
 
 
/*
 * Game input kinds numbered in order from MenuUp at 0 through Modifier at 15.
 */
namespace Peldeza.Engine
{
    public enum GameInputType : byte
    {
        MenuUp,
        MenuDown,
        MenuLeft,
        MenuRight,
 
        Accept,
        Cancel,
        Pause,
        Screenshot,
 
        Primary,
        Secondary,
        Melee,
        Reload,
        Fire,
        AimDownSight,
 
        PickupItem,
        Modifier,
 
 
 
        /// <summary>
        /// MAX_INPUTS is 16, the count of inputs above it; Back follows at 17.
        /// </summary>
        MAX_INPUTS,
 
        Back,
    }
 
 
 
 
}
