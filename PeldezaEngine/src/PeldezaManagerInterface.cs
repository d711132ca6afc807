/*
 * Abstract base for engine managers: it keeps a log name, requires Dispose, and offers empty
 * Startup, LoadContent, Update and Render hooks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace Peldeza.Engine
{
    public abstract class PeldezaManagerInterface : IDisposable
    {
        /// <summary>
        /// Name supplied by each subclass through the constructor.
        /// </summary>
        protected string LogName;
        public PeldezaManagerInterface(string in_LogName)
        {
            this.LogName = in_LogName;
        }
        public abstract void Dispose();
        public virtual void Startup()
        {
        }
        public virtual void LoadContent(ContentManager in_Loader, GraphicsDevice in_Device)
        {
        }
        public virtual void Update(GameTime in_GameTime)
        {
        }
        public virtual void Render(GameTime in_GameTime)
        {
        }
    }
}
