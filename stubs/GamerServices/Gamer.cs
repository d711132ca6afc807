/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.Gamer (Xbox LIVE profiles; not in
 * MonoGame). SignedInGamers holds the one local offline profile of this stand-in.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        private readonly string gamertag;

        protected Gamer(string in_Gamertag)
        {
            this.gamertag = in_Gamertag;
        }

        public static SignedInGamerCollection SignedInGamers
        {
            get
            {
                return signedInGamers;
            }
        }

        public string Gamertag
        {
            get
            {
                return this.gamertag;
            }
        }

        /// <summary>
        /// Profiles here are never disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return false;
            }
        }
    }
}
