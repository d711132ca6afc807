/*
 * Contract for a disposable avatar that loads from a Gamer or randomly, updates and renders.
 */
using System;
 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
 
namespace Peldeza.Engine
{
    public interface IAvatar : IDisposable
    {
        void LoadGamersAvatar( Gamer gamer );
        void LoadRandomAvatar();
        void Update( GameTime in_GameTime );
        /// <summary>
        /// Render takes an ambient color plus view and projection matrices passed by reference.
        /// </summary>
        void Render( GameTime in_GameTime, Color in_AmbientColor, ref Matrix view, ref Matrix projection );
    }
}
