// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.AvatarRenderer (Xbox 360 only).
// Xbox 360 avatars are not rebuilt; these are the types the engine's avatar code compiles against.
// Nothing draws avatars here: only the skeleton size remains.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarRenderer
    {
        /// <summary>
        /// The number of bones in an avatar skeleton.
        /// </summary>
        public const int BoneCount = 71;
    }
}
