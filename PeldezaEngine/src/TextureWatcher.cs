/*
 * Loads textures by name through the game's content loader; the startup hook has an empty body and
 * the update check always returns false.
 */
namespace Peldeza.Engine
{
    using System.Diagnostics;

    using Microsoft.Xna.Framework.Graphics;

    public static class TextureWatcher
    {
        /// <summary>
        /// The Conditional attribute drops calls to Startup at compile time unless the calling code
        /// is built with WINDOWS defined.
        /// </summary>
        [Conditional("WINDOWS")]
        public static void Startup()
        {
        }

        public static bool Update()
        {
            return false;
        }

        public static Texture2D LoadTexture(string TextureNameAndPath)
        {
            return g_ContentLoader.GameContent.Load<Texture2D>(TextureNameAndPath);
        }
    }
}
