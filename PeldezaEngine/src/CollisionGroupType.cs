/*
 * Nine collision groups with implicit values, running from DetectorGroup at 0 to CreatureCoreGroup
 * at 8.
 */
namespace Peldeza.Engine
{
    public enum CollisionGroupType
    {
        DetectorGroup,
        BoatGroup,
        LocalThrownObjectGroup,
        LocalCharControllerGroup,
        RemoteAvatarGroup,
        RemoteAvatarGroupHead,
        CreatureAttackPartGroup,
        CreaturePartGroup,
        CreatureCoreGroup
    }
}
