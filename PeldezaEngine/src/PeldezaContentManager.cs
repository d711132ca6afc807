/*
 * The engine's content manager: XNA's ContentManager (Load, RootDirectory, Unload, Dispose) plus
 * opening a raw file under the content folder, a Texture2D loader, and textures and render targets
 * made in code. Render targets come from one pool shared by every manager: GetNewRT hands out a
 * free pooled target of the asked size or makes a new one, and ReturnRT gives it back for the next
 * caller (or disposes it) and clears the caller's reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Content
{
    public class PeldezaContentManager : ContentManager
    {
        /// <summary>
        /// Render targets given back through ReturnRT and not yet handed out again.
        /// </summary>
        private static readonly List<RenderTarget2D> FreeRenderTargets = new List<RenderTarget2D>();

        public PeldezaContentManager(IServiceProvider in_ServiceProvider)
            : base(in_ServiceProvider)
        {
        }

        public PeldezaContentManager(IServiceProvider in_ServiceProvider, string in_RootDirectory)
            : base(in_ServiceProvider, in_RootDirectory)
        {
        }

        /// <summary>
        /// Opens the file at in_Path, relative to RootDirectory and with its extension, for
        /// reading. Back slashes in the path work on every platform.
        /// </summary>
        public Stream OpenFileStream(string in_Path)
        {
            return TitleContainer.OpenStream(Path.Combine(RootDirectory, in_Path));
        }

        public Texture2D LoadTexture2D(string in_Path)
        {
            return Load<Texture2D>(in_Path);
        }

        /// <summary>
        /// A new in_Width by in_Height colour texture without mip maps, for the caller to fill
        /// with SetData. It belongs to the caller, not to any content manager.
        /// </summary>
        public static Texture2D GetNewTexture2D(GraphicsDevice in_Device, int in_Width, int in_Height)
        {
            return new Texture2D(in_Device, in_Width, in_Height, false, SurfaceFormat.Color);
        }

        /// <summary>
        /// A colour render target without a depth buffer. Its contents are whatever the last user
        /// left in it, so clear it before use.
        /// </summary>
        public static RenderTarget2D GetNewRT(GraphicsDevice in_Device, int in_Width, int in_Height, bool in_MipMap)
        {
            lock (FreeRenderTargets)
            {
                for (int i = FreeRenderTargets.Count - 1; i >= 0; i--)
                {
                    RenderTarget2D target = FreeRenderTargets[i];
                    if (target.IsDisposed)
                    {
                        FreeRenderTargets.RemoveAt(i);
                    }
                    else if (target.GraphicsDevice == in_Device && target.Width == in_Width && target.Height == in_Height
                             && (target.LevelCount > 1) == in_MipMap)
                    {
                        FreeRenderTargets.RemoveAt(i);
                        return target;
                    }
                }
            }

            return new RenderTarget2D(in_Device, in_Width, in_Height, in_MipMap, SurfaceFormat.Color, DepthFormat.None);
        }

        /// <summary>
        /// Puts the target back in the pool, or disposes it when in_Dispose is true, and sets the
        /// caller's variable to null so it is not drawn to after someone else takes it.
        /// </summary>
        public static void ReturnRT(ref RenderTarget2D in_RenderTarget, bool in_Dispose)
        {
            if (in_Dispose)
            {
                in_RenderTarget.Dispose();
            }
            else
            {
                lock (FreeRenderTargets)
                {
                    FreeRenderTargets.Add(in_RenderTarget);
                }
            }

            in_RenderTarget = null;
        }
    }
}
