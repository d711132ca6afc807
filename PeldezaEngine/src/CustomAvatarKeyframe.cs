/*
 * One key of a custom avatar animation clip: from Time on, bone Bone takes the pose Transform,
 * until a later key for the same bone replaces it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class CustomAvatarKeyframe
    {
        /// <summary>
        /// Index into the avatar skeleton, 0 to AvatarRenderer.BoneCount - 1.
        /// </summary>
        public int Bone;

        /// <summary>
        /// Position in the clip at which this key takes effect.
        /// </summary>
        public TimeSpan Time;

        public Matrix Transform;

        public CustomAvatarKeyframe(int in_Bone, TimeSpan in_Time, Matrix in_Transform)
        {
            Bone = in_Bone;
            Time = in_Time;
            Transform = in_Transform;
        }
    }
}
