/*
 * Keeps the lists of free-standing buttons and menu windows and drives them each frame through
 * input, update and several render passes, each wrapped in its own HUD begin and end on the 2D
 * camera. RecalculateMenuScales sizes buttons and windows against a 1280x720 reference, anchors
 * windows at left, centre, right or custom screen positions, and then calls TweakWindowsUp to
 * shift them vertically. Update rebuilds the mouse and game focus flags from the open windows, so
 * the properties reflect the last Update call. A single shared instance is exposed through GET.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.UI
{
public class MenuManager
{
    public List<MenuWindow> GameWindows = new List<MenuWindow>();
    public List<MenuButton> GameControls = new List<MenuButton>();

    public Vector2 LeftWindowSize = Vector2.Zero;
    public Vector2 RightWindowSize = Vector2.Zero;
    public Vector2 CenterWindowSize = Vector2.Zero;

    public Vector2 LeftSideWindowPosition = Vector2.Zero;
    public Vector2 RightSideWindowPosition = Vector2.Zero;
    public Vector2 CenterWindowPosition = Vector2.Zero;
    /// <summary>
    /// Rasterizer state with scissor testing on and culling off, passed to the window render
    /// passes.
    /// </summary>
    public RasterizerState sizzor = new RasterizerState() { CullMode = CullMode.None, ScissorTestEnable = true };

    public static MenuManager GET = new MenuManager();
    #region Fields

    public const float SafeAreaX = 0.9f;
    public const float SafeAreaY = 0.8f;
    static public float ButtonMargin = 0f;
    /// <summary>
    /// Recomputed from scratch in every Update and read through the properties below.
    /// </summary>
    private bool WindowHasGameFocus = false, WindowHasMouseFocus = false;

    /// <summary>
    /// Base sizes at the 1280x720 reference; RecalculateMenuScales overwrites them with scaled
    /// values.
    /// </summary>
    public static Vector2 ButtonSize_Large = new Vector2(98, 98);
    public static Vector2 ButtonSize_Small = new Vector2(64, 64);

    /// <summary>
    /// Vertical shift used by TweakWindowsUp, set to the screen coordinate of 5% of the height near
    /// the end of RecalculateMenuScales.
    /// </summary>
    public float WindowVerticalOffset;
    #endregion Fields

    #region Properties
    public bool GetWindowMouseFocus
    {
        get
        {
            return WindowHasMouseFocus;
        }
    }

    public bool GetWindowGameFocus
    {
        get
        {
            return WindowHasGameFocus;
        }
    }
    #endregion Properties
    #region Methods

    public void RecalculateMenuScales()
    {
    }
    public void RecalculateMenuScales(bool in_OffsetWindowsUp, bool in_AllWindowsCentered)
    {
        Vector2 CurRes = new Vector2((float)Engine.g_EngineSettings.GET.BB_Width, (float)Engine.g_EngineSettings.GET.BB_Height);
        Vector2 Scale = new Vector2(CurRes.X / 1280.0f, CurRes.Y / 720.0f);
        // Reset to the base sizes before scaling so repeated calls do not compound. Y is then
        // copied from X so buttons stay square on the horizontal scale: at 1920x1080 the scale is
        // 1.5 and the large button becomes 147x147.
        ButtonSize_Large = new Vector2(98, 98);
        ButtonSize_Small = new Vector2(64, 64);
        ButtonSize_Large *= Scale;
        ButtonSize_Small *= Scale;
        ButtonSize_Large.Y = ButtonSize_Large.X;
        ButtonSize_Small.Y = ButtonSize_Small.X;

        CenterWindowSize = CurRes;
        // The centre window fills the screen minus 3.2 large buttons across and 1.3 down; at
        // 1280x720 that is about 966x593. Side windows take half of that width.
        CenterWindowSize -= new Vector2(ButtonSize_Large.X * 3.2f, ButtonSize_Large.Y * 1.3f);
        RightWindowSize = CenterWindowSize;
        RightWindowSize.X /= 2.0f;
        LeftWindowSize = CenterWindowSize;
        LeftWindowSize.X /= 2.0f;

        if (in_AllWindowsCentered)
            LeftSideWindowPosition = RightSideWindowPosition = CenterWindowPosition = (new Vector2(0.5f, 0.5f)) * CurRes;
        else
        {
            LeftSideWindowPosition = (new Vector2(0.25f, 0.5f)) * CurRes;
            RightSideWindowPosition = (new Vector2(0.75f, 0.5f)) * CurRes;
            CenterWindowPosition = (new Vector2(0.5f, 0.5f)) * CurRes;
            // Side anchors at a quarter and three quarters of the width are pulled inward by half
            // a large button.
            LeftSideWindowPosition.X += ButtonSize_Large.X / 2.0f;
            RightSideWindowPosition.X -= ButtonSize_Large.X / 2.0f;
        }
        int i;
        for (i = 0; i < GameControls.Count; i++)
        {
            // A button whose size matches neither case keeps its current Size; each button then
            // recomputes its centre and destination rectangle from its size.
            switch (GameControls[i].SizeOfButton)
            {
                case ButtonSize.Small:
                    GameControls[i].Size = ButtonSize_Small;
                    break;
                case ButtonSize.Big:
                    GameControls[i].Size = ButtonSize_Large;
                    break;
                default: break;
            }
            GameControls[i].RecalculateCenterPosition();
            GameControls[i].ResetDestRect();
        }
        for (i = 0; i < GameWindows.Count; i++)
        {
            // A position type not matched below leaves the window at zero position and zero size.
            Vector2 NewPos = Vector2.Zero;
            Vector2 NewSize = Vector2.Zero;
            GameWindows[i].ChildButtonSize = ButtonSize_Large;
            switch (GameWindows[i].PositionType)
            {
                case MenuWindowPosition.Left:
                    NewPos = LeftSideWindowPosition;
                    NewSize = LeftWindowSize;
                    break;
                case MenuWindowPosition.Center:
                    NewPos = CenterWindowPosition;
                    NewSize = CenterWindowSize;
                    break;
                case MenuWindowPosition.Right:
                    NewPos = RightSideWindowPosition;
                    NewSize = RightWindowSize;
                    break;
                case MenuWindowPosition.Custom:
                    #region UGly
                    // Custom windows use small buttons, are placed from a screen-fraction
                    // coordinate raised by one small button height, and are sized to exactly fit
                    // their button grid; their destination rectangle is then cut to 1.5 small
                    // buttons tall.
                    GameWindows[i].ChildButtonSize = ButtonSize_Small;
                    NewPos = Engine.g_EngineSettings.ScreenCoord(GameWindows[i].PositionReleventToScreenCoordHackForBelt.X, GameWindows[i].PositionReleventToScreenCoordHackForBelt.Y);
                    NewPos.Y -= ButtonSize_Small.Y;
                    NewSize = new Vector2(GameWindows[i].GetArraySize.X * GameWindows[i].ChildButtonSize.X, GameWindows[i].GetArraySize.Y * GameWindows[i].ChildButtonSize.Y);
                    GameWindows[i].Position = NewPos;
                    GameWindows[i].Size = NewSize;
                    GameWindows[i].ResetDestRect();
                    GameWindows[i].DestRectangle = new Rectangle(GameWindows[i].DestRectangle.X, GameWindows[i].DestRectangle.Y, GameWindows[i].DestRectangle.Width, (int)(ButtonSize_Small.Y * 1.5f));


                    for (int x = 0; x < GameWindows[i].GetArraySize.X; x++)
                    {
                        for (int y = 0; y < GameWindows[i].GetArraySize.Y; y++)
                        {
                            GameWindows[i].ButtonArray[x, y].Size = ButtonSize_Small;
                            GameWindows[i].ButtonArray[x, y].RecalculateCenterPosition();
                            GameWindows[i].ButtonArray[x, y].ResetDestRect();

                        }
                    }
                    // Skips the shared steps below, so custom windows get neither their ButtonList
                    // buttons recalculated nor ResetMenuButtonPositions called here.
                    continue;
                #endregion
                default: break;
            }
            GameWindows[i].Position = NewPos;
            GameWindows[i].Size = NewSize;
            GameWindows[i].ResetDestRect();
            for (int x = 0; x < GameWindows[i].GetArraySize.X; x++)
            {
                for (int y = 0; y < GameWindows[i].GetArraySize.Y; y++)
                {
                    // A grid button whose size matches neither case gets a 1x1 size.
                    Vector2 curSize = Vector2.One;
                    switch (GameWindows[i].ButtonArray[x, y].SizeOfButton)
                    {
                        case ButtonSize.Small:
                            curSize = ButtonSize_Small;
                            break;
                        case ButtonSize.Big:
                            curSize = ButtonSize_Large;
                            break;
                        default: break;
                    }
                    GameWindows[i].ButtonArray[x, y].Size = curSize;

                }
            }
            for (int j = 0; j < GameWindows[i].ButtonList.Count; j++)
            {
                GameWindows[i].ButtonList[j].RecalculateCenterPosition();
                GameWindows[i].ButtonList[j].ResetDestRect();
            }
            // Called only after the grid and list buttons have their new sizes and rectangles.
            GameWindows[i].ResetMenuButtonPositions();
        }
        WindowVerticalOffset = Engine.g_EngineSettings.ScreenCoord(0f, 0.05f).Y;
        TweakWindowsUp(in_OffsetWindowsUp);
    }

    public void TweakWindowsUp(bool in_OffsetWindowsUp)
    {
        // Only the Y component is used below, so the width read from the viewport does not affect
        // the result.
        Vector2 CurRes = new Vector2((float)(Engine.g_EngineSettings.Viewport_WidthDiv2 * 2), (float)Engine.g_EngineSettings.GET.BB_Height);
        // All three anchors get the same Y: half the screen height minus WindowVerticalOffset when
        // raising, plus it otherwise.
        if (in_OffsetWindowsUp)
        {
            LeftSideWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y - WindowVerticalOffset;
            RightSideWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y - WindowVerticalOffset;
            CenterWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y - WindowVerticalOffset;
        }
        else
        {
            LeftSideWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y + WindowVerticalOffset;
            RightSideWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y + WindowVerticalOffset;
            CenterWindowPosition.Y = (new Vector2(0.0f, 0.5f) * CurRes).Y + WindowVerticalOffset;
        }
        //Do Up for all windows not fixed;
        //Which means TakeMouse and PauseGame
        for (int i = 0; i < GameWindows.Count; i++)
        {
            // Passive windows stay where they are; every other window is moved only vertically so
            // its Position.Y matches the right-hand anchor, and its buttons are then repositioned.
            if (GameWindows[i].GetFocusType != WindowFocusType.Passive)
            {
                Vector2 Offset = RightSideWindowPosition;
                Offset -= GameWindows[i].Position;
                Offset.X = 0;
                GameWindows[i].Move(Offset);
                GameWindows[i].ResetMenuButtonPositions();
            }
        }
    }

    public void HandleInput(GameTime in_GameTime)
    {
        // Free-standing controls receive input before any window does.
        for (int i = 0; i < GameControls.Count; i++)
        {
            GameControls[i].HandleInput(in_GameTime);
        }
        for (int i = 0; i < GameWindows.Count; i++)
        {
            GameWindows[i].HandleInput(in_GameTime);
        }
    }

    public void Update(GameTime in_GameTime)
    {
        // Cleared first so the flags only reflect windows open after this frame's updates; an open
        // TakeMouse window sets mouse focus and an open PauseGame window sets game focus.
        WindowHasMouseFocus = false;
        WindowHasGameFocus = false;
        for (int i = 0; i < GameControls.Count; i++)
        {
            GameControls[i].Update(in_GameTime);
        }
        for (int i = 0; i < GameWindows.Count; i++)
        {
            GameWindows[i].Update(in_GameTime);
            if (GameWindows[i].GetIsOpen)
            {
                if (GameWindows[i].GetFocusType == WindowFocusType.TakeMouse)
                    WindowHasMouseFocus = true;
                else if (GameWindows[i].GetFocusType == WindowFocusType.PauseGame)
                    WindowHasGameFocus = true;
            }
        }
    }

    public void RenderControls(GameTime in_GameTime)
    {
        Engine.g_Camera2D.BeginHudRender(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
        // Each pass covers all controls before the next starts, so within the one deferred batch
        // every background is drawn before any middleground and every middleground before any
        // foreground.
        for (int i = 0; i < GameControls.Count; i++)
        {
            GameControls[i].RenderBackground(in_GameTime);
        }
        for (int i = 0; i < GameControls.Count; i++)
        {
            GameControls[i].RenderMiddleground(in_GameTime);
        }
        for (int i = 0; i < GameControls.Count; i++)
        {
            GameControls[i].RenderForeground(in_GameTime);
        }

        Engine.g_Camera2D.EndRender();
    }

    public void RenderForeground(GameTime in_GameTime)
    {
        // Nothing is drawn unless at least one window is open; then every window's
        // RenderForeground runs in one back-to-front batch with the scissor state.
        if (!AreAnyWindowsOpen()) return;

        Engine.g_Camera2D.BeginHudRender(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, ref GET.sizzor);
        for (int i = 0; i < GameWindows.Count; i++)
        {
            GameWindows[i].RenderForeground(in_GameTime);
        }
        Engine.g_Camera2D.EndRender();

    }
    public void RenderMiddleground(GameTime in_GameTime)
    {
        if (!AreAnyWindowsOpen()) return;
        // Each window gets its own immediate-mode batch; unlike RenderBackground, closed windows
        // are included as long as any window is open.
        for (int i = 0; i < GameWindows.Count; i++)
        {
            Engine.g_Camera2D.BeginHudRender(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, ref sizzor);
            GameWindows[i].RenderMiddleground(in_GameTime);
            Engine.g_Camera2D.EndRender();
        }
    }

    public void RenderBackground(GameTime in_GameTime)
    {
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
            {
                Engine.g_Camera2D.BeginHudRender(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, ref sizzor);
                GameWindows[i].RenderBackground(in_GameTime);
                Engine.g_Camera2D.EndRender();
            }
        }
    }
    public void RenderPost(GameTime in_GameTime)
    {
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
            {
                // Post rendering uses a deferred batch without the scissor state.
                Engine.g_Camera2D.BeginHudRender(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
                GameWindows[i].PostRender(in_GameTime);
                Engine.g_Camera2D.EndRender();
            }
        }
    }

    public bool AreAnyWindowsOpen()
    {
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
                return true;

        }

        return false;
    }

    public void CloseAllWindows(bool in_ClosePassiveWindows, bool in_CloseTakeMouseWindows, bool in_ClosePauseGameWindows)
    {
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
            {
                // Each flag selects one focus type; open windows of an unselected type stay open.
                if (in_ClosePassiveWindows && GameWindows[i].GetFocusType == WindowFocusType.Passive)
                    GameWindows[i].CloseControl();
                else if (in_CloseTakeMouseWindows && GameWindows[i].GetFocusType == WindowFocusType.TakeMouse)
                    GameWindows[i].CloseControl();
                else if (in_ClosePauseGameWindows && GameWindows[i].GetFocusType == WindowFocusType.PauseGame)
                    GameWindows[i].CloseControl();
            }
        }
    }

    public bool AreAnyWindowsOpen(bool Passive, bool TakeMouse, bool PauseGame)
    {
        try
        {
            // A null list or null entry counts as closed, and any exception raised during the
            // check ends in false.
            if (GameWindows == null) //Eliminate Dirty watchlist bug
                return false;
            for (int i = 0; i < GameWindows.Count; i++)
            {
                if (GameWindows[i] != null && GameWindows[i].GetIsOpen)
                {
                    if (Passive && GameWindows[i].GetFocusType == WindowFocusType.Passive)
                        return true;
                    else if (TakeMouse && GameWindows[i].GetFocusType == WindowFocusType.TakeMouse)
                        return true;
                    else if (PauseGame && GameWindows[i].GetFocusType == WindowFocusType.PauseGame)
                        return true;
                }

            }
        }
        catch
        { }
        return false;
    }

    public bool IsMouseWithinAnyWindow()
    {
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
            {

                if (GameWindows[i].GetContainsMouse)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsMouseWithinAnyButtonOnAnyWindow()
    {
        if (!IsMouseWithinAnyWindow())
            return false;

        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].GetIsOpen)
            {
                if (GameWindows[i].GetContainsMouse)
                {
                    // Grid buttons are checked only in open windows that contain the mouse, while
                    // list buttons in the next loop are checked in every open window.
                    for (int x = 0; x < GameWindows[i].GetArraySize.X; x++)
                    {
                        for (int y = 0; y < GameWindows[i].GetArraySize.Y; y++)
                        {
                            if (GameWindows[i].ButtonArray[x, y].ContainsMouse())
                                return true;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < GameWindows.Count; i++)
        {
            for (int j = 0; j < GameWindows[i].ButtonList.Count; j++)
            {
                if (GameWindows[i].GetIsOpen && GameWindows[i].ButtonList[j].ContainsMouse())
                    return true;
            }
        }
        return false;
    }

    public Vector2 GetHighestWindowPosition()
    {
        // Highest means smallest Y. Starting at int.MaxValue means an empty list returns (0,
        // int.MaxValue), and on ties the first window is kept.
        Vector2 tPos = new Vector2(0, int.MaxValue);
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].Position.Y < tPos.Y)
                tPos = GameWindows[i].Position;
        }
        return tPos;
    }
    public Vector2 GetlowestWindowPosition()
    {
        // Mirrors the method above: the largest Y wins, and an empty list returns (0,
        // int.MinValue).
        Vector2 tPos = new Vector2(0, int.MinValue);
        for (int i = 0; i < GameWindows.Count; i++)
        {
            if (GameWindows[i].Position.Y > tPos.Y)
                tPos = GameWindows[i].Position;
        }
        return tPos;
    }


    #endregion Methods
}
}
