/*
 * The slide show: read from content through PPTReader, titles laid out as buttons, slide navigation.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.PowerPoint;
using Xunit;

namespace PeldezaTests
{
    /// <summary>
    /// Each test writes a show file into the built Content folder, runs the game for one frame, and
    /// loads the show through a new ContentManager. It then deletes the files and restores the
    /// white texture.
    /// </summary>
    public class SlideShowTests
    {
        // The project has no importer for slide shows: the test writes the .xnb (and titles) beside the built content.
        const string ShowName = "SlideShowTestShow";
        /// <summary>
        /// Textures already in the built content. The show refers to them by name, so loading
        /// yields the same instances the ContentManager caches.
        /// </summary>
        static readonly string[] SlideNames = { "Screen Content/Button", "Screen Content/ButtonBig", "Screen Content/ButtonVeryBig" };
        static readonly string ContentFolder = Path.Combine(AppContext.BaseDirectory, "Content");
        /// <summary>
        /// Static field read by reflection so that WithShow can put its value back after each test.
        /// </summary>
        static readonly FieldInfo WhiteTextureField = typeof(XNAPowerPointShow).GetField("WhiteTexture", BindingFlags.NonPublic | BindingFlags.Static);

        static void WriteShowXnb(string in_Path)
        {
            // The XNB body: one type reader (name, version 0), no shared resources, then the show
            // itself under reader index 1. The show holds the slide count and names, the RGBA
            // colour (255, 0, 255, 128) and the amount 0.25 that the first test asserts.
            var Body = new MemoryStream();
            var Writer = new BinaryWriter(Body);
            Writer.Write7BitEncodedInt(1);
            Writer.Write("Peldeza.PowerPoint.PPTReader, PeldezaPowerPoint");
            Writer.Write(0);
            Writer.Write7BitEncodedInt(0);
            Writer.Write7BitEncodedInt(1);
            Writer.Write(SlideNames.Length);
            foreach (string Name in SlideNames)
                Writer.Write(Name);
            Writer.Write(new byte[] { 255, 0, 255, 128 });
            Writer.Write(0.25f);
            Writer.Flush();

            using (var Out = new BinaryWriter(File.Create(in_Path)))
            {
                // XNB header: the magic letters, target 'd', format version 5 and flags 0, meaning
                // uncompressed.
                Out.Write(new byte[] { (byte)'X', (byte)'N', (byte)'B', (byte)'d', 5, 0 });
                // The size counts the whole file: 6 header bytes plus this 4-byte int plus the
                // body, so a 100-byte body gives 110.
                Out.Write((int)(10 + Body.Length));
                Out.Write(Body.ToArray());
            }
        }

        /// <summary>
        /// Runs the program's game, reads the written show from content and hands it to in_Test.
        /// </summary>
        static void WithShow(string[] in_Titles, Action<XNAPowerPointShow, ContentManager> in_Test)
        {
            string XnbPath = Path.Combine(ContentFolder, ShowName + ".xnb");
            string TitlesPath = Path.Combine(ContentFolder, ShowName + ".pptTitles.txt");
            // Failures inside the game callback are caught and rethrown after cleanup, so
            // Content.Unload runs and the game finishes its frame. Ran catches the case where the
            // callback never ran.
            object OldWhiteTexture = WhiteTextureField.GetValue(null);
            Exception Failure = null;
            bool Ran = false;
            try
            {
                WriteShowXnb(XnbPath);
                if (in_Titles != null)
                    File.WriteAllLines(TitlesPath, in_Titles);

                GameRunner.Run(1, (Game, Frame) =>
                {
                    var Content = new ContentManager(Game.Services, "Content");
                    try
                    {
                        in_Test(Content.Load<XNAPowerPointShow>(ShowName), Content);
                        Ran = true;
                    }
                    catch (Exception e)
                    {
                        Failure = e;
                    }
                    // Unloads what the test loaded, so the next test's content manager starts
                    // afresh.
                    Content.Unload();
                });
            }
            finally
            {
                // Runs even when a test fails. File.Delete ignores a missing file, which is the
                // case for the titles file when in_Titles is null.
                WhiteTextureField.SetValue(null, OldWhiteTexture);
                File.Delete(XnbPath);
                File.Delete(TitlesPath);
            }
            if (Failure != null)
                throw new Exception("Slide show test failed inside the game", Failure);
            Assert.True(Ran);
        }

        static void LoadShow(XNAPowerPointShow in_Show, ContentManager in_Content)
        {
            // The show gets the device from the content manager's services, the Button texture and
            // a 1280x720 screen size.
            in_Show.Load(ShowName, in_Content, ((IGraphicsDeviceService)in_Content.ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice,
                in_Content.Load<Texture2D>("Screen Content/Button"), new Vector2(1280, 720));
        }

        [Fact]
        public void PPTReaderReadsSlidesAsExternalReferencesAndTransparency()
        {
            WithShow(null, (Show, Content) =>
            {
                Assert.Equal(SlideNames.Length, Show.Slides.Count);
                for (int i = 0; i < SlideNames.Length; i++)
                    Assert.Same(Content.Load<Texture2D>(SlideNames[i]), Show.Slides[i]);
                Assert.Same(Show.Slides[0], Show.CurrentSlide);
                Assert.Equal(new Color(255, 0, 255, 128), Show.TransparencyColor);
                Assert.Equal(0.25f, Show.TransparencyAmount);
            });
        }

        [Fact]
        public void LoadLaysOutOneTitleButtonPerLineOfTheTitlesFile()
        {
            WithShow(new[] { "Intro", "Middle", "End" }, (Show, Content) =>
            {
                LoadShow(Show, Content);
                Assert.Same(Content.Load<Texture2D>("Screen Content/Button"), Show.ButtonSprite);
                // One button per title at x 20 and size 345x64. The tops step from 189 by 64 and
                // then by 65.
                Assert.Equal(new[] { new Rectangle(20, 189, 345, 64), new Rectangle(20, 253, 345, 64), new Rectangle(20, 318, 345, 64) },
                    Show.ButtonRects);

                // A second Load reads the titles afresh rather than adding to them.
                LoadShow(Show, Content);
                // Still three rects after a second Load.
                Assert.Equal(3, Show.ButtonRects.Count);
            });
        }

        [Fact]
        public void LoadWithoutTitlesFileLeavesNoTitleButtons()
        {
            WithShow(null, (Show, Content) =>
            {
                LoadShow(Show, Content);
                Assert.Empty(Show.ButtonRects);
            });
        }

        [Fact]
        public void NextAndPreviousWrapAroundAndGotoFirstReturnsToTheFirstSlide()
        {
            WithShow(null, (Show, Content) =>
            {
                // Previous from the first slide wraps round to the last one (index 2).
                Show.Previous();
                Assert.Same(Show.Slides[2], Show.CurrentSlide);
                Show.Previous();
                Assert.Same(Show.Slides[1], Show.CurrentSlide);
                Show.Next();
                // From slide 1, two Next calls reach slide 2 and then wrap to slide 0.
                Show.Next();
                Assert.Same(Show.Slides[0], Show.CurrentSlide);
                Show.Next();
                Assert.Same(Show.Slides[1], Show.CurrentSlide);
                Show.GotoFirst();
                Assert.Same(Show.Slides[0], Show.CurrentSlide);
            });
        }
    }
}
