/*
 * Byte-backed shader parameter kinds; NONE is 3, so the default is FLOAT.
 */
namespace Peldeza.Engine
{
    public enum ShaderParamType : byte
    {
       FLOAT,
       VECTOR2,
       TEXTURE,
       NONE
    }
}
