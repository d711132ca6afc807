// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.AvatarExpression (Xbox 360 only).
// Xbox 360 avatars are not rebuilt; these are the types the engine's avatar code compiles against.
// The engine only passes expressions along, so the face values XNA held here are left out.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The facial expression an avatar animation shows.
    /// </summary>
    public struct AvatarExpression
    {
    }
}
