/*
 * Describes how one physics part attaches either to a skeleton bone or to another physics part by
 * index, with an offset and an optional joint. Three factory overloads build a bone-mode entry, a
 * part-to-part entry, or a bare entry that only sets Enabled. SetOffset changes the same instance
 * and returns it, so it can be chained after any factory call.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class AttachTypeAndPos
    {
        public bool AttachToBoneInsteadOfOtherPhysics;
        public PeldezaBone BoneToAttachToInBoneMode;
        public bool Enabled;
        public int IndexToAttachFrom;
        public int IndexToAttachTo;
        public Vector3 OffsetPositionFromParent;
        /// <summary>
        /// None of the factories assign PhysicsPart, so it stays null until set directly.
        /// </summary>
        public BodyPhysicsPart PhysicsPart;
        public bool UseJointToAttach;

        /// <summary>
        /// Bone mode sets IndexToAttachTo to -1 because there is no target part. The offset is
        /// first zeroed and then overwritten, so the in_OffsetPositionFromParent argument always
        /// wins.
        /// </summary>
        public static AttachTypeAndPos CreateNew(PeldezaBone in_BoneToAttachToInBoneMode, int in_IndexToAttachFrom, bool in_UseJointToAttach, Vector3 in_OffsetPositionFromParent)
        {
            AttachTypeAndPos result = new AttachTypeAndPos();
            result.BoneToAttachToInBoneMode = in_BoneToAttachToInBoneMode;
            result.UseJointToAttach = in_UseJointToAttach;
            result.OffsetPositionFromParent = Vector3.Zero;
            result.IndexToAttachTo = -1;
            result.IndexToAttachFrom = in_IndexToAttachFrom;
            result.AttachToBoneInsteadOfOtherPhysics = true;
            result.Enabled = true;
            result.OffsetPositionFromParent = in_OffsetPositionFromParent;
            return result;
        }

        /// <summary>
        /// Part-to-part mode sets AttachToBoneInsteadOfOtherPhysics to false and puts
        /// PeldezaBone.MaxBones in the bone field instead of a bone chosen by the caller.
        /// </summary>
        public static AttachTypeAndPos CreateNew(Vector3 in_OffsetPositionFromParent, int in_IndexToAttachTo, int in_IndexToAttachFrom, bool in_UseJointToAttach)
        {
            return new AttachTypeAndPos
            {
                    BoneToAttachToInBoneMode = PeldezaBone.MaxBones,
                    UseJointToAttach = in_UseJointToAttach,
                    OffsetPositionFromParent = in_OffsetPositionFromParent,
                    IndexToAttachTo = in_IndexToAttachTo,
                    IndexToAttachFrom = in_IndexToAttachFrom,
                    AttachToBoneInsteadOfOtherPhysics = false,
                    Enabled = true
            };
        }

        /// <summary>
        /// Every other field keeps its default: both indices are 0 rather than -1, both flags are
        /// false, the offset is zero and the bone field holds its default value.
        /// </summary>
        public static AttachTypeAndPos CreateNew(bool in_Enabled)
        {
            return new AttachTypeAndPos
            {
                Enabled = in_Enabled
            };
        }

        /// <summary>
        /// Writes into this instance rather than a copy, for example CreateNew(true).SetOffset(v).
        /// </summary>
        public AttachTypeAndPos SetOffset(Vector3 in_OffsetPositionFromParent)
        {
            OffsetPositionFromParent = in_OffsetPositionFromParent;
            return this;
        }
    }
}
