/*
 * Holds a slide deck and its title list, moves between slides with wrap-around, and draws the
 * current slide plus a column of title buttons. Load reads one title per line from a text file
 * beside the content and lays out the buttons. Render then rebuilds that layout for the given
 * screen and draws the slide twice through the shared static effect: a shadow copy first, then the
 * slide itself. The static effect must be assigned, and Load must run so that ButtonSprite and
 * Source are set, before Render is called.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.IO;

namespace Peldeza.PowerPoint
{
    public class XNAPowerPointShow
    {
        /// <summary>
        /// Shared by every show; its techniques "TransparentMasked" and "Transparent" are looked up
        /// whenever a slide is drawn.
        /// </summary>
        public static Effect effect;
        /// <summary>
        /// Created once, by the first Load call, and kept for all shows.
        /// </summary>
        private static Texture2D WhiteTexture;
        /// <summary>
        /// Next and Previous keep this within 0..Slides.Count-1 while there are slides.
        /// </summary>
        public int currentSlide = 0;
        public Texture2D ButtonSprite;
        /// <summary>
        /// Title i is matched to slide i by position: button i is drawn gray when currentSlide
        /// equals i.
        /// </summary>
        readonly private List<string> Titles= new List<string>();

        public List<Texture2D> Slides { get; private set; }
        /// <summary>
        /// Filled by Load and rebuilt on every Render, so after a Render it holds Render's layout.
        /// </summary>
        public List<Rectangle> ButtonRects = new List<Rectangle>();

        public XNAPowerPointShow()
		{
            Slides = new List<Texture2D>();
		}

        public Color TransparencyColor
        {
            get;
            set;
        }

        public float TransparencyAmount
        {
             get;
             set;
        }

        public Texture2D CurrentSlide
        {
            get { return Slides[currentSlide]; }
        }

        public void GotoFirst()
        {
            currentSlide = 0;
        }
        public void AddSlide(Texture2D slide)
        {
            Slides.Add(slide);
        }

        public void Next()
        {
            // Wraps around; with 3 slides, Next goes 0→1→2→0.
            if (currentSlide < Slides.Count-1)
            {
                currentSlide++;
            }
            else
            {
                currentSlide = 0;
            }
        }

        public void Previous()
        {
            if (currentSlide > 0)
            {
                currentSlide--;
            }
            else
            {
                // Wraps backwards; with 3 slides, Previous from 0 goes to 2.
                currentSlide = Slides.Count-1;
            }
        }

        public void Update(GameTime in_GameTime)
        {
           
        }

        /// <summary>
        /// Whole-sprite source rectangle, set in Load from ButtonSprite's size.
        /// </summary>
        private Rectangle Source;

        public void Render(SpriteBatch batch, SpriteFont font, Vector2 Position, Vector2 Scale, float ShadowDist, Rectangle fullScreen)
		{
            Vector2 ScreenSize = new Vector2(fullScreen.Width, fullScreen.Height);
        
            // Sizes are worked against a 1920-wide reference. For 1280x720 with 5 titles:
            // ScreenScale=0.667, ButtonSize=(345.6, 176), BorderLarge=189.
            float ScreenScale = ScreenSize.X / 1920;
            Vector2 ButtonSize = ScreenSize * (new Vector2(0.18f, 0.815f/ Titles.Count))/ScreenScale;
            float BorderLarge = ScreenSize.Y * 0.175f / ScreenScale;

            ButtonRects.Clear();
            for (int i = 0; i < Titles.Count; i++)
            {
                Vector2 leftCorner = new Vector2(25, BorderLarge + ButtonSize.Y * i);
                // Widening by 1.25 and keeping 90% of the height leaves a 10% gap between stacked
                // buttons.
                Rectangle ButtonRect = new Rectangle((int)(leftCorner.X), (int)leftCorner.Y, (int)(ButtonSize.X*1.25f), (int)(ButtonSize.Y*0.9f));
                ButtonRects.Add(ButtonRect);
            }
        
            effect.CurrentTechnique = effect.Techniques["TransparentMasked"];
            // The shadow copy is offset by ShadowDist and drawn first so the slide covers it; both
            // copies shift right by 20% of Position.X and are enlarged by 1/0.75.
            DrawSlideWithEffect(batch, "TransparentMasked", new Vector2(Position.X*0.2f, 0.0f) +Position + new Vector2(ShadowDist,ShadowDist), Scale * (1.0f / 0.75f));
            DrawSlideWithEffect(batch, "Transparent", new Vector2(Position.X * 0.2f, 0.0f)  +Position, Scale * (1.0f / 0.75f));

            batch.Begin();
            for (int i = 0; i < Titles.Count; i++)
            {
                Rectangle ButtonRect = ButtonRects[i];

                // Three layers: a faint shadow, a darker one 3 px up-left, then the button a
                // further 2 px up-left.
                batch.Draw(ButtonSprite, ButtonRect, Source, new Color(10, 10, 10, 100));
                ButtonRect = new Rectangle(ButtonRect.X - 3, ButtonRect.Y - 3, ButtonRect.Width, ButtonRect.Height);
                batch.Draw(ButtonSprite, ButtonRect, Source, new Color(10, 10, 10, 200));
                ButtonRect = new Rectangle(ButtonRect.X - 2, ButtonRect.Y - 2, ButtonRect.Width, ButtonRect.Height);
                batch.Draw(ButtonSprite, ButtonRect, Source, currentSlide == i ? Color.Gray : Color.White);
 
                // The text sits 1/16 of the width in and 1/5 of the height above center; a shadow
                // string is drawn first, then the main string 3 px up-left.
                Vector2 textpos = new Vector2(ButtonRect.Left + ButtonRect.Width / 16, ButtonRect.Center.Y - ButtonRect.Height / 5);
                batch.DrawString(font, Titles[i], textpos, new Color(10, 10, 10, 200), 0, new Vector2(0,0), 0.85f, SpriteEffects.None, 0);
                textpos = new Vector2(ButtonRect.Left + ButtonRect.Width / 16-3, ButtonRect.Center.Y - ButtonRect.Height / 5-3);
                batch.DrawString(font, Titles[i], textpos, currentSlide == i ? Color.Gray : Color.White, 0, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
            }
            


            batch.End();
            



		}

      
        public void RenderMini(SpriteBatch batch, SpriteFont font, Vector2 Position, Vector2 Scale, float ShadowDist, Rectangle fullScreen)
        {

            // RenderMini scales against 1280x720; at 1920 wide, normalW=1.5 and the slide shifts
            // right by 240.
            float normalW = fullScreen.Width / 1280.0f;
            float normalH = fullScreen.Height / 720.0f;


            Position = Position + new Vector2(160*normalW, 0);
            DrawSlideWithEffect(batch, "Transparent", Position, Scale * new Vector2(normalW, normalH) * (1.0f / 0.75f));
        }

        void DrawSlideWithEffect(SpriteBatch batch, String technique, Vector2 Position, Vector2 Scale)
        {
            // A centered origin makes Position the slide's center and scales it about that point.
            Vector2 Origin = new Vector2(CurrentSlide.Width, CurrentSlide.Height) * 0.5f;

            effect.CurrentTechnique = effect.Techniques[technique];
            // Immediate mode lets each pass.Apply take effect on the Draw that follows it.
            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                batch.Draw(CurrentSlide, Position, null, Color.White, 0.0f, Origin, Scale, SpriteEffects.None, 1);
            }

            batch.End();
        }

        public void Load(string in_FileName, ContentManager in_GameContent, GraphicsDevice in_Device,  Texture2D in_ButtonSprite, Vector2 in_ScreenSize)
        {
            // Clearing first makes a second Load replace the titles rather than append to them.
            Titles.Clear();
            if (WhiteTexture == null)
            {
                WhiteTexture = new Texture2D(in_Device, 1, 1);
                Color[] Colors = new Color[1];
                Colors[0] = Color.White;
                WhiteTexture.SetData(Colors);
            }

            // On any failure, including a null stream from GetContentStream, the titles stay as
            // read so far and fewer buttons are laid out.
            try
            {
                using (var stream = GetContentStream(in_FileName + ".pptTitles.txt", in_GameContent))
                {
                    using (var sr = new StreamReader(stream))
                    {
                        while (!sr.EndOfStream)
                        {
                            Titles.Add(sr.ReadLine());
                        }
                    }
                }
            }
            catch (Exception)
            {
               
            }

            ButtonSprite = in_ButtonSprite;

            float ScreenScale = in_ScreenSize.X / 1920;
            Source = new Rectangle(0, 0, ButtonSprite.Width, ButtonSprite.Height);

            // At 1920x1080 this gives ScreenScale=1, 345.6x64.8 buttons, and button i at
            // y=189+64.8·i.
            Vector2 ButtonSize = in_ScreenSize * (new Vector2(0.18f, 0.06f)) / ScreenScale;
            float BorderLarge = in_ScreenSize.Y * 0.175f / ScreenScale;

            ButtonRects.Clear();
            for (int i = 0; i < Titles.Count; i++)
            {
                Vector2 leftCorner = new Vector2(20, BorderLarge + ButtonSize.Y * i);
                Rectangle ButtonRect = new Rectangle((int)(leftCorner.X), (int)leftCorner.Y, (int)(ButtonSize.X), (int)(ButtonSize.Y));
                ButtonRects.Add(ButtonRect);
            }

        }

        protected static Stream GetContentStream(string in_FileNameAndDirectory, ContentManager in_ContentManager)
        {
            Stream FileStream = null;
            
            try
            {
                // Joins the content root and the name with a backslash.
                FileStream = TitleContainer.OpenStream(in_ContentManager.RootDirectory + "\\" + in_FileNameAndDirectory);
            }
            catch (Exception)
            {
                // Returns null on failure.
                return null;
            }

            return FileStream;
        }
    }
}
