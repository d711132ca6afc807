/*
 * Holds per-part physics settings for a body and moves a list of them to and from XML. Load opens
 * the file through the content manager and casts what XMLHelper reads to BodyPhysicsPartList. Save
 * writes this list to a stream that the caller supplies and keeps.
 */
using System.Collections.Generic;
using System.IO;
using Peldeza.Content;
using Peldeza.Physics;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class BodyPhysicsPart
    {
        public AttachTypeAndPos AttachData;
        public bool AttachObjectToJointOrBone;
        public PeldezaBone AttachToBone;
        public int AttachToPhysicsPart;
        public RepresentingBodyPart BodyPart;
        public List<BoxSizeDistance> BoxSizes;
        public bool CollideWithTerrain;
        public CollisionGroupType CollisionGroup;
        public float GravityStrength;
        public bool OffsetFromBodyUsingSpring;

        //Stream Variables
        public int StreamDistance;
        public StreamableType StreamType;
        //Trackable Variables
        public Vector3 TrackableExpandSize;

        public bool TrackableOnTerrain;
        public float Weight;
    }

    public class BodyPhysicsPartList
    {
        public List<BodyPhysicsPart> PhysicsParts;

        public static BodyPhysicsPartList Load(string in_FilePath, PeldezaContentManager in_Content)
        {
            using (Stream fileStream = in_Content.OpenFileStream(in_FilePath))
            {
                // The cast throws InvalidCastException if the helper returns an object of another
                // type.
                return (BodyPhysicsPartList) XMLHelper.LoadFromXML(typeof (BodyPhysicsPartList), fileStream);
            }
        }

        public void Save(Stream stream)
        {
            XMLHelper.SaveToXML(this, stream);
        }
    }
}
