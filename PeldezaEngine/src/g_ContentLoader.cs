/*
 * Loads and holds the game's shared textures, fonts and a model through one shared instance, GET.
 * Startup must run first: it saves the service provider, creates the four content managers that
 * every later load goes through, builds two 1x1 colour textures and tries LoadImmediateContent.
 * LoadContent then fills the remaining fields, reporting progress between groups. Update stores
 * the frame's GameTime, which the animated texture properties read to pick a frame.
 * GetIndividualSpriteSheetTexture cuts regions of the current block texture into cached standalone
 * textures.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Content;
using Peldeza.MathHelpers;

namespace Peldeza.Engine
{
    /// <summary>
    /// This class holds all our content that is transferable. 
    /// Levels, models and basically anything that is more data driven.
    /// </summary>
    public class g_ContentLoader
    {
        /// <summary>
        /// All four managers are static and rooted at Content; they stay null until Startup, and
        /// DisposeOfPromoContent swaps PromoContent for a new instance.
        /// </summary>
        public static PeldezaContentManager PermanentContent;
        public static PeldezaContentManager AvatarContent;
        public static PeldezaContentManager GameContent;
        public static PeldezaContentManager PromoContent;

        /// <summary>
        /// LoadDefaultTexturePack puts the base pack at index 0 and its MapEditor variant at index
        /// 1; BlockTexture reads the slot chosen by CurrentBlockTexture.
        /// </summary>
        public readonly List<Texture2D> BlockTextures = new List<Texture2D>();
        public readonly List<Texture2D> GlowTextures = new List<Texture2D>();
        public readonly List<Texture2D> BlockTexturesMin = new List<Texture2D>();
        public readonly List<Texture2D> WaterTextures = new List<Texture2D>();
        public readonly List<Texture2D> NewBlockTextures = new List<Texture2D>();
        private readonly List<Texture2D> LavaTextures = new List<Texture2D>();
        /// <summary>
        /// Suffixes are appended with no separator, so the MapEditor variant of this default path
        /// is Textures\TexturePacks\1MapEditor.
        /// </summary>
        public string BlockTexturePath = @"Textures\TexturePacks\1";
        public Texture2D BigTextButton;
        public Texture2D VeryBigTextButton;
        public SpriteFont BookFont;
        public Texture2D BuyMeBackgroundStone;
        public Texture2D BuyMeBackgroundWood;
        public Texture2D CloudTex;
        public Texture2D _RefractTexture;
        public Texture2D _BumpTexture;
        public SpriteFont DebugFont;
        public SpriteFont DefaultFont;
        public Texture2D DefaultSliderButton;
        public Texture2D DefaultTextButton;
        public Texture2D HeaderImage;
        public Texture2D IntroScreen;
        /// <summary>
        /// Static and set only by RefreshPanaramaTexture, so it holds the last panorama loaded.
        /// </summary>
        public static Texture2D CurrentPanoramaImage;
        public Texture2D ThumbSprite;
        public Texture2D LockIcon;
        public Texture2D TrashCanButton;
        public Texture2D WhiteTexture;
        public Texture2D SkyBlueTexture;
        public Texture2D SmoothLineTex;
        public Texture2D Minus;
        public Texture2D Pluss;
        public Texture2D _LobbyScreen1;
        public Texture2D _LobbyScreen2;
        public Texture2D GrenadeIcon;
        public Texture2D GrenadeBacking;
        /// <summary>
        /// Must stay below BlockTextures.Count, or BlockTexture and GetIndividualSpriteSheetTexture
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public int CurrentBlockTexture;
        public Texture2D FlagTexture;
        public Texture2D GradientTexture;
        public Texture2D GameLogoTexture_180;
        public Texture2D IncreaseScreenSizeMessage;
        public Texture2D LoadingIcon;
        public Texture2D ErrorDuringBuild;
        public Texture2D BButton;
        public Texture2D XPORB;
        public Texture2D SpotShadow;

        public Model HugePlaneModel;
        private IServiceProvider Services;
        /// <summary>
        /// Index into PanoramoTextures; it starts at 0, so the first refresh rerolls away from the
        /// first background.
        /// </summary>
        public int CurrentPanormaTexture;
        /// <summary>
        /// Null until RefreshPanaramaTexture first runs and fills it with seven asset paths.
        /// </summary>
        public List<string> PanoramoTextures;


        public static void RenderSafeAreaHelper()
        {
        }

        /// <summary>
        /// Both accessors use the slot at CurrentBlockTexture; the setter replaces that entry
        /// rather than adding one.
        /// </summary>
        public Texture2D BlockTexture
        {
            get
            {
                return BlockTextures[CurrentBlockTexture];
            }
            set
            {
                BlockTextures[CurrentBlockTexture] = value;
            }
        }

        /// <summary>
        /// Always the first glow texture; throws when GlowTextures is empty.
        /// </summary>
        public Texture2D GlowTexture
        {
            get
            {
                return GlowTextures[0];
            }
        }

        /// <summary>
        /// The frame is seconds × 30 modulo the list count; at 2.5 s with 10 textures, 75 % 10
        /// gives frame 5. Returns null until Update has supplied a GameTime.
        /// </summary>
        public Texture2D NewBlockTexture
        {
            get
            {
                if (LastGameTime != null)
                {
                    int Index = (int)((LastGameTime.TotalGameTime.TotalSeconds*30.0) % NewBlockTextures.Count);
                    if (NewBlockTextures != null && NewBlockTextures.Count > Index)
                        return NewBlockTextures[Index];
                }

                return null;
            }
        }

        public Texture2D WaterTexture
        {
            get
            {
                if (LastGameTime != null)
                {
                    // Cycles through 128 frame indexes at 32 per second (4 s per loop), regardless
                    // of the list size; at 1.5 s the index is 48, and indexes at or past Count
                    // yield null.
                    int Index = (int)((LastGameTime.TotalGameTime.TotalSeconds * 32.0) % (128));
                    if (WaterTextures != null && WaterTextures.Count > Index)
                        return WaterTextures[Index];
                }
                return null;
            }
        }

        public Texture2D LavaTexture
        {
            get
            {
                if (LastGameTime != null)
                {
                    // Runs 8 frames per second over 16 indexes, a 2 s loop; at 3.25 s, 26 % 16
                    // gives index 10.
                    int Index = (int)((LastGameTime.TotalGameTime.TotalSeconds * 8.0) % (16));
                    if (LavaTextures.Count > Index)
                        return LavaTextures[Index];
                }
                return null;
            }
        }

        //Singleton props.
        private g_ContentLoader()
        {
        }

        /// <summary>
        /// The single shared instance, created when the type is first initialised; the private
        /// constructor keeps others from being made.
        /// </summary>
        public readonly static g_ContentLoader GET = new g_ContentLoader();

        /// <summary>
        /// Uses the Services saved by Startup, so Startup must have run; references to the old
        /// PromoContent held elsewhere then point to a disposed manager.
        /// </summary>
        public void DisposeOfPromoContent()
        {
            PromoContent.Dispose();

            PromoContent = new PeldezaContentManager(Services);
            PromoContent.RootDirectory = "Content";
        }

        public void Startup(IServiceProvider in_Services, GraphicsDevice in_Device)
        {
            Services = in_Services;

            PermanentContent = new PeldezaContentManager(Services);
            PermanentContent.RootDirectory = "Content";

            GameContent = new PeldezaContentManager(Services);
            GameContent.RootDirectory = "Content";

            PromoContent = new PeldezaContentManager(Services);
            PromoContent.RootDirectory = "Content";

            AvatarContent = new PeldezaContentManager(Services);
            AvatarContent.RootDirectory = "Content";

            // Built in code from one colour each, so they exist even if the content loads below
            // fail.
            WhiteTexture = PeldezaContentManager.GetNewTexture2D(in_Device, 1, 1);
            Color[] Data = new Color[] { Color.White };
            WhiteTexture.SetData<Color>(Data);

            SkyBlueTexture = PeldezaContentManager.GetNewTexture2D(in_Device, 1, 1);
            Color[] Data2 = new Color[] { Color.SkyBlue };
            SkyBlueTexture.SetData<Color>(Data2);

            //Try to load permanent content.
            //try that stops the loader causing an exception.
            //this might cause a problem if the data isn't there.
            try
            {
                // A failure part way through leaves the later fields of LoadImmediateContent null,
                // e.g. the three GameContent textures if SmoothLine fails.
                LoadImmediateContent();
            }
            catch
            {
            }
        }

        public void LoadDefaultTexturePack()
        {
            // Adds only when the list is empty, so repeated calls, such as each LoadContent, don't
            // duplicate entries.
            if (BlockTextures.Count == 0)
            {
                BlockTextures.Add(TextureWatcher.LoadTexture(BlockTexturePath));
                BlockTextures.Add(TextureWatcher.LoadTexture(BlockTexturePath + "MapEditor"));
            }
        }

        public void RefreshPanaramaTexture()
        {
            if (PanoramoTextures == null)
            {
                PanoramoTextures = new List<string>();

                // Asset names are 1-based: Background (1) through Background (7).
                for (int Pano = 0; Pano < 7; Pano++)
                {
                    PanoramoTextures.Add(@"Screen Content\Panorama\Background (" + (Pano + 1) + ")");
                }
            }

            int LastPanoramaTexture = CurrentPanormaTexture;
            // Rerolls up to ten times for an index different from the previous one; if all ten
            // match, the repeat is kept. With seven entries, each try differs with chance 6/7.
            for (int i = 0; CurrentPanormaTexture == LastPanoramaTexture && i < 10; i++)
                CurrentPanormaTexture = PeldezaMath.Rand.Next(0, PanoramoTextures.Count);
            CurrentPanoramaImage = GameContent.Load<Texture2D>(PanoramoTextures[CurrentPanormaTexture]);
        }

        public void LoadImmediateContent()
        {
            // SmoothLine comes from PermanentContent and the rest from GameContent.
            SmoothLineTex = PermanentContent.Load<Texture2D>(@"Common\SmoothLine");

            GameLogoTexture_180 = GameContent.Load<Texture2D>(@"Screen Content\SplashScreen.scale-180");
            IncreaseScreenSizeMessage = GameContent.Load<Texture2D>(@"Screen Content\IncreaseSizeToPlay");
            GradientTexture = GameContent.Load<Texture2D>(@"Maps\Gradient");
        }

        /// <summary>
        /// Loads the remaining assets in groups, calling UpdateLoadingScreenMessage before each
        /// group; needs Startup to have created the managers first.
        /// </summary>
        public void LoadContent()
        {
            LoadDefaultTexturePack();

            HugePlaneModel = GameContent.Load<Model>("HugePlaneModel");

            FlagTexture = GameContent.Load<Texture2D>(@"Textures\flag");

            #region Images
            //This will randomise the panorama displayed.
            int NewValue = PeldezaMath.Rand.Next(0, 7);
            GameContent.Load<Texture2D>(@"Screen Content\Panorama\Background (" + (NewValue + 1) + ")");

            PeldezaGame.UpdateLoadingScreenMessage("Panorama " + NewValue, true);
            // RefreshPanaramaTexture makes its own random pick and sets CurrentPanoramaImage.
            RefreshPanaramaTexture();

            PeldezaGame.UpdateLoadingScreenMessage("UI Elements 1", true);

            DefaultTextButton = GameContent.Load<Texture2D>(@"Screen Content\Button");
            BigTextButton = GameContent.Load<Texture2D>(@"Screen Content\ButtonBig");
            VeryBigTextButton = GameContent.Load<Texture2D>(@"Screen Content\ButtonVeryBig");
            DefaultSliderButton = GameContent.Load<Texture2D>("Screen Content\\Slider");

            PeldezaGame.UpdateLoadingScreenMessage("UI Elements 2", true);

            BuyMeBackgroundWood = GameContent.Load<Texture2D>(@"Screen Content\BuyMeWoodBackGround");
            BuyMeBackgroundStone = GameContent.Load<Texture2D>(@"Screen Content\BuyMeBackGround");
            _LobbyScreen1 = GameContent.Load<Texture2D>(@"Screen Content\FindGameBottom");
            _LobbyScreen2 = GameContent.Load<Texture2D>(@"Screen Content\FindGameTop");

            // Taken from PermanentContent, unlike the GameContent loads around it.
            ErrorDuringBuild = PermanentContent.Load<Texture2D>(@"Common\ErrorDuringBuild");

            GrenadeIcon = GameContent.Load<Texture2D>(@"Screen Content\GrenadeIcon");
            GrenadeBacking = GameContent.Load<Texture2D>(@"Screen Content\GrenadeBacking");

            // Only loaded when not already set, so an existing icon is kept; this one uses
            // LoadTexture2D rather than Load.
            if (LoadingIcon == null)
                LoadingIcon = GameContent.LoadTexture2D(@"UI\Icons\LoadingIcon");
            #endregion

            PeldezaGame.UpdateLoadingScreenMessage("UI Elements 3", true);

            ThumbSprite = GameContent.Load<Texture2D>(@"ThumbSprite");
            Minus = GameContent.Load<Texture2D>(@"Common\Minus");
            Pluss = GameContent.Load<Texture2D>(@"Common\Pluss");
            TrashCanButton = GameContent.Load<Texture2D>(@"Screen Content\TrashCanButton");

            PeldezaGame.UpdateLoadingScreenMessage("UI Elements 4", true);

            BButton = GameContent.Load<Texture2D>(@"Input\x_ButtonB");
            XPORB = GameContent.Load<Texture2D>(@"Common\XPORB");
            SpotShadow = GameContent.Load<Texture2D>(@"Input\SpotShadow");

            LockIcon = GameContent.Load<Texture2D>(@"Screen Content\Lock");

            HeaderImage = GameContent.Load<Texture2D>(@"Screen Content\CraftWorld Logo Chapter 1");

            PeldezaGame.UpdateLoadingScreenMessage("Clouds", true);
            CloudTex = GameContent.Load<Texture2D>(@"Textures\Clouds");
        }

        /// <summary>
        /// Results are cached by StoreID alone: a later call with the same ID returns the first
        /// texture even if Source or CurrentBlockTexture has changed.
        /// </summary>
        public Texture2D GetIndividualSpriteSheetTexture(int StoreID, Rectangle Source)
        {
            if (!IndividualSpriteSheetTextures.ContainsKey(StoreID))
            {
                // The render target is sized to the source region, so the region is drawn at 1:1
                // into its top-left corner.
                RenderTarget2D RenderTarget = PeldezaContentManager.GetNewRT(InternalPeldezaGame.Instance.GraphicsDevice, 
                    Source.Width, Source.Height,false);

                g_Camera2D.Device.SetRenderTarget(RenderTarget);
                // Cleared to transparent so pixels the sprite doesn't cover stay see-through.
                g_Camera2D.Device.Clear(Color.Transparent);
                g_Camera2D.BeginHudRender();

                g_Camera2D.RenderSpriteRect(BlockTexture, new Rectangle(0,0,
                    Source.Width, Source.Height), Source, Color.White, 0f);
                
                g_Camera2D.EndRender();
                // The target is unset before its pixels are read back with GetData.
                g_Camera2D.Device.SetRenderTarget(null);

                Texture2D RenderedTexture = RenderTarget;
                // The pixels are copied into a plain texture so the cached result does not depend
                // on the render target handed back through ReturnRT.
                Texture2D RenderedTexture2 = new Texture2D(g_Camera2D.Device, RenderedTexture.Width, RenderedTexture.Height, false, SurfaceFormat.Color);
                Color[] CData = new Color[RenderedTexture.Width * RenderedTexture.Height];
                RenderedTexture.GetData<Color>(CData);
                RenderedTexture2.SetData<Color>(CData);

                PeldezaContentManager.ReturnRT(ref RenderTarget, false);

                RenderedTexture = RenderedTexture2;

                IndividualSpriteSheetTextures.Add(StoreID, RenderedTexture);
            }
            return IndividualSpriteSheetTextures[StoreID];
        }
        /// <summary>
        /// Null until the first Update call; the animated texture properties return null until
        /// then.
        /// </summary>
        private GameTime LastGameTime;
        /// <summary>
        /// A list of textures corresponding to the sprite sheets of items in the item store.
        /// This is to fix the bug we've been struggling with on the X360 that breaks the sprite sheets with a release device.
        /// </summary>
        public Dictionary<int, Texture2D> IndividualSpriteSheetTextures = new Dictionary<int, Texture2D>();

        /// <summary>
        /// Call each frame so the water, lava and new block frames follow game time.
        /// </summary>
        public void Update(GameTime in_Time)
        {
            LastGameTime = in_Time;
        }
    }
}
