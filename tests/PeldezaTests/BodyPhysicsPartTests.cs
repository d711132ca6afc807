/*
 * Builds a BodyPhysicsPartList of three parts, each made through a different
 * AttachTypeAndPos.CreateNew overload, and saves it as XML. It then loads the list back through
 * PeldezaContentManager by file name alone and checks that each field survived. The file is
 * deleted in finally, so a failed assert leaves nothing behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Peldeza.Content;
using Peldeza.Engine;
using Peldeza.Physics;
using Xunit;

namespace PeldezaTests
{
    public class BodyPhysicsPartTests
    {
        [Fact]
        public void SavedPartListLoadsBackThroughTheContentManagerWithItsAttachments()
        {
            var Parts = new BodyPhysicsPartList
            {
                PhysicsParts = new List<BodyPhysicsPart>
                {
                    new BodyPhysicsPart { BodyPart = RepresentingBodyPart.Head, Weight = 2.5f, AttachData = AttachTypeAndPos.CreateNew(PeldezaBone.head01, 3, true, Vector3.Up) },
                    new BodyPhysicsPart { BodyPart = RepresentingBodyPart.LeftArm, AttachData = AttachTypeAndPos.CreateNew(Vector3.Right, 0, 1, false) },
                    new BodyPhysicsPart { AttachData = AttachTypeAndPos.CreateNew(false).SetOffset(Vector3.Backward) },
                }
            };
            // Written into the Content folder under the test output because the content manager's
            // root is "Content" and Load is given only the file name.
            string Saved = Path.Combine(AppContext.BaseDirectory, "Content", "BodyPartsTest.xml");
            try
            {
                using (Stream Out = File.Create(Saved))
                    Parts.Save(Out);
                BodyPhysicsPartList Loaded = BodyPhysicsPartList.Load("BodyPartsTest.xml", new PeldezaContentManager(new GameServiceContainer(), "Content"));

                Assert.Equal(3, Loaded.PhysicsParts.Count);
                Assert.Equal(RepresentingBodyPart.Head, Loaded.PhysicsParts[0].BodyPart);
                Assert.Equal(2.5f, Loaded.PhysicsParts[0].Weight);
                AttachTypeAndPos Bone = Loaded.PhysicsParts[0].AttachData, Part = Loaded.PhysicsParts[1].AttachData, Bare = Loaded.PhysicsParts[2].AttachData;
                Assert.True(Bone.AttachToBoneInsteadOfOtherPhysics && Bone.UseJointToAttach && Bone.Enabled);
                // CreateNew(head01, 3, true, Up) is expected to come back with from-index 3,
                // to-index -1 and offset Up.
                Assert.Equal((PeldezaBone.head01, 3, -1, Vector3.Up), (Bone.BoneToAttachToInBoneMode, Bone.IndexToAttachFrom, Bone.IndexToAttachTo, Bone.OffsetPositionFromParent));
                Assert.False(Part.AttachToBoneInsteadOfOtherPhysics || Part.UseJointToAttach);
                // The asserts read this part's 0 and 1 back as to-index 0 and from-index 1, with
                // MaxBones as the bone it leaves unused.
                Assert.Equal((PeldezaBone.MaxBones, 1, 0, Vector3.Right), (Part.BoneToAttachToInBoneMode, Part.IndexToAttachFrom, Part.IndexToAttachTo, Part.OffsetPositionFromParent));
                Assert.False(Bare.Enabled || Bare.AttachToBoneInsteadOfOtherPhysics);
                // The offset set through SetOffset on the disabled part survives the round trip.
                Assert.Equal(Vector3.Backward, Bare.OffsetPositionFromParent);
            }
            finally
            {
                File.Delete(Saved);
            }
        }
    }
}
