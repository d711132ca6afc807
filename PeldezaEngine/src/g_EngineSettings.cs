/*
 * Holds engine-wide settings as one shared instance in the static GET field and saves its
 * serializable members as XML. It also offers screen-scaling, sign-in, storage and purchase
 * helpers built on the XNA Guide and gamer services. Load replaces GET with settings read first
 * from the save container, then from a content file, and otherwise with defaults. It then raises
 * SetDeviceSettingsOnNextFrame so that a later SetDeviceSettings call applies them. Static state
 * is shared across these calls: the trial and developer flags, the cached half-viewport sizes, and
 * the time the marketplace was last shown, which throttles sign-in checks.
 */
using System;
using System.Xml.Serialization;
using Peldeza.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace Peldeza.Engine
{
  /// <summary>
  /// XmlSerializer writes public fields and public get/set properties that lack XmlIgnore; static
  /// members are never serialized, so everything static lasts only for the session.
  /// </summary>
  public class g_EngineSettings
  {
    // ------------------
    // GLOBALS
    public const float ThumbstickSesitivityForMenus = 0.5f;
    public const float TriggerButtonSensitivity = 0.15f;
    public const string ModelQuality = "Low";
    /// <summary>
    /// Joined with EngineSettingsFileName to form the content path for the fallback load, giving
    /// Settings\Engine.settings.
    /// </summary>
    private const string EngineSettingsDirectoryName = "Settings\\";
    /// <summary>
    /// The same name is the key for both the save-container Save and Load, so the two stay in step.
    /// </summary>
    private const string EngineSettingsFileName = "Engine.settings";

    // ------------------
    // SERIALIZERS
    public Vector3 DiffuseColor = Color.CornflowerBlue.ToVector3();
    public Vector2 SafeAreaAdjustment = Vector2.Zero;
    public ControlType ChosenControlType = ControlType.VirtualThumbs;
    public int FailCount;
    public int FPSLOCK = 60;
    public MusicModeSettings MusicMode;
    /// <summary>
    /// Serialized, but Load overwrites it after every load with whether the content-file fallback
    /// supplied the settings.
    /// </summary>
    public bool LoadedFromContent;
    public bool HasShownSafeResize;
    public bool QuickDebug;
    public bool DebugGCEnabled;
    public bool HasAutoCalcSettings2;
    public double FXVolume;
    public double MusicVolume;
    public bool HasShownLanguageNag;
    public FogQuality Fog;
    public TerrainQuality Terrain;
    public PlantQuality Plants;
    public WaterRefractionQuality WaterRefraction;
    public bool ScrollWheenBackwards;
    public GraphicsQualityPresets GraphicsQualityPreset;
    public HDRAA_Quality HDRAA;
    [XmlIgnore]
    private SkyQuality _Sky;
    public SkyQuality Sky { get { return SkyQuality.High; } set { _Sky = value; } }
    public bool DebugLineEnabled;
    public bool DebugRegion3DTextHelper;
    public bool DebugEnableUIElements;
    [XmlIgnore]
    public static PlayerIndex ControllingPlayer;
    public bool UseFixedThumbstickPositions;
    public Vector3 MaxTilt;
    public Vector3 CenterPosition;
    public bool InvertY;
    public bool EnableRumble;
    public bool IsWiiMoteSmoothed;
    public bool SynchronizeWithVerticalRetrace;
    public bool PreferMultiSampling;
    public Vector2 ViewSensativity;
    public float LeftThumbstickSensitivity;
    public float RightThumbstickSensitivity;

    // ------------------
    // NONSERIALIZERS
    [XmlIgnore]
    public bool LoadedFromContainer;
    [XmlIgnore]
    public int MaxGameLines = 32768;
    [XmlIgnore]
    public bool SetDeviceSettingsOnNextFrame;

    // PROPERTYS
    [XmlIgnore]
    public int BB_Width
    {
      get { return 1280; }
      set { }
    }

    [XmlIgnore]
    public int BB_Height
    {
      get { return 720; }
      set { }
    }

    [XmlIgnore]
    public int BB_WidthDiv2
    {
      get { return 640; }
      set { }
    }

    [XmlIgnore]
    public int BB_HeightDiv2
    {
      get { return 360; }
      set { }
    }

    [XmlIgnore]
    public Vector2 BB_Center
    {
      get { return new Vector2(640, 360); }
      set { }
    }

    [XmlIgnore]
    public int Game_Width
    {
      get { return 1280; }
      set { }
    }

    [XmlIgnore]
    public int Game_Height
    {
      get { return 720; }
      set { }
    }

    [XmlIgnore]
    public int Game_WidthDiv2
    {
      get { return 640; }
      set { }
    }

    [XmlIgnore]
    public int Game_HeightDiv2
    {
      get { return 360; }
      set { }
    }

    [XmlIgnore]
    public Vector2 Game_Center
    {
      get { return new Vector2(640, 360); }
      set { }
    }

    [XmlIgnore]
    public Rectangle Game_FullScreenRect
    {
      get { return new Rectangle(0, 0, 1280, 720); }
      set { }
    }

    [XmlIgnore]
    public Rectangle BB_FullScreenRect
    {
      get { return new Rectangle(0, 0, 1280, 720); }
      set { }
    }

    [XmlIgnore]
    public float BB_AspectRatio
    {
      get { return 16/9f; }
      set { }
    }

    [XmlIgnore]
    public float Game_AspectRatio
    {
      get { return 16/9f; }
      set { }
    }

    [XmlIgnore]
    public bool FogEnabled
    {
      get { return true; }
    }
    
    [XmlIgnore]
    public int FogNear;
    [XmlIgnore]
    public int FogFar;
    [XmlIgnore]
    public Vector3 FogColor = Color.CornflowerBlue.ToVector3();
    [XmlIgnore]
    private ParticleQuality _ParticlesEnabled;

    /// <summary>
    /// This property has a public get and set and no XmlIgnore, so the value is serialized under
    /// the property name while the backing field is excluded; BloomEnabled works the same way.
    /// </summary>
    public ParticleQuality ParticlesEnabled
    {
      get
      {
        return _ParticlesEnabled;
      }   
      set
      {
        _ParticlesEnabled = value;
      }
    }

    [XmlIgnore]
    private HDRQuality _Bloom;
    public HDRQuality BloomEnabled
    {
      get
      {
        return _Bloom;
      }
      set
      {
        _Bloom = value;
      }
    }


    [XmlIgnore]
    public bool Dirty;
    [XmlIgnore]
    private Languages _ChosenLanguage;

    public Languages ChosenLanguage
    {
      get { return _ChosenLanguage; }
      // Setting the language, including during XML deserialization, also rebuilds the localized
      // strings through GSs.BuildForLanguage.
      set
      {
        _ChosenLanguage = value;
        GSs.BuildForLanguage(_ChosenLanguage);
      }
    }

    [XmlIgnore]
    public bool _IsFullScreen;
    public bool IsFullScreen
    {
      get { return false; }
      set { }
    }

    [XmlIgnore]
    private GameQualitySettings _GameQuality;
    public GameQualitySettings GameQuality
    {
      get { return _GameQuality; }
      // Stores the quality and asks the shared GET instance, not this one, for the matching
      // resolution. An unlisted quality makes GameResolutionPerGameQualitySetting throw
      // ArgumentOutOfRangeException; the catch absorbs it, so the stored value still changes.
      set
      {
        try
        {
          _GameQuality = value;
          Point RecommendedResolution = GET.GameResolutionPerGameQualitySetting(value);
          Game_Width = RecommendedResolution.X;
          Game_Height = RecommendedResolution.Y;
        }
        catch (Exception e)
        {
        }
      }
    }

    [XmlIgnore]
    public static int Viewport_WidthDiv2;
    [XmlIgnore]
    public static int Viewport_HeightDiv2;

    [XmlIgnore]
    private static bool _isTrialMode;

    [XmlIgnore]
    public bool IsTrialMode
    {
      // Reads the static flag written by SetTrialMode, so every instance reports the same value.
      get { return _isTrialMode; }
    }

    [XmlIgnore]
    private static bool HasEvaluatedTimeStamp;

    [XmlIgnore]
    public static bool PeerReviewLocked
    {
      // The first read compares the current time with SubmissionStamp: under seven days elapsed
      // means locked, seven or more means unlocked. HasEvaluatedTimeStamp caches the result, so
      // later reads repeat it for the rest of the session even after the seven days pass. For
      // example, a first read three days after the stamp returns true for the whole run.
      get
      {
        if (HasEvaluatedTimeStamp)
        {
          return _PeerReviewLock;
        }
        if ((DateTime.Now - SubmissionStamp).TotalDays < 7)
        {
          _PeerReviewLock = true;
        }
        else
        {
          _PeerReviewLock = false;
        }
        HasEvaluatedTimeStamp = true;

        return _PeerReviewLock;
      }
    }

    [XmlIgnore]
    private static bool _IsDeveloperLoggedIn;

    [XmlIgnore]
    public static bool IsDeveloperLoggedIn
    {
      // Only CheckIfDeveloperLoggedIn changes this flag.
      get { return _IsDeveloperLoggedIn; }
    }

    [XmlIgnore]
    private readonly static DateTime SubmissionStamp = new DateTime(2013, 7, 27, 12, 0, 0);
    [XmlIgnore]
    private static bool _PeerReviewLock = true;

    /// <summary>
    /// Set when the class's static fields are initialized. VerifyPlayerSignedIn therefore refuses
    /// during the first three seconds as well as during the three seconds after each marketplace
    /// opening.
    /// </summary>
    [XmlIgnore]
    private static DateTime LastMarketplaceShow = DateTime.Now;
    [XmlIgnore]
    private bool AdvertisementsEnabled = true;

    [XmlIgnore]
    private int TimeTillLoad;

    /// <summary>
    /// Shared instance read by the static helpers, Save and the GameQuality setter. Load swaps in a
    /// new object, so callers should not keep an old reference.
    /// </summary>
    public static g_EngineSettings GET = new g_EngineSettings();

    public g_EngineSettings()
    {
      BB_Width = 1280;
      BB_Height = 720;
      // Assigns the backing field so that a new instance adopts the current language without
      // calling GSs.BuildForLanguage.
      _ChosenLanguage = GSs.CurrentLanguage;
    }

    #region EngineConsts

    // XML STUFF

    public void Save()
    {
      // Dirty is cleared before the write is handed off, so a change made during saving marks it
      // again for the next Save.
      if (Dirty)
      {
        Dirty = false;
        // Serializes the static GET instance rather than this one, under the shared settings file
        // name.
        g_SaveManager.GET.Save(EngineSettingsFileName, true,
          stream => XMLHelper.SaveToXML(GET, stream)
          );
      }
    }

    /// <summary>
    /// Not thread safe
    /// </summary>
    public static void Load()
    {
      try
      {
        //First let's try loading as an XML Container
        g_EngineSettings LoadedSettings = null;
        bool LoadedFromContainer = false;
        bool LoadedFromContent = false;
        bool ShouldSetSettings = false;

        // The callback runs only when the save manager finds the file; it stores the deserialized
        // object and requests a device update.
        LoadedFromContainer = g_SaveManager.GET.Load(EngineSettingsFileName,
          (stream) =>
          {
            LoadedSettings = (g_EngineSettings) XMLHelper.LoadFromXML(typeof (g_EngineSettings), stream);
            ShouldSetSettings = true;
          });

        // Falls back to the shipped content file when the container had nothing or yielded null.
        if (!LoadedFromContainer || LoadedSettings == null)
        {
          LoadedSettings = (g_EngineSettings) XMLHelper.LoadFromXML(typeof (g_EngineSettings),
                                                                    EngineSettingsDirectoryName + EngineSettingsFileName,
                                                                    PeldezaGame.GET);
          LoadedFromContent = LoadedSettings != null;
        }

        // When neither source produces settings, fresh defaults are used and ShouldSetSettings
        // keeps whatever value the container callback left, normally false.
        if (LoadedSettings == null)
        {
          LoadedSettings = new g_EngineSettings();
        }
        else
        {
            ShouldSetSettings = true;
        }
        // The flags are written onto the newly installed instance; an exception anywhere above is
        // swallowed and leaves GET as it was.
        GET = LoadedSettings;
        GET.LoadedFromContainer = LoadedFromContainer;
        GET.LoadedFromContent = LoadedFromContent;
        GET.SetDeviceSettingsOnNextFrame = ShouldSetSettings;
      }
      catch(Exception e)
      {

      }

      //Cache the viewport options
      Viewport viewport = PeldezaGame.GET.GraphicsDevice.Viewport;
      // Runs even when loading failed, caching half of the current viewport with integer division,
      // so a width of 1279 gives 639.
      Viewport_WidthDiv2 = viewport.Width/2;
      Viewport_HeightDiv2 = PeldezaGame.GET.GraphicsDevice.Viewport.Height/2;
    }

    //enum
    public static float GetGameFontSizeFromEnum(GameScales in_Scales)
    {
      // Maps each scale member to its factor, for example Size1_25 to 1.25; any value not listed
      // falls through to 1.
      switch (in_Scales)
      {
        case GameScales.Size0_25:
          return 0.25f;
        case GameScales.Size0_30:
          return 0.3f;
        case GameScales.Size0_40:
          return 0.4f;
        case GameScales.Size0_50:
          return 0.5f;
        case GameScales.Size0_60:
          return 0.6f;
        case GameScales.Size0_70:
          return 0.7f;
        case GameScales.Size0_75:
          return 0.75f;
        case GameScales.Size0_80:
          return 0.8f;
        case GameScales.Size0_90:
          return 0.9f;
        case GameScales.Size1_00:
          return 1;
        case GameScales.Size1_10:
          return 1.1f;
        case GameScales.Size1_20:
          return 1.2f;
        case GameScales.Size1_25:
          return 1.25f;
        case GameScales.Size1_30:
          return 1.3f;
        case GameScales.Size1_40:
          return 1.4f;
        case GameScales.Size1_50:
          return 1.5f;
        case GameScales.Size1_60:
          return 1.6f;
        case GameScales.Size1_70:
          return 1.7f;
        case GameScales.Size1_75:
          return 1.75f;
        case GameScales.Size1_80:
          return 1.8f;
        case GameScales.Size1_90:
          return 1.9f;
        case GameScales.Size2_00:
          return 2;
      }

      return 1;
    }

    #endregion

    #region UTILS

    public static float ScreenScaleY()
    {
      // Ratio of the backbuffer height to the 720-pixel reference. The other ScreenScale overloads
      // follow the same rule for width against 1280 and multiply by the given factor, so a
      // 1920x1080 backbuffer with Scale 2 gives 3.
      return GET.BB_Height / 720f;
    }

    public static float ScreenScaleX()
    {
      return GET.BB_Width / 1280f;
    }

    public static Vector2 ScreenScale()
    {
      return new Vector2(GET.BB_Width / 1280f, GET.BB_Height / 720f);
    }

    public static float ScreenScaleY(float Scale)
    {
      return GET.BB_Height / 720f * Scale;
    }

    public static float ScreenScaleX(float Scale)
    {
      return GET.BB_Width / 1280f * Scale;
    }

    public static Vector2 ScreenScale(float Scale)
    {
      return new Vector2(GET.BB_Width / 1280f, GET.BB_Height / 720f) * Scale;
    }

    public static Vector2 ScreenScale(Vector2 Scale)
    {
      return new Vector2(GET.BB_Width / 1280f, GET.BB_Height / 720f) * Scale;
    }

    public static Vector2 ScreenCoord(float in_FractionX, float in_FractionY)
    {
      // Converts fractions of the backbuffer into pixels; for example, 0.5 and 0.25 on 1280x720
      // give (640, 180).
      return new Vector2(GET.BB_Width * in_FractionX, GET.BB_Height * in_FractionY);
    }

    public static  bool VerifyPlayerSignedIn(PlayerIndex in_ControllingPlayer, bool in_CheckSaveDevice, bool in_RequestSignIn)
    {
      // Returns false without prompting during the three seconds after AttemptPurchase last opened
      // the marketplace.
      if ((DateTime.Now - LastMarketplaceShow).TotalSeconds < 3)
      {
        return false;
      }

      if (in_CheckSaveDevice)
      {
        // When in_CheckSaveDevice is set, the storage check shows its own warning dialogs and can
        // mark the save device as failed.
        if (!VerifyStorageDeviceIsOK(in_ControllingPlayer, true))
        {
          return false;
        }
      }

      // Three sign-in checks follow: no gamers, controlling player signed out, and guest. Each one
      // fails and, when requested, opens the one-pane, online-only sign-in guide.
      if (Gamer.SignedInGamers.Count == 0)
      {
        if (in_RequestSignIn)
          Guide.ShowSignIn(1, true);
        return false;
      }

      if (!in_ControllingPlayer.IsSignedIn())
      {
        if (in_RequestSignIn)
          Guide.ShowSignIn(1, true);
        return false;

      }

      if (in_ControllingPlayer.IsGuest())
      {
        if (in_RequestSignIn)
          Guide.ShowSignIn(1, true);
        return false;
      }

      return true;
    }

    public static void AttemptPurchase(PlayerIndex in_ControllingPlayer, Action in_DoOnPurchase, string in_MessageBoxTitle, string in_MessageBoxBody)
    {
      if (!Guide.IsVisible)
      {
        // Button 0 is Buy and button 1 is No Thanks; the callback runs asynchronously when the box
        // closes.
        Guide.BeginShowMessageBox(in_ControllingPlayer, in_MessageBoxTitle, in_MessageBoxBody, 
          new[] {GSs.Buy, GSs.No + " " + GSs.Thanks},
          0, MessageBoxIcon.Alert, result =>
          {
            var _result = Guide.EndShowMessageBox(result);
            // A dismissed box, which has no value, or the second button leaves everything
            // unchanged.
            if (!_result.HasValue || _result == 1)
            {
            }
            else
            {
              if (in_DoOnPurchase != null)
              {
                // Delegate.Combine returns in_DoOnPurchase alone when nothing is cached yet.
                // Repeated purchases therefore queue every callback for PeldezaGame to run later
                // instead of running them here.
                PeldezaGame.CachedDoOnPurchase = (Action) Delegate.Combine(PeldezaGame.CachedDoOnPurchase, in_DoOnPurchase);
                //Cache the fact that we are going to do this purchase
              }
              PeldezaGame.IsPurchaseCommandCached = true;
            }
          }, null);
      }
    }

    public static  bool AttemptPurchase(PlayerIndex in_ControllingPlayer, Action in_DoOnPurchase)
    {
      // The checks run in a fixed order, and each failure returns before any marketplace is shown:
      // guide visible, not in trial, sign-in failed, not on Live, no purchase privilege.
      if (Guide.IsVisible)
      {
        return false;
      }
      if (!GET.IsTrialMode)
      {
        return false;
      }
      // Passes in_RequestSignIn as true, so a failed check opens the sign-in guide; the
      // three-second cooldown also applies here.
      if (!VerifyPlayerSignedIn(in_ControllingPlayer, false, true))
      {
        return false;
      }
      if (!in_ControllingPlayer.IsOnLIVE())
      {
        Guide.BeginShowMessageBox(in_ControllingPlayer, "Please Sign in",
                  "To experience the full game, please purchase using an account with full purchase privelidges.",
                  new[] { GSs.Ok },
                  0, MessageBoxIcon.Alert, null, null);
        return false;
      }
      if (!in_ControllingPlayer.CanPurchaseContent())
      {
        Guide.BeginShowMessageBox(in_ControllingPlayer, "Account Cannot Buy",
                  "This account does not have purchase priveliges. Please sign in with an account that can purchase games.",
                  new[] { "I'll be back!" },
                  0, MessageBoxIcon.Alert, null, null);
        return false;
      }
      if (Guide.IsTrialMode)
      {
        Guide.ShowMarketplace(in_ControllingPlayer);
      }
      else
      {
        Guide.ShowMarketplace(in_ControllingPlayer);
      }

      // The callback runs right after the marketplace is requested, not after a purchase
      // completes.
      if (in_DoOnPurchase != null)
      {
        in_DoOnPurchase();
      }

      // Starts the three-second window in which VerifyPlayerSignedIn returns false.
      LastMarketplaceShow = DateTime.Now;
      return true;
    }

    public static bool AllowAccessToOnlineMultiplayerWithTrialNag(NetworkSessionType in_CurrentSessionType)
    {
      // Only PlayerMatch sessions are gated; every other session type is allowed at once.
      if (in_CurrentSessionType == NetworkSessionType.PlayerMatch)
      {
        if (GET.IsTrialMode)
        {
          g_PromotionManager.ShowBuyMeDialog();
          return false;
        }
        // Starts empty; if the check returns true without naming a gamer, the message begins with
        // this empty name.
        string gamerNotCapable = string.Empty;

        if (AreAnyNonLiveCapableGamersSignedIn(ref gamerNotCapable))
        {
          g_PromotionManager.ShowDialogSafe("Sign In!", gamerNotCapable + " does not have an Xbox Live Gold profile. Please sign in to enjoy " + PeldezaGame.GameName + " online multiplayer!");
          return false;
        }
      }
      return true;
    }

    public static bool AllowAccessToOnlineMultiplayerWithTrialNag()
    {
      return AllowAccessToOnlineMultiplayerWithTrialNag(NetworkSessionType.PlayerMatch);
    }

    public static bool AreAnyNonLiveCapableGamersSignedIn(ref string in_GamerNotCapable)
    {
      // Returns true at the first gamer who is disposed, a guest, lacking the online-session
      // privilege or not signed in to Live. A guest is reported as "Guest" and the last two cases
      // by gamertag, while a disposed gamer leaves the string unchanged.
      foreach (SignedInGamer DotNetGamer in Gamer.SignedInGamers)
      {
        PlayerIndex Gamer = DotNetGamer.PlayerIndex;
        if (DotNetGamer.IsDisposed)
        {
          return true;
        }

        if (DotNetGamer.IsGuest)
        {
          in_GamerNotCapable = "Guest";
          return true;
        }
        else
        {

          if (!DotNetGamer.Privileges.AllowOnlineSessions)
          {
            in_GamerNotCapable = DotNetGamer.Gamertag;
            return true;
          }

          if (!DotNetGamer.IsSignedInToLive)
          {
            in_GamerNotCapable = DotNetGamer.Gamertag;
            return true;
          }
          continue;
        }
      }

      // When there are no signed-in gamers, or all of them pass, the answer comes from whether the
      // static ControllingPlayer can play online.
      return ControllingPlayer.CanPlayOnline() == false;
    }

    public void SetDeviceSettings(GraphicsDeviceManager in_GraphicsDevice)
    {
      // Resets the 2D camera with a null device and recomputes the derived screen values; the
      // manager argument is not passed on.
      g_Camera2D.Reset(null);
      SetGraphicsValues();
      SetDeviceSettingsOnNextFrame = false;
    }

    private void TryResetDevice(GraphicsDeviceManager in_GraphicsDevice)
    {
      if (in_GraphicsDevice == null)
      {
        return;
      }

      // Touches the device only when the preferred backbuffer size or full-screen state differs,
      // because ApplyChanges resets the device.
      if (BB_Width != in_GraphicsDevice.PreferredBackBufferWidth
          || BB_Height != in_GraphicsDevice.PreferredBackBufferHeight
          || IsFullScreen != in_GraphicsDevice.IsFullScreen)
      {
        // Writes false directly, matching what IsFullScreen reports, then applies the backbuffer
        // size before the camera and cached half-viewport are refreshed from the new viewport.
        in_GraphicsDevice.IsFullScreen = false;
        in_GraphicsDevice.PreferredBackBufferWidth = BB_Width;
        in_GraphicsDevice.PreferredBackBufferHeight = BB_Height;
        in_GraphicsDevice.ApplyChanges();
        g_Camera2D.Reset(in_GraphicsDevice);
        Viewport viewport = in_GraphicsDevice.GraphicsDevice.Viewport;
        Viewport_WidthDiv2 = viewport.Width / 2;
        Viewport_HeightDiv2 = in_GraphicsDevice.GraphicsDevice.Viewport.Height / 2;
      }
    }

    #region SAVING

    public static bool VerifyStorageDeviceIsOK(PlayerIndex in_ControllingPlayer, bool in_ShowWarningDialogs)
    {
      // A guest account always fails; the warning dialog is shown only when requested.
      if (in_ControllingPlayer.IsGuest())
      {
        if (in_ShowWarningDialogs)
          Guide.BeginShowMessageBox(in_ControllingPlayer
                                    , "Cannot Save!"
                                    , "Guest accounts cannot save their worlds! \n\nPlease sign in with a real account to turn the save system back on!"
                                    , new[] { GSs.Ok }
                                    , 0, MessageBoxIcon.Warning, null, null);
        return false;
      }
      else if (!in_ControllingPlayer.IsSignedIn())
      {
        // A signed-out player's save device is marked FailedToCreate, after the dialog closes when
        // dialogs are shown, or immediately otherwise.
        if (in_ShowWarningDialogs)
          Guide.BeginShowMessageBox(in_ControllingPlayer
                                    , "Cannot Save!"
                                    , "Saving has been disabled until you sign back in.\n\nPlease do not sign out of this game while playing."
                                    , new[] { GSs.Ok }
                                    , 0, MessageBoxIcon.Warning, result => ((SaveDevice)g_SaveManager.SaveDevice).state = SaveDevicePromptState.FailedToCreate, null);
        else
          ((SaveDevice)g_SaveManager.SaveDevice).state = SaveDevicePromptState.FailedToCreate;
        return false;
      }
      else if (!((SaveDevice)g_SaveManager.SaveDevice).ForcedIsReady)
      {
        ((SaveDevice)g_SaveManager.SaveDevice).state = SaveDevicePromptState.FailedToCreate;
        // Reached when a signed-in player's save device is not ForcedIsReady; the device is marked
        // FailedToCreate without any dialog.
        return false;
      }
      return true;
    }

    #endregion

    public string GetGamerName()
    {
      return "XBOX 360";
    }

    public void SetGraphicsValues()
    {
      // Zero dimensions are filled from the 2D camera's viewport before any derived value is
      // computed.
      if (BB_Width == 0)
        BB_Width = g_Camera2D.Device.Viewport.Width;
      if (BB_Height == 0)
        BB_Height = g_Camera2D.Device.Viewport.Height;
      if (Game_Width == 0)
        Game_Width = g_Camera2D.Device.Viewport.Width;
      if (Game_Height == 0)
        Game_Height = g_Camera2D.Device.Viewport.Height;

      // Halves use integer division while centers use float division, so a width of 1281 gives 640
      // but a center X of 640.5.
      BB_WidthDiv2 = BB_Width / 2;
      BB_HeightDiv2 = BB_Height / 2;
      BB_Center = new Vector2(BB_Width / 2.0f, BB_Height / 2.0f);
      BB_FullScreenRect = new Rectangle(0, 0, BB_Width, BB_Height);
      
      Game_WidthDiv2 = Game_Width / 2;
      Game_HeightDiv2 = Game_Height / 2;
      Game_Center = new Vector2(Game_Width / 2.0f, Game_Height / 2.0f);
      Game_FullScreenRect = new Rectangle(0, 0, Game_Width, Game_Height);

      // For example, 1280 by 720 gives about 1.778.
      BB_AspectRatio = (float)BB_Width / BB_Height;
      Game_AspectRatio = (float)Game_Width / Game_Height;
    }

    public static void CheckIfDeveloperLoggedIn(PlayerIndex in_ControllingPlayer)
    {
      // Cleared first so that every early return leaves the flag false; it becomes true only for a
      // signed-in, non-guest player who passes IsDeveloper.
      _IsDeveloperLoggedIn = false;
      if (Gamer.SignedInGamers.Count == 0)
      {
        return;
      }

      if (!in_ControllingPlayer.IsSignedIn())
      {
        return;
      }

      if (in_ControllingPlayer.IsGuest())
      {
        return;
      }

      if (in_ControllingPlayer.IsDeveloper() == false)
      {
        return;
      }

      _IsDeveloperLoggedIn = true;
      return;
    }

    public static void SetTrialMode(bool in_IsTrialMode)
    {
      // Reading PeerReviewLocked may trigger its one-time date evaluation; the trial flag is
      // stored whether or not the achievement text changes.
      if (PeerReviewLocked == false)
      {
        PeldezaGame.Achievement_Award = "Achievement"; //Change the achievement text on the full version, while in trial
      }
      _isTrialMode = in_IsTrialMode;
    }


    public Point GameResolutionPerGameQualitySetting(GameQualitySettings gameQuality)
    {
      // Scales the backbuffer by a quality factor. With 1280x720, VeryLow gives 512x288, Low
      // 704x396, Medium 896x504 and High 1088x612, while VeryHigh, ScreenShot and CameraScreenshot
      // keep the full size.
      switch (gameQuality)
      {
        case GameQualitySettings.VeryLow:
          return new Vector2(BB_Width * .4f, BB_Height * .4f).ToPoint();
        case GameQualitySettings.Low:
          return new Vector2(BB_Width * .55f, BB_Height * .55f).ToPoint();
        case GameQualitySettings.Medium:
          return new Vector2(BB_Width * .7f, BB_Height * .7f).ToPoint();
        case GameQualitySettings.High:
          return new Vector2(BB_Width * .85f, BB_Height * .85f).ToPoint();
        case GameQualitySettings.VeryHigh:
          return new Vector2(BB_Width, BB_Height).ToPoint();
        case GameQualitySettings.ScreenShot:
          return new Vector2(BB_Width, BB_Height).ToPoint();
        case GameQualitySettings.CameraScreenshot:
          return new Vector2(BB_Width, BB_Height).ToPoint();
        default:
          throw new ArgumentOutOfRangeException("gameQuality");
      }
    }

    #endregion
  }
}
