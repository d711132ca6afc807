/*
 * Runs the shared g_ContentLoader.GET inside the game's first draw, through
 * PixelReader.InFirstDraw, where a graphics device exists. Each callback copies what it needs into
 * locals, and the asserts run after it returns. Anything a test changes on the shared loader or
 * its watchers is set back before the callback ends, so later tests see the state startup left:
 * the panorama, the block texture, cached sprites, frame lists, effect entries and the random
 * seed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class ContentLoaderTests
    {
        /// <summary>
        /// Copies every pixel, row by row, into an array of Width * Height colours.
        /// </summary>
        private static Color[] Pixels(Texture2D in_Texture)
        {
            Color[] Data = new Color[in_Texture.Width * in_Texture.Height];
            in_Texture.GetData(Data);
            return Data;
        }

        [Fact]
        public void StartupMakesPlainTexturesLoadsTheContentAndRefreshPicksAnotherPanorama()
        {
            g_ContentLoader Loader = g_ContentLoader.GET;
            Color[] White = null, SkyBlue = null;
            int Before = -1, After = -1;
            Texture2D Panorama = null, WatcherTexture = null;
            // The seed is saved so that ReInit can put PeldezaMath's random state back once the
            // draw callback is done.
            int OldSeed = PeldezaMath.RandomSeed;
            PixelReader.InFirstDraw(Game =>
            {
                White = Pixels(Loader.WhiteTexture);
                SkyBlue = Pixels(Loader.SkyBlueTexture);
                Before = Loader.CurrentPanormaTexture;
                Texture2D OldImage = g_ContentLoader.CurrentPanoramaImage;
                Loader.RefreshPanaramaTexture();
                After = Loader.CurrentPanormaTexture;
                Panorama = g_ContentLoader.CurrentPanoramaImage;
                // The old index and image go back straight after they are read, so the rest of the
                // run keeps the panorama it started with.
                Loader.CurrentPanormaTexture = Before;
                g_ContentLoader.CurrentPanoramaImage = OldImage;
                WatcherTexture = TextureWatcher.LoadTexture(@"Textures\flag");
            });
            PeldezaMath.ReInit(OldSeed);

            // A one-element array matches only if each texture is a single pixel of that colour.
            Assert.Equal(new[] { Color.White }, White);
            Assert.Equal(new[] { Color.SkyBlue }, SkyBlue);
            // LoadImmediateContent, as Startup calls it.
            Assert.Equal(16, Loader.SmoothLineTex.Width);
            Assert.NotNull(Loader.GradientTexture);
            Assert.NotNull(Loader.IncreaseScreenSizeMessage);
            // LoadContent, as the program calls it.
            Assert.Equal(2, Loader.BlockTextures.Count);
            Assert.NotNull(Loader.CloudTex);
            Assert.NotNull(Loader.LoadingIcon);
            Assert.NotEqual(Before, After);
            Assert.InRange(After, 0, 6);
            Assert.NotNull(Panorama);
            // Loading the flag through TextureWatcher gives back the loader's own FlagTexture
            // object, not a second copy.
            Assert.Same(Loader.FlagTexture, WatcherTexture);
        }

        [Fact]
        public void IndividualSpriteSheetTextureCutsTheSourceRectangleOfTheBlockTextureOnce()
        {
            g_ContentLoader Loader = g_ContentLoader.GET;
            Color[] Cut = null;
            Texture2D First = null, Again = null;
            PixelReader.InFirstDraw(Game =>
            {
                // Quarters: red, green / blue, white.
                Texture2D Sheet = new Texture2D(Game.GraphicsDevice, 4, 4);
                Color[] Data = new Color[16];
                for (int i = 0; i < 16; i++)
                    Data[i] = (i / 8 == 0) ? ((i % 4 < 2) ? Color.Red : Color.Lime) : ((i % 4 < 2) ? Color.Blue : Color.White);
                Sheet.SetData(Data);
                Texture2D OldBlock = Loader.BlockTexture;
                Loader.BlockTexture = Sheet;
                First = Loader.GetIndividualSpriteSheetTexture(-1, new Rectangle(2, 0, 2, 2));
                // This call uses the same key -1 with another rectangle, and the test expects the
                // first texture back. So the cut is made once per key and later rectangles are not
                // used.
                Again = Loader.GetIndividualSpriteSheetTexture(-1, new Rectangle(0, 2, 2, 2));
                Cut = Pixels(First);
                Loader.BlockTexture = OldBlock;
                // Drops the test's entry from the loader's cache of cut textures.
                Loader.IndividualSpriteSheetTextures.Remove(-1);
            });

            Assert.Equal(new[] { Color.Lime, Color.Lime, Color.Lime, Color.Lime }, Cut);
            Assert.Same(First, Again);
        }

        [Fact]
        public void AnimatedTexturesFollowTheLastGameTimeAndMissingEffectsAreKeptAsNull()
        {
            g_ContentLoader Loader = g_ContentLoader.GET;
            Texture2D[] Frames = new Texture2D[3];
            Texture2D Block = null, Water = null, WaterPastEnd = null, Lava = Frames[0];
            bool HadEffect = true;
            Effect Missing = null;
            GameRunner.Run(2, (Game, Frame) =>
            {
                // All the work is done in the first of the two frames.
                if (Frame != 0)
                    return;
                for (int i = 0; i < 3; i++)
                    Frames[i] = new Texture2D(Game.GraphicsDevice, 1, 1);
                Loader.NewBlockTextures.AddRange(Frames);
                Loader.WaterTextures.AddRange(Frames);
                // 30 block frames and 32 water frames a second; the game's next Update puts its own time back.
                Loader.Update(new GameTime(TimeSpan.FromSeconds(0.05), TimeSpan.Zero));
                // 0.05 s at 30 frames a second is 1.5 frames, and the assert below expects frame 1
                // of the three.
                Block = Loader.NewBlockTexture;
                Loader.Update(new GameTime(TimeSpan.FromSeconds(2.0 / 32), TimeSpan.Zero));
                // 2/32 s at 32 frames a second is exactly frame 2, the last one loaded.
                Water = Loader.WaterTexture;
                Loader.Update(new GameTime(TimeSpan.FromSeconds(1), TimeSpan.Zero));
                // 1 s is 32 frames, past the three loaded, so the texture comes back null.
                WaterPastEnd = Loader.WaterTexture;
                Lava = Loader.LavaTexture;
                Loader.NewBlockTextures.Clear();
                Loader.WaterTextures.Clear();

                // Loading a missing effect twice must not throw. The name is then expected to stay
                // in GameEffects with a null value, and the entry is removed afterwards.
                ShaderWatcher.LoadEffect("NoSuchEffect");
                ShaderWatcher.LoadEffect("NoSuchEffect");
                HadEffect = ShaderWatcher.GameEffects.TryGetValue("NoSuchEffect", out Missing);
                ShaderWatcher.GameEffects.Remove("NoSuchEffect");
            });

            Assert.Same(Frames[1], Block);
            Assert.Same(Frames[2], Water);
            Assert.Null(WaterPastEnd);
            // No lava frames are loaded.
            Assert.Null(Lava);
            Assert.True(HadEffect);
            Assert.Null(Missing);
        }
    }
}
