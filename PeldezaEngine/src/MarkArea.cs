/*
 * Byte-backed area markers grouped in sparse ranges: 0–1, 10–15, and 20–21.
 */
namespace Peldeza.Engine
{
    public enum MarkArea : byte
    {
        Draw,
        Update,

        AvatarAnimation = 10,
        DropBlocks,
        PostProcessing,
        MenuRendering,
        PlayerUpdate,
        RegionRendering,

        PhysicsUpdate = 20,
        PhysicsUpdatePart2,

        /// <summary>
        /// MAX_TYPES is 22, one past the highest value, not the count of names.
        /// </summary>
        MAX_TYPES,
    }
}
