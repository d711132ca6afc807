/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.Net.NetworkSessionType (XNA networking; not in
 * MonoGame). Only the enum: there are no network sessions here.
 */
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }
}
