/*
 * Which part of a body a physics part stands for; BodyPhysicsPart keeps one in its XML data.
 */
namespace Peldeza.Physics
{
    public enum RepresentingBodyPart
    {
        None,
        Head,
        Body,
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg,
    }
}
