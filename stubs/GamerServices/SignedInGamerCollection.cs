/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection (not in
 * MonoGame): the profiles signed in on this machine. It holds exactly one local offline profile,
 * at PlayerIndex.One; asking for any other player gives null (not signed in).
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        private const string LocalGamertag = "Player";

        internal SignedInGamerCollection()
            : base(new List<SignedInGamer> { new SignedInGamer(LocalGamertag, PlayerIndex.One) })
        {
        }

        public SignedInGamer this[PlayerIndex in_Index]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].PlayerIndex == in_Index)
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }
    }
}
