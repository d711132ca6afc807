/*
 * The MonoGame Game that PeldezaGame derives from. It keeps the running game in Instance and
 * brings back XNA 4's OnExiting(object, EventArgs): MonoGame 3.8.6 calls OnExiting with
 * ExitingEventArgs, which is handed on to the EventArgs form, and that form ends in MonoGame's own
 * exiting handling (raising the Exiting event).
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class InternalPeldezaGame : Game
    {
        public static InternalPeldezaGame Instance;

        public InternalPeldezaGame()
        {
            InternalPeldezaGame.Instance = this;
        }

        /// <summary>
        /// MonoGame's entry point on exit. Sealed so that the EventArgs form below is the one place
        /// a game overrides.
        /// </summary>
        protected sealed override void OnExiting(object sender, ExitingEventArgs args)
        {
            this.OnExiting(sender, (EventArgs)args);
        }

        /// <summary>
        /// XNA 4's form. Overrides call base.OnExiting(sender, args) to reach MonoGame's handling.
        /// </summary>
        protected virtual void OnExiting(object sender, EventArgs args)
        {
            ExitingEventArgs ExitingArgs = args as ExitingEventArgs;
            if (ExitingArgs == null)
            {
                ExitingArgs = new ExitingEventArgs();
            }
            base.OnExiting(sender, ExitingArgs);
        }
    }
}
