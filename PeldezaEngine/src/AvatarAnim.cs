/*
 * Animation identifiers numbered in order, starting with Idle at 0.
 */
namespace Peldeza.Engine
{
    public enum AvatarAnim
    {
        Idle = 0,
        BowIdle,
        BowFire,
        Walk,
        WalkCrouch,
        IdleCrouch,
        IdleBattleRifle,
        IdleSniper,
        IdleShotgun,
        IdleAssultRifle,
        IdlePistol,
        IdleRocket,
        Run,
        Swim, //Scuba flapping legs; Swim forward - keep holding A down
        SwimUnderwater,
        Climb,
        Faint,
        Faint2,
        Faint3,
        Dance,
        AttackBat,
        Fly,

        /// <summary>
        /// MaxTypes is 22, the count of entries above it; BODY follows at 23, outside that count.
        /// </summary>
        MaxTypes,
        BODY
    }
}
