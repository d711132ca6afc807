// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.IAvatarAnimation (Xbox 360 only).
// Xbox 360 avatars are not rebuilt; these are the types the engine's avatar code compiles against.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// An animation that poses an avatar skeleton: one transform per bone, a playback position
    /// within a clip of a given length, and a facial expression.
    /// </summary>
    public interface IAvatarAnimation
    {
        ReadOnlyCollection<Matrix> BoneTransforms { get; }
        TimeSpan CurrentPosition { get; set; }
        AvatarExpression Expression { get; }
        TimeSpan Length { get; }
        void Update(TimeSpan elapsedAnimationTime, bool loop);
    }
}
