/*
 * Loads shader effects by name from the Shaders content folder into a shared dictionary. Terrain
 * shaders are wrapped in an effect type that forwards world, view and projection matrices to named
 * shader parameters. A failed load still stores null under the name, so anything reading
 * GameEffects must allow for null values. Loading the same name again replaces the earlier entry.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    /// <summary>
    /// Implementing IEffectMatrices lets this effect take matrices through that interface. Each
    /// setter caches the value and pushes it to the shader parameter _World, _View or _Projection,
    /// and the getters return the cached copy without reading the shader.
    /// </summary>
    public class BasicTerrainEffect : Effect, IEffectMatrices
    {
        private Microsoft.Xna.Framework.Matrix _Projection;
        private Microsoft.Xna.Framework.Matrix _View;
        private Microsoft.Xna.Framework.Matrix _world;

        public BasicTerrainEffect(GraphicsDevice graphicsDevice, byte[] effectCode)
            : base(graphicsDevice, effectCode)
        {
        }

        /// <summary>
        /// Wraps an already loaded Effect, which is how LoadBasicTerrainEffect builds it from
        /// content.
        /// </summary>
        public BasicTerrainEffect(Effect cloneSource)
            : base(cloneSource)
        {
        }

        public Microsoft.Xna.Framework.Matrix World
        {
            get { return _world; }
            set
            {
                _world = value;
                Parameters["_World"].SetValue(_world);
            }
        }

        public Microsoft.Xna.Framework.Matrix View
        {
            get { return _View; }
            set
            {
                _View = value;
                Parameters["_View"].SetValue(_View);
            }
        }

        public Microsoft.Xna.Framework.Matrix Projection
        {
            get { return _Projection; }
            set
            {
                _Projection = value;
                Parameters["_Projection"].SetValue(_Projection);
            }
        }
    }

    public static class ShaderWatcher
    {
        public static System.Collections.Generic.Dictionary<string, Effect> GameEffects = new System.Collections.Generic.Dictionary<string, Effect>();

        /// <summary>
        /// The Conditional attribute drops every call to this method when the WINDOWS symbol is not
        /// defined where it is called.
        /// </summary>
        [System.Diagnostics.Conditional("WINDOWS")]
        public static void Startup()
        {

        }
        public static void Update()
        {

        }

        /// <summary>
        /// Returns null for any name.
        /// </summary>
        public static byte[] Update(string DataName)
        {
            return null;
        }

        public static void LoadEffect(string EffectName)
        {
            // Stays null if Load throws, because the catch below swallows the exception.
            Effect Result = null;

            try
            {
                Result = g_ContentLoader.GameContent.Load<Effect>("Shaders\\" + EffectName);
            }
            catch (System.Exception)
            {
            }

            // Removing the old entry first lets Add replace it instead of throwing on a duplicate
            // key.
            if (GameEffects.ContainsKey(EffectName))
                GameEffects.Remove(EffectName);

            GameEffects.Add(EffectName, Result);
        }

        public static void LoadBasicTerrainEffect(string EffectName)
        {
            BasicTerrainEffect Result = null;

            try
            {
                // The loaded Effect is cloned into a BasicTerrainEffect, so the stored entry has
                // the matrix properties.
                Result = new BasicTerrainEffect(g_ContentLoader.GameContent.Load<Effect>("Shaders\\" + EffectName));
            }
            catch (System.Exception)
            {
            }

            if (GameEffects.ContainsKey(EffectName))
                GameEffects.Remove(EffectName);

            GameEffects.Add(EffectName, Result);
        }
    }
}
