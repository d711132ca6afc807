/*
 * Hosts the XNA game loop and keeps the engine's shared state in static fields: the graphics
 * manager, camera, audio, debug system, recording data and loading-screen text. StartupGraphics
 * must run first, because it creates GameGraphicsManager, which Constructor then configures before
 * adding audio and vibration components. LoadContent starts the content loader, 2D camera and line
 * manager, and builds the debug system and 3D camera only when their flags are set. Each Update
 * runs a deferred purchase once the Guide closes, advances timers and interpolators, and rebuilds
 * the camera projections. On exit, Record mode saves the recorded input to XML.
 */
using System;
using System.Collections.Generic;
using Peldeza.MathHelpers;
using Peldeza.Helpers;
using Peldeza.Content;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;


namespace Peldeza.Engine
{
    /// <summary>
    /// This is the main game.
    /// </summary>
    public class PeldezaGame : InternalPeldezaGame
    {
        public const GameCodeMode CurrentGameCodeMode = GameCodeMode.AMP;

        public const bool EnableDebugAsserts = false;

        public static DateTime GameBeginTime = DateTime.Now;

        public static PeldezaGame GET;
        public static bool NOGRAPHICSSETTINGSWEREFOUND = false;

        public static String GameName = "Peldeza.Games";
        public static String Achievement_Award = "Award"; 
        public static bool TimeOfDayEnabled = true;

        public static Game GameMain;

        public static DebugSystem GameDebug;

        public static Camera GameCamera;

        public static AudioManager GameAudioManager;

        public static InternalGraphicsDeviceManager GameGraphicsManager;

        public static ScreenCaptureManager GameScreenCaptureManager;

        protected bool Camera3D;

        public bool DebugSystemOn;


        public GraphicsDeviceManager GraphicsManager;


        public static string CurrentSplashMessage = String.Empty;
        public static List<string> SplashLoadingMessage = new List<string>();
        public static int LoadingPoints;

        protected readonly List<String> TopAdText = new List<String>();
        protected readonly List<String> BotAdText = new List<String>();
        private int CurrentAdToShow = 0;

        private float TimeAdShownFor;
        private float TimeToShowAdFor = 12f;

        /// <summary>
        /// StartupGraphics replaces this with the recording loaded from XML in Playback mode and
        /// sets it to null in Normal mode, and OnExiting saves it in Record mode.
        /// </summary>
        public static RecordableData DataToUseOrRecord = new RecordableData();
        public static bool Is3DGame = true;
        public static float GameSpeed = 1.0f;
        public static long LengthOfRecording = -1;

        public TimerCollection GameTimers = new TimerCollection();

        public InterpolatorCollection GameInterpolators = new InterpolatorCollection();

        protected bool Profilers;
        protected bool Sky3D;


        private String CrashLocation;
        protected String CrashString1;
        protected String CrashString2;

        protected static bool HasBroken;
        protected static float TimeHasBroken;

        public long UpdateFrameCount = 0;
        public long DrawFrameCount = 0;

        public static DateTime GameStartTime = DateTime.Now;

        public Action OnTextureChange;
        private float TriggerTexChangeActionTimer;
        public OnDoIfInput DoIfAdvertisement2p0Clicked;



        /// <summary>
        /// GET is assigned before anything else so static callbacks such as the storage hourglass
        /// can reach this instance; the current thread is then pinned to processor index 1.
        /// </summary>
        public PeldezaGame()
        {
            PeldezaGame.GET = this;
            // Constructor
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 1 });
            PeldezaGame.GameScreenCaptureManager = new ScreenCaptureManager();
        }

        /// <summary>
        /// The message always becomes current, but only calls with in_AddLoadingPoint append it and
        /// count it; two calls with true and one with false leave LoadingPoints at 2, two list
        /// entries, and the third message current.
        /// </summary>
        public static void UpdateLoadingScreenMessage(string in_NewMessage, bool in_AddLoadingPoint)
        {
            if (in_AddLoadingPoint)
            {
                LoadingPoints++;
                SplashLoadingMessage.Add(in_NewMessage);
            }
            CurrentSplashMessage = in_NewMessage;
        }


        /// <summary>
        /// Update consumes this pair on the first frame the Guide is hidden, then clears both.
        /// </summary>
        public static bool IsPurchaseCommandCached = false;
        public static Action CachedDoOnPurchase = null;
        /// <summary>
        /// In Record mode the existing DataToUseOrRecord is kept with the new name, and the
        /// controller is started with whatever object (or null) results from the mode check.
        /// </summary>
        public static GraphicsDeviceManager StartupGraphics(Game in_Main, e_InputMode in_InputMode, string NameOfRecording, bool in_3DMode)
        {
            GameMain = in_Main;

            PeldezaGame.GameGraphicsManager = new InternalGraphicsDeviceManager(in_Main);
            in_Main.Content.RootDirectory = @"Content";

            PeldezaGame.GameGraphicsManager.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight | DisplayOrientation.Portrait;


            Is3DGame = in_3DMode;

            InputMode = in_InputMode;
            DataToUseOrRecord.NameOfRecording = NameOfRecording;



            if (InputMode == e_InputMode.Playback)
            {
                DataToUseOrRecord = RecordableData.LoadFromXML(DataToUseOrRecord.NameOfRecording);
            }
            else if (InputMode == e_InputMode.Normal)
            {
                DataToUseOrRecord = null;
            }

            g_Controller.GET.Startup(InputMode, DataToUseOrRecord);

            return PeldezaGame.GameGraphicsManager;
        }

        /// <summary>
        /// The hourglass callback goes through PeldezaGame.GET, so this needs the game instance to
        /// have been constructed already.
        /// </summary>
        public static void StartupStorage(Game in_Main, EventHandler<EventArgs> in_OnDeviceReady, string in_TitleName)
        {
            g_SaveManager.GET.Startup(
                in_Main,
                g_EngineSettings.ControllingPlayer,
                in_OnDeviceReady,
                in_TitleName,
                () =>
                    {
                        
                        PeldezaGame.GET.ShowHourglass();
                    }
            
                );
        }


       





        /// <summary>
        /// GameGraphicsManager and GameMain come from StartupGraphics and are null until it runs.
        /// TargetElapsedTime is 1000 / fps ms, so 60 gives about 16.67 ms; an fps of 0 produces
        /// infinity, which TimeSpan.FromMilliseconds rejects with an OverflowException.
        /// </summary>
        public void Constructor(bool in_FixedTimeStep, bool in_EnableVsync, bool in_MouseVisible, int in_Width, int in_Height, bool in_Fullscreen, int in_TargetFPS)
        {
            PeldezaGame.GameGraphicsManager.PreferredBackBufferFormat = SurfaceFormat.Color;
            PeldezaGame.GameGraphicsManager.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;


            // Subscribed before the device exists, so every device the manager creates or resets
            // gets PlatformContents render target usage.
            PeldezaGame.GameGraphicsManager.PreparingDeviceSettings += PrepareDeviceSettings;

            PeldezaGame.GameGraphicsManager.PreferredBackBufferWidth = in_Width;
            PeldezaGame.GameGraphicsManager.PreferredBackBufferHeight = in_Height;

            PeldezaGame.GameMain.IsFixedTimeStep = in_FixedTimeStep;
            PeldezaGame.GameMain.TargetElapsedTime = TimeSpan.FromMilliseconds(1000f / in_TargetFPS);
            // avoid tearing will help conquer slowdown
            PeldezaGame.GameGraphicsManager.SynchronizeWithVerticalRetrace = in_EnableVsync;
            PeldezaGame.GameMain.IsMouseVisible = in_MouseVisible;

            PeldezaGame.GameGraphicsManager.IsFullScreen = in_Fullscreen;

            PeldezaGame.GameAudioManager = new AudioManager(PeldezaGame.GameMain, @"Content\Audio\");
            PeldezaGame.GameMain.Components.Add(PeldezaGame.GameAudioManager);

            this.Components.Add(new VibrationManager(this));
        }





        private static void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PlatformContents;
        }

        protected override void Initialize()
        {
            // Added before base.Initialize so it is initialized with the other components; the
            // Guide checks in Update depend on gamer services running.
            Components.Add(new GamerServicesComponent(this));

            base.Initialize();


            
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnExiting(Object sender, EventArgs args)
        {
            if (InputMode == e_InputMode.Record)
            {
                DataToUseOrRecord.SaveToXML(UpdateFrameCount, DataToUseOrRecord.NameOfRecording);
            }

            base.OnExiting(sender, args);
        }

        #region Resources


        /// <summary>
        /// The content loader is started first so later loaders can use it. The camera's frustums
        /// are built from ProjectionMatrix after UpdateCamMatrixs(250); if that call returns early
        /// (no engine settings, or not a 3D game), they use whatever matrix the Camera constructor
        /// set.
        /// </summary>
        protected override void LoadContent()
        {
            g_ContentLoader.GET.Startup(Services, GraphicsDevice);
            g_Camera2D.Startup(PeldezaGame.GameGraphicsManager);


            g_Controller.GET.LoadContent();


            g_LineManager.GET.LoadContent(Content, GraphicsDevice);



            if (DebugSystemOn)
            {
                DebugSystem.Startup(GameMain);
                GameDebug = DebugSystem.GET;
            }

            if (Camera3D)
            {
                GameCamera = new Camera(Vector3D.Zero, 10, 0, 0, GraphicsDevice);

                this.UpdateCamMatrixs(250);

                PeldezaGame.GameCamera.CullingFrustumLogic = new BoundingFrustum2p0(GameCamera.ProjectionMatrix);
                PeldezaGame.GameCamera.CullingFrustumRender = new BoundingFrustum2p0(GameCamera.ProjectionMatrix);
                PeldezaGame.GameCamera.ViewFrustum = new BoundingFrustum2p0(GameCamera.ProjectionMatrix);
            }



            base.LoadContent();
        }

        #endregion

        #region Game

        /// <summary>
        /// Skips the rebuild for distances under 10, when engine settings are missing, or for 2D
        /// games. Because CurrentEngineViewDist starts at 0, the per-frame call does nothing until
        /// something raises it to 10 or more.
        /// </summary>
        public void UpdateCamMatrixs(float RenderDist)
        {
            if (RenderDist < 10)
            {
                return;
            }

            if (g_EngineSettings.GET == null)
            {
                return;
            }

            if (!Is3DGame)
            {
                return;
            }

            if (Camera3D)
            {
                // An aspect ratio of 0 means the graphics values were never computed, and a zero
                // ratio would make the projection matrices invalid.
                if (g_EngineSettings.GET.BB_AspectRatio == 0)
                {
                    g_EngineSettings.GET.SetGraphicsValues();
                }
                // 70 degrees is about 1.2217 radians, and 0.425π radians is 76.5 degrees;
                // FieldOfViewMod is added on top of both below.
                PeldezaGame.GameCamera.WorldFieldOfView = (float)Math.PI * 70f / 180f; //70
                PeldezaGame.GameCamera.HudFieldOfView = (float)Math.PI * .425f; //76.5

                // The far plane is RenderDist * 1.5, so 250 gives 375. Culling uses a near plane
                // of 0.5 while the main projection uses 0.1.
                PeldezaGame.GameCamera.CullingProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                    PeldezaGame.GameCamera.WorldFieldOfView + PeldezaGame.GameCamera.FieldOfViewMod,
                    g_EngineSettings.GET.BB_AspectRatio, .5f, RenderDist * 1.5f);


                // The sky uses Game_AspectRatio rather than the back-buffer ratio, and a fixed
                // 1–2048 depth range that is independent of RenderDist.
                PeldezaGame.GameCamera.SkyProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                    PeldezaGame.GameCamera.WorldFieldOfView + PeldezaGame.GameCamera.FieldOfViewMod,
                    g_EngineSettings.GET.Game_AspectRatio, 1f, 2048);



                PeldezaGame.GameCamera.InHandProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                    PeldezaGame.GameCamera.HudFieldOfView + PeldezaGame.GameCamera.FieldOfViewMod,
                    g_EngineSettings.GET.BB_AspectRatio,
                    0.01f, 50);


                PeldezaGame.GameCamera.ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                    PeldezaGame.GameCamera.WorldFieldOfView + PeldezaGame.GameCamera.FieldOfViewMod, g_EngineSettings.GET.BB_AspectRatio,
                    .1f, RenderDist * 1.5f);
            }



        }

        public static float CurrentEngineViewDist = 0;


        public void ShowHourglass()
        {
            // Only sets the remaining time to 2 seconds; the countdown and drawing happen
            // elsewhere.
            this.HourglassRenderTimeRemaining = 2.0f;
        }

        protected void PostUpdate(GameTime in_GameTime)
        {
            GameTimers.Update(in_GameTime);
            GameInterpolators.Update(in_GameTime);
        }



        protected float HourglassRenderTimeRemaining = 0;
        /// <summary>
        /// RecentGameTime is stored first so code running inside base.Update can read it. Timers
        /// and interpolators advance only after the components have updated, and the projections
        /// are rebuilt last using the current view distance.
        /// </summary>
        protected override void Update(GameTime in_GameTime)
        {
            RecentGameTime = in_GameTime;

            // The purchase is held until the Guide is closed; the flags are cleared only after
            // AttemptPurchase returns.
            if (IsPurchaseCommandCached == true && Guide.IsVisible == false)
            {
                g_EngineSettings.AttemptPurchase(g_EngineSettings.ControllingPlayer, CachedDoOnPurchase);
                CachedDoOnPurchase = null;
                IsPurchaseCommandCached = false;



            }

            base.Update(in_GameTime);

            this.PostUpdate(in_GameTime);


            this.UpdateCamMatrixs(CurrentEngineViewDist);

        }

        private static e_InputMode InputMode = e_InputMode.Normal;

        public GameTime RecentGameTime;

        /// <summary>
        /// With no engine settings, the whole frame is skipped, including base.Draw.
        /// </summary>
        protected override void Draw(GameTime in_GameTime)
        {
            if (g_EngineSettings.GET == null)
            {
                return;
            }

            if (GameCamera != null)
            {
                // render the in-hand perspective matrix
                PeldezaGame.GameCamera.InHandProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                    (float)Math.PI * .425f,
                    g_EngineSettings.GET.BB_AspectRatio,
                    0.01f, 2);
                       
            }

            base.Draw(in_GameTime);

            // Runs after base.Draw, so controller output is drawn over all components.
            g_Controller.GET.Render();
        }


        /// <summary>
        /// Fields are set in order and any exception is swallowed. A null x sets CrashLocation,
        /// then throws on x.Message, so HasBroken stays false.
        /// </summary>
        public void LogCrash(Exception x, string CrashLoc)
        {
            try
            {
                CrashLocation = CrashLoc;
                CrashString1 = x.Message;
                CrashString2 = x.StackTrace;

                HasBroken = true;
            }
            catch
            {
            }
        }

        public static void SendMtiksCrashReport(string CodeArea, string CrashMessage, Exception x)
        {
        }

        /// <summary>
        /// Echoes only when an exception is given, the debug system was started in LoadContent, its
        /// command UI exists, and a developer is logged in; failures while echoing are swallowed.
        /// </summary>
        public void WriteExceptionToConsole(Exception in_X)
        {
            try
            {
                if (in_X == null)
                {
                    return;
                }

                if (PeldezaGame.GameDebug == null)
                {
                    return;
                }
                if (PeldezaGame.GameDebug.DebugCommandUI == null)
                {
                    return;
                }
                if (g_EngineSettings.IsDeveloperLoggedIn == false)
                {
                    return;
                }

                PeldezaGame.GameDebug.DebugCommandUI.EchoWarning(in_X.ToString());
            }
            catch
            {
            }
        }

       


        #endregion
    }
}
