/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.FriendGamer (not in MonoGame): a
 * gamer on a LIVE friends list. The offline profile of this stand-in has no friends, so none is
 * ever made here.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class FriendGamer : Gamer
    {
        internal FriendGamer(string in_Gamertag)
            : base(in_Gamertag)
        {
        }
    }
}
