/*
 * Cycle and Realtime take 0 and 1, fixed times follow at 2 to 8, and MAX_STATES is 9.
 */
namespace Peldeza.Engine
{
    public enum DayNightCycleState
    {
        Cycle = 0,
        Realtime = 1,
        Dawn,
        Morning,
        Midday,
        Afternoon,
        Dusk,
        Evening,
        Midnight,

        MAX_STATES
    }
}
