/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.SignedInGamer (not in MonoGame): a
 * local offline profile. It is not a guest, is not signed in to LIVE, has no online or purchase
 * privileges and no friends.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamer : Gamer
    {
        private readonly PlayerIndex playerIndex;
        private readonly GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(string in_Gamertag, PlayerIndex in_PlayerIndex)
            : base(in_Gamertag)
        {
            this.playerIndex = in_PlayerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get
            {
                return this.playerIndex;
            }
        }

        public bool IsGuest
        {
            get
            {
                return false;
            }
        }

        public bool IsSignedInToLive
        {
            get
            {
                return false;
            }
        }

        public GamerPrivileges Privileges
        {
            get
            {
                return this.privileges;
            }
        }

        /// <summary>
        /// An offline profile has no friends list: always an empty collection.
        /// </summary>
        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }
    }
}
