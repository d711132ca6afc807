/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.FriendCollection (not in
 * MonoGame): a read-only list of friends (Count, indexer, CopyTo, enumerable as Gamers). Here it
 * is always empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class FriendCollection : ReadOnlyCollection<FriendGamer>
    {
        internal FriendCollection()
            : base(new List<FriendGamer>())
        {
        }
    }
}
