/*
 * What the profile signed in at a player index may do, read from Gamer.SignedInGamers (no
 * profile there = not signed in). IsDeveloper is true for a profile signed in to LIVE whose
 * gamertag is on the engine's developer list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Peldeza.Engine
{
    public static class PlayerIndexExtensions
    {
        /// <summary>
        /// Gamertags of the engine's developers. None are known, so nobody is a developer.
        /// </summary>
        private static readonly string[] DeveloperGamertags = new string[0];

        public static bool IsSignedIn(this PlayerIndex in_Index)
        {
            return Gamer.SignedInGamers[in_Index] != null;
        }

        public static bool IsGuest(this PlayerIndex in_Index)
        {
            SignedInGamer Profile = Gamer.SignedInGamers[in_Index];
            return Profile != null && Profile.IsGuest;
        }

        public static bool IsOnLIVE(this PlayerIndex in_Index)
        {
            SignedInGamer Profile = Gamer.SignedInGamers[in_Index];
            return Profile != null && Profile.IsSignedInToLive;
        }

        public static bool CanPurchaseContent(this PlayerIndex in_Index)
        {
            SignedInGamer Profile = Gamer.SignedInGamers[in_Index];
            return Profile != null && Profile.Privileges.AllowPurchaseContent;
        }

        public static bool CanPlayOnline(this PlayerIndex in_Index)
        {
            SignedInGamer Profile = Gamer.SignedInGamers[in_Index];
            return Profile != null && Profile.IsSignedInToLive && Profile.Privileges.AllowOnlineSessions;
        }

        public static bool IsDeveloper(this PlayerIndex in_Index)
        {
            SignedInGamer Profile = Gamer.SignedInGamers[in_Index];
            if (Profile == null || Profile.IsGuest || !Profile.IsSignedInToLive)
            {
                return false;
            }
            return Array.IndexOf(DeveloperGamertags, Profile.Gamertag) >= 0;
        }
    }
}
