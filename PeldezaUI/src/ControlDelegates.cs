/*
 * Declares the shared signatures and enums of the UI: render and update callbacks for controls,
 * control kinds, draw layers, button sizes, window focus behaviour, window screen anchors, and
 * click and true-test callbacks.
 */
using System;
using Microsoft.Xna.Framework;

namespace Peldeza.UI
{
    public delegate void ControlRender(String in_WindowTitle, Rectangle in_Bounds, bool in_IsOpen, float in_OpenTime, GameTime in_GameTime);

    public delegate void ControlUpdate(GameTime in_GameTime);

    public enum ControlTypes
    {
        ERROR,
        Button,
        Window,
        Generic,
    }
    public enum RenderingLayer
    {
        Background,
        Middleground,
        Foreground,
        PostWindow,
    }
    public enum ButtonSize
    {
        Big,
        Small,
    }
    #region Window Typedefs
    /// <summary>
    /// MenuManager uses these values to set its focus flags and to decide which windows it moves
    /// vertically.
    /// </summary>
    public enum WindowFocusType
    {
        Passive,
        TakeMouse,
        PauseGame,
        MAX_TYPES
    }
    public enum MenuWindowPosition
    {
        Custom,
        Left,
        Center,
        Right
    }
    public delegate void OnClick();

    public delegate bool OnEvaluateTrue();
    #endregion
}
