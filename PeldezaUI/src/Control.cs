/*
 * Base class for UI controls that turns each frame's controller state into callbacks. A control
 * stores its place as a fraction of its parent's size, or of the back buffer when it has no
 * parent. It turns that fraction into a center point and builds DestRectangle around it for hit
 * tests and rendering. HandleInput evaluates the open and close conditions, then fires click,
 * hold, release, hover and drag callbacks. Update advances the open timer, and the render methods
 * hand title, rectangle and open state to attached delegates. The static RecentlyInteractedIDs
 * list, shared by all controls, lets CanUseControl refuse input while another control has an
 * entry.
 */
#region Using Statements

using System;
using System.Collections.Generic;

using Peldeza.Engine;
using Peldeza.Helpers;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Peldeza.UI
{
    public abstract class Control : IDisposable
    {
        /// <summary>
        /// Shared by every control: CanUseControl refuses a control while this list holds an entry
        /// with a different ID, and RecordControlUse keeps one entry per ID.
        /// </summary>
        public static List<IDWITHTIME> RecentlyInteractedIDs = new List<IDWITHTIME>();

        /// <summary>
        /// Taken from the static counter at construction, so the first control created gets 1, the
        /// next 2, and so on; CanUseControl compares entries against it.
        /// </summary>
        public readonly int id = GetNewControlID;

        public string HoverHintText = string.Empty;

        public string Title = "";

        /// <summary>
        /// Polled on each HandleInput call: OnClose may close the control while it is open, and
        /// OnOpen may open it unless OnClose closed it in that same call.
        /// </summary>
        public OnEvaluateTrue OnOpen;
        public OnEvaluateTrue OnClose;
        /// <summary>
        /// Backing field for the OnDrag property; HandleInput fires it once per drag gesture.
        /// </summary>
        public OnClick OnDragK;

        public OnClick OnMouseExitRect;
        public OnClick OnMouseEnterRect;
        public OnClick DoOnClose;
        public OnClick DoOnOpen;
        public Control ParentControl = null;
        public OnClick OnBackRelease;

        public OnClick OnMiddleClickRelease;
        public OnClick OnMouseRightClick;
        public OnClick OnMouseRightRelease;
        public OnClick OnMouseHover;
        public OnClick OnMouseLeftClick;
        public OnClick OnMouseLeftDoubleClick;
        public OnClick OnMouseLeftClickForDaniel;
        public OnClick OnMouseLeftRelease;
        public OnClick OnMouseMiddleClick;
        /// <summary>
        /// The constructor adds a handler that clears the hold repeat counter, so this is non-null
        /// unless reassigned and runs on every left release that the input pass reaches.
        /// </summary>
        public OnClick OnMouseLeftReleaseAnywhere;
        public OnClick OnMouseLeftHold;
        
        public byte ButtonListIndex = 0;
        /// <summary>
        /// Hold count at which the repeat head start reaches its full MinHoldTimeMS; see the hold
        /// branch in HandleInput.
        /// </summary>
        const int HasHeldConsecutiveCountMax = 16;

        private static int CONTROLID = 0;

        private static int GetNewControlID
        {
            get
            {
                // Pre-increment, so no control receives 0.
                return ++CONTROLID;
            }
        }

        public virtual Vector2 Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }

        private Vector2 _PositionOffset;
        public Vector2 PositionOffset
        {
            get
            {
                return _PositionOffset;
            }
            set
            {
                // Only a real change rebuilds DestRectangle.
                if (value != _PositionOffset)
                {
                    _PositionOffset = value;
                    ResetDestRect();
                }
            }
        }

        private Vector2 _Position;
        public Vector2 Position
        {
            get
            {
                // The offset is added on read but never stored, so the setter writes the base
                // position and the getter returns base plus offset.
                return _Position + PositionOffset;
            }
            set
            {
                // Does not rebuild DestRectangle; ResetDestRect must run afterwards for hit tests
                // to use the new position.
                _Position = value;
            }
        }

        public ControlTypes ControlType = ControlTypes.Generic;

        /// <summary>
        /// Gets the ondrag.
        /// </summary>
        /// <value>The ondrag.</value>
        public OnClick OnDrag
        {
            get
            {
                return OnDragK;
            }
            set
            {
                OnDragK = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [get is open].
        /// </summary>
        /// <value><c>true</c> if [get is open]; otherwise, <c>false</c>.</value>
        public virtual bool GetIsOpen
        {
            get
            {
                return IsOpen;
            }
        }

        /// <summary>
        /// Sets whether the control is open.
        /// </summary>
        public virtual bool SetIsOpen
        {
            set
            {
                // The callbacks run before IsOpen changes, so inside DoOnOpen or DoOnClose
                // GetIsOpen still reports the old state; they also run when the value equals the
                // current state.
                if (value)
                {
                    if (DoOnOpen != null)
                    {
                        DoOnOpen();
                    }
                }
                else
                {
                    // Reset ungrabbing rock
                    TimeSinceFirstClick = 2;

                    if (DoOnClose != null)
                    {
                        DoOnClose();
                    }
                }

                IsOpen = value;
            }
        }

        protected bool IsOpen = false;

        /// <summary>
        /// Gets the open time.
        /// </summary>
        /// <value>The open time.</value>
        public float GetOpenTime
        {
            get
            {
                return OpenTime;
            }
        }

        /// <summary>
        /// Seconds since the control opened, advanced by Update and zeroed while closed.
        /// </summary>
        protected float OpenTime = 0;

        /// <summary>
        /// Gets the dest rect.
        /// </summary>
        /// <value>The dest rect.</value>
        public Rectangle GetDestRect
        {
            get
            {
                return DestRectangle;
            }
        }

        protected Rectangle _destRectangle;

        /// <summary>
        /// Gets or sets the Dest Rectangle.
        /// </summary>
        /// <value>The dest rectangle.</value>
        public virtual Rectangle DestRectangle
        {
            get
            {
                return _destRectangle;
            }
            set
            {
                _destRectangle = value;
            }
        }

        protected Vector2 _Size = Vector2.Zero;

        public object Tag = null;

        /// <summary>
        /// Seconds since the last left press inside the control; 2 is beyond MaxDoubleClickTime,
        /// which stops the timer and disables double-click detection until the next press.
        /// </summary>
        public float TimeSinceFirstClick = 2;
        /// <summary>
        /// Screen position of the left press that began a possible hold or drag; (-1, -1) when no
        /// press is tracked.
        /// </summary>
        Vector2 FirstClick = new Vector2(-1, -1);

        /// <summary>
        /// Pixels the cursor must travel from FirstClick, with the button held, before a drag
        /// starts.
        /// </summary>
        public const float DragDist = 50;

        public ControlRender OnBackgroundRender;
        public ControlRender OnMiddlegroundRender;
        public ControlRender OnForegroundRender;
        public ControlRender OnPostRender;
        public ControlUpdate OnControlUpdate;
        public Color FontColor;
        public const int MaxHoldTimeMS = 500;
        public const int MinHoldTimeMS = 400;
        public const float MaxDoubleClickTime = 1;
        /// <summary>
        /// Milliseconds of continuous hold accumulated toward the next OnMouseLeftHold call.
        /// </summary>
        float HoldTimeLeftMouse = 0;
        /// <summary>
        /// Hold repeats fired since the last left release; larger counts give the next repeat a
        /// larger head start.
        /// </summary>
        int HasHeldConsecutiveCount = 0;
        public bool HasHoverHintText = false;

        private bool HasDragged = false;
        private bool IsDragging = false;

        /// <summary>
        /// Fraction of the parent's size added to the parent's center, or fraction of the back
        /// buffer for a control with no parent.
        /// </summary>
        public Vector2 PositionReleventToParentPercentage;

        public Control(Vector2 in_PositionPercentageReleventToParent, Vector2 in_Size, Control in_Parent)
        {
            ParentControl = in_Parent;
            Size = in_Size;

            // A control with no parent receives its position in pixels and stores it as a fraction
            // of the back buffer: on a 1280-wide buffer an X of 640 becomes 0.5, which
            // RecalculateCenterPosition multiplies back to 640. A MenuWindow keeps the value as
            // given.
            if (in_Parent == null && !(this is MenuWindow))
            {
                Vector2 newLoc = new Vector2(in_PositionPercentageReleventToParent.X, in_PositionPercentageReleventToParent.Y);
                newLoc.X /= g_EngineSettings.GET.BB_Width;
                newLoc.Y /= g_EngineSettings.GET.BB_Height;
                in_PositionPercentageReleventToParent = newLoc;
            }

            PositionReleventToParentPercentage = in_PositionPercentageReleventToParent;

            // Sets Position only; DestRectangle stays empty until ResetDestRect runs.
            RecalculateCenterPosition();

            OnMouseLeftReleaseAnywhere += () =>
                {
                    HasHeldConsecutiveCount = 0;
                };
        }

        /// <summary>
        /// For a child, the result is the parent's center plus parent size times the fraction: a
        /// parent at (100,100) with size (200,50) and fraction (0.25,0.5) gives (150,125), and a
        /// zero fraction sits on the parent's center.
        /// </summary>
        public void RecalculateCenterPosition()
        {
            if (ParentControl == null)
            {
                if (this is MenuWindow)
                {
                    return;
                }

                Position = new Vector2(g_EngineSettings.GET.BB_Width, g_EngineSettings.GET.BB_Height) * PositionReleventToParentPercentage;
            }
            else
            {
                // Assigning through Position and then adding to _Position keeps this control's own
                // offset out of the stored value; the parent's offset is included because the
                // parent's getter adds it.
                Position = ParentControl.Position;
                _Position += ParentControl.Size * PositionReleventToParentPercentage;
            }
        }

        /// <summary>
        /// Called once per frame. Several branches return early, so at most one of the release,
        /// right click, right release, back and middle release callbacks fires per frame, in that
        /// order, and an early return also skips the hover and drag tracking further down.
        /// </summary>
        public virtual void HandleInput(GameTime in_GameTime)
        {
            // Update the time since the first click in a double click
            if (TimeSinceFirstClick < MaxDoubleClickTime)
            {
                // Counts only while under one second, so it stops just past the double-click
                // window.
                TimeSinceFirstClick += in_GameTime.GetElapsedSeconds();
            }

            if (ParentControl != null)
            {
                // When this check fails, the open and close conditions are skipped as well.
                Rectangle parentRectangle = ParentControl.DestRectangle;

                // If the Control is not actually in the containing Window. Dont handle input.
                if (!parentRectangle.Contains(this.DestRectangle.Center))
                {
                    return;
                }
            }

            bool OpenWasClosed = false;

            // Close is tested first and only while open; OnOpen is evaluated every frame, even
            // when the control is already open.
            if (OnClose != null)
            {
                if (GetIsOpen && OnClose())
                {
                    SetIsOpen = false;
                    OpenWasClosed = true;
                }
            }

            if (OnOpen != null)
            {
                // If is closed, check to see if the show condition is valid
                if (OnOpen())
                {
                    if (!GetIsOpen)
                    {
                        // If the close condition was just evaluated to false. Dont reopen this window.
                        if (!OpenWasClosed)
                        {
                            SetIsOpen = true;
                        }
                    }
                }
            }
            
            // A closed window stops here, so none of its mouse callbacks, hover or drag tracking
            // run.
            if (ControlType == ControlTypes.Window && !GetIsOpen)
            {
                return;
            }

            if (OnMouseLeftReleaseAnywhere != null)
            {
                if (g_Controller.GET.IsLeftMouseReleased)
                {
                    OnMouseLeftReleaseAnywhere();
                }
            }

            // If the mouse is located within the confines of this control.
            if (ContainsMouse())
            {
                // Determine if the user is attempting to double click
                if (OnMouseLeftDoubleClick != null &&
                    TimeSinceFirstClick > 0 &&
                    HoldTimeLeftMouse == 0 &&// So user doesn't double click on dragging a window
                    TimeSinceFirstClick < MaxDoubleClickTime &&
                    g_Controller.GET.IsButtonDown(MouseButton.LEFTMOUSE))
                {
                    // If the user double clicked. Call OnMouseLeftDoubleClick();
                    if (CanUseControl(this))
                    {
                        OnMouseLeftDoubleClick();
                    }

                    // Reset ungrabbing rock
                    TimeSinceFirstClick = 2;
                }

                // Runs after the double-click test, so a second press is measured against the
                // first press before the timer restarts at 0; CanUseControl also records this
                // control as the latest user.
                if (g_Controller.GET.IsLeftMouseDown && CanUseControl(this))
                {
                    FirstClick = g_Controller.GET.MouseStates[0].GetPosition();
                    TimeSinceFirstClick = 0;
                }

                // While the press that began inside the control stays held, frame milliseconds
                // accumulate and OnMouseLeftHold fires each time 500 is reached.
                if(OnMouseLeftHold != null && DestRectangle.Contains(FirstClick) && g_Controller.GET.IsButtonHeld(MouseButton.LEFTMOUSE, 2) && CanUseControl(this))
                {
                    HoldTimeLeftMouse += (float)in_GameTime.ElapsedGameTime.Milliseconds;

                    if(HoldTimeLeftMouse >= MaxHoldTimeMS)
                    {
                        OnMouseLeftHold();
                        HoldTimeLeftMouse = 0;

                        // Later repeats get a head start of MinHoldTimeMS times count/16, capped
                        // at 1. With a count of 4 the timer restarts at 100, so the next call
                        // comes 400 ms later; from a count of 16 it restarts at 400, giving a call
                        // every 100 ms. The first two repeats get no head start.
                        if(HasHeldConsecutiveCount > 1)
                        {
                            float Mod = (float)HasHeldConsecutiveCount / HasHeldConsecutiveCountMax;
                            if(Mod > 1)
                            {
                                Mod = 1;
                            }

                            HoldTimeLeftMouse += MinHoldTimeMS * (Mod);
                        }

                        HasHeldConsecutiveCount++;

                        // Returning skips the remaining callbacks and the hover and drag tracking
                        // for this frame.
                        return;
                    }
                }

                // Call OnMouseMiddleClick();
                if (OnMouseMiddleClick != null)
                {
                    // Also fires for controller button X.
                    if (g_Controller.GET.IsButtonDown(MouseButton.MIDDLEMOUSE) || g_Controller.GET.IsButtonDown(Button.X))
                    {
                        if (CanUseControl(this))
                        {
                            OnMouseMiddleClick();
                        }
                    }
                }

                // Fires on the same press that starts the double-click timer, so a double click
                // also gives a left-click call for each of its presses.
                if (OnMouseLeftClick != null && g_Controller.GET.IsLeftMouseDown && CanUseControl(this))
                {
                    OnMouseLeftClick();
                }

                // Fires under the same conditions as OnMouseLeftClick, right after it.
                if (OnMouseLeftClickForDaniel != null && g_Controller.GET.IsLeftMouseDown && CanUseControl(this))
                {
                    OnMouseLeftClickForDaniel();
                }

                // Returns even when CanUseControl refuses, so a left release with a handler always
                // ends this frame's handling.
                if (g_Controller.GET.IsLeftMouseReleased && OnMouseLeftRelease != null)
                {
                    if (CanUseControl(this))
                    {
                        OnMouseLeftRelease();
                    }
                    return;
                }

                if (OnMouseRightClick != null && g_Controller.GET.IsRightMouseDown)
                {
                    if (CanUseControl(this))
                    {
                        OnMouseRightClick();
                    }
                    return;
                }

                if (OnMouseRightRelease != null && g_Controller.GET.IsRightMouseReleased)
                {
                    if (CanUseControl(this))
                    {
                        OnMouseRightRelease();
                    }
                    return;
                }

                if (OnBackRelease != null)
                {
                    // Triggered by controller button B or the Backspace key while the cursor is
                    // over the control.
                    if (g_Controller.GET.IsButtonReleased(Button.B) || g_Controller.GET.IsKeyReleased(Keys.Back))
                    {
                        if (CanUseControl(this))
                        {
                            OnBackRelease();
                        }
                        return;
                    }
                }

                if (OnMiddleClickRelease != null && g_Controller.GET.IsButtonReleased(MouseButton.MIDDLEMOUSE))
                {
                    if (CanUseControl(this))
                    {
                        OnMiddleClickRelease();
                    }
                    return;
                }
            }
            else
            {
                // Leaving the control cancels any partial hold.
                HoldTimeLeftMouse = 0;
            }

            // Once the left button is no longer held, the tracked press and any drag are dropped.
            if (!g_Controller.GET.IsButtonHeld(MouseButton.LEFTMOUSE, 1))
            {
                HoldTimeLeftMouse = 0;
                FirstClick = new Vector2(-1, -1);
                IsDragging = false;
            }

            if (ContainsMouse())
            {
                // OnMouseHover runs on frames after the first one inside; OnMouseEnterRect runs on
                // the first frame, and on later frames too when OnMouseHover is null.
                if (PreviouslyContainedMouse && OnMouseHover != null)
                {
                    OnMouseHover();
                }
                else if (OnMouseEnterRect != null)
                {
                    OnMouseEnterRect();
                }

                PreviouslyContainedMouse = true;
            }
            else
            {
                // Just left
                if (PreviouslyContainedMouse && OnMouseExitRect != null)
                {
                    // Fires once, on the first frame outside after being inside.
                    OnMouseExitRect();
                }

                PreviouslyContainedMouse = false;
            }

            if (IsDragging == false)
            {
                // A drag starts only after the press frame, while the button stays held, when the
                // press began inside the control and the cursor is now more than DragDist from it.
                if (g_Controller.GET.IsLeftMouseDown == false && g_Controller.GET.IsButtonHeld(MouseButton.LEFTMOUSE, 2) &&
                    DestRectangle.Contains(FirstClick) &&
                    Vector2.Distance(FirstClick, g_Controller.GET.MouseStates[0].GetPosition()) > DragDist)
                {
                    IsDragging = true;
                }
            }
            else
            {
                if (!g_Controller.GET.IsButtonHeld(MouseButton.LEFTMOUSE, 2))
                {
                    IsDragging = HasDragged = false;
                }
                else
                {
                    // HasDragged limits OnDrag to one call per drag; both flags clear when the
                    // button is released.
                    if (OnDrag != null && HasDragged == false)
                    {
                        OnDrag();
                        HasDragged = true;
                    }
                }
            }

            if (g_Controller.GET.IsLeftMouseReleased)
            {
                IsDragging = HasDragged = false;
                FirstClick = new Vector2(-1, -1);
            }
        }

        private bool PreviouslyContainedMouse = false;

        /// <summary>
        /// Keeps OpenTime counting while open and at zero while closed; GetOpenTime, the render
        /// delegates and CanUseControl read it, and OnControlUpdate runs only while open.
        /// </summary>
        public virtual void Update(GameTime in_GameTime)
        {
            if (GetIsOpen)
            {
                OpenTime += in_GameTime.GetElapsedSeconds();
            }
            else
            {
                OpenTime = 0;
            }

            if (OnControlUpdate != null)
            {
                if (GetIsOpen)
                {
                    OnControlUpdate(in_GameTime);
                }
            }
        }

        // Controls can override this function to add custom rendering;
        public virtual void RenderBackground(GameTime in_GameTime)
        {
            if (OnBackgroundRender != null)
            {
                OnBackgroundRender(
                    Title,
                    DestRectangle,
                    GetIsOpen,
                    GetOpenTime,
                    in_GameTime
                );
            }
        }

        // Controls can override this function to add custom rendering;
        public virtual void RenderMiddleground(GameTime in_GameTime)
        {
            if (OnMiddlegroundRender != null)
            {
                OnMiddlegroundRender(
                    Title,
                    DestRectangle,
                    GetIsOpen,
                    GetOpenTime,
                    in_GameTime
                );
            }
        }

        // Controls can override this function to add custom rendering;
        public virtual void RenderForeground(GameTime in_GameTime)
        {
            if (OnForegroundRender != null)
            {
                OnForegroundRender(
                    Title,
                    DestRectangle,
                    GetIsOpen,
                    GetOpenTime,
                    in_GameTime
                );
            }
        }

        // Controls can override this function to add custom rendering;
        public virtual void PostRender(GameTime in_GameTime)
        {
            if (OnPostRender != null)
            {
                // A hint set through SetHoverHint replaces Title as the text given to the
                // post-render delegate.
                if(HasHoverHintText)
                {
                    OnPostRender(
                        HoverHintText,
                        DestRectangle,
                        GetIsOpen,
                        GetOpenTime,
                        in_GameTime
                    );
                }
                else
                {
                    OnPostRender(
                        Title,
                        DestRectangle,
                        GetIsOpen,
                        GetOpenTime,
                        in_GameTime
                    );
                }
            }
        }

        /// <summary>
        /// Closes the control.
        /// </summary>
        public void CloseControl()
        {
            SetIsOpen = false;
        }

        /// <summary>
        /// Opens the control.
        /// </summary>
        public void OpenControl()
        {
            SetIsOpen = true;
        }

        /// <summary>
        /// Toggles the control between being open and closed.
        /// </summary>
        public void ToggleOpenOrClosed()
        {
            // Goes through SetIsOpen, so DoOnOpen or DoOnClose runs.
            SetIsOpen = !GetIsOpen;
        }

        /// <summary>
        /// Determines whether this instance [can use control] the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public static bool CanUseControl(Control control)
        {
            // Not very nice but it fixes a problem. Don't handle input if parent was just opened!
            if (control.ParentControl != null)
            {
                // GetOpenTime is zero while the parent is closed, so children of a closed parent
                // are refused as well.
                if (control.ParentControl.GetOpenTime < 0.15f)
                {
                    return false;
                }
            }

            // Returns false when the list holds any entry with another ID; an empty list, or one
            // holding only this control's ID, lets the control through. With entries [3], control
            // 5 is refused and control 3 is accepted.
            foreach (IDWITHTIME id in RecentlyInteractedIDs)
            {
                if (id.ID != control.id)
                {
                    return false;
                }
            }

            // Each successful check records the use, moving this ID to the end of the list with
            // TIME reset to 0.
            RecordControlUse(control.id);

            return true;
        }

        private static void RecordControlUse(int in_ID)
        {
            for (int i = 0; i < RecentlyInteractedIDs.Count; i++)
            {
                if (RecentlyInteractedIDs[i].ID == in_ID)
                {
                    RecentlyInteractedIDs.RemoveAt(i);
                    // Stepping back after RemoveAt re-examines the element that moved into index
                    // i, so adjacent duplicates are all removed.
                    i--;
                }
            }

            RecentlyInteractedIDs.Add(new IDWITHTIME{ ID = in_ID, TIME = 0});
        }

        public void SetHoverHint(string in_HoverHint)
        {
            HoverHintText = in_HoverHint;
            HasHoverHintText = true;
        }

        /// <summary>
        /// Resets the dest rect.
        /// </summary>
        public virtual void ResetDestRect()
        {
            // Divide size by two to place it so that the Destination rectangle's center is the position.
            DestRectangle = new Rectangle((int)Math.Round(Position.X - (Size.X / 2), 0), (int)Math.Round(Position.Y - (Size.Y / 2), 0), (int)Math.Round(Size.X), (int)Math.Round(Size.Y));
        }

        public bool ContainsMouse()
        {
            Vector2 mousePosition = g_Controller.GET.MousePositionOnScreen;
            // Coordinates are truncated to whole pixels; Rectangle.Contains counts the left and
            // top edges as inside but not the right and bottom.
            return DestRectangle.Contains(new Point((int)mousePosition.X, (int)mousePosition.Y));
        }

        public bool ContainsFirstClickPoint()
        {
            return DestRectangle.Contains(new Point((int)FirstClick.X, (int)FirstClick.Y));
        }

        public bool ContainsPoint(Point in_Point)
        {
            return DestRectangle.Contains(in_Point);
        }

        /// <summary>
        /// Delegates are combined, so several render calls can share a layer and run in the order
        /// attached; any other layer value is ignored.
        /// </summary>
        public virtual void AttatchRendering(ControlRender in_RenderCall, RenderingLayer in_Layer)
        {
            switch (in_Layer)
            {
                case RenderingLayer.Foreground:
                    OnForegroundRender += in_RenderCall;
                    break;
                case RenderingLayer.Middleground:
                    OnMiddlegroundRender += in_RenderCall;
                    break;
                case RenderingLayer.Background:
                    OnBackgroundRender += in_RenderCall;
                    break;
                case RenderingLayer.PostWindow:
                    OnPostRender += in_RenderCall;
                    break;

                default:
                    break;
            }
        }

        public virtual void Dispose()
        {
            
        }
    }
}
