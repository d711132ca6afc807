/*
 * A menu window control that owns a fixed grid of MenuButton cells plus an open-ended list of
 * other child controls, lays the grid out inside its own rectangle and passes input, update and
 * render calls on to them. Constructors size and place the window, either from a MenuManager
 * preset or from a given point, then build the grid. Move, RecenterElements,
 * ResetMenuButtonPositions and Reposition later shift or re-lay the children. HandleInput lets the
 * D-pad push the controller's shared mouse position by about one button per press, using the Index
 * that Update records from whichever button has the mouse. Grid buttons are only updated and drawn
 * while their rectangle overlaps the window's, and each layered render pass clips to the window
 * through the graphics device's scissor rectangle.
 */
namespace Peldeza.UI
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    using System.Collections.Generic;

    using Peldeza.Engine;
    using Peldeza.MathHelpers;
    using Peldeza.Helpers;

    /// <summary>
    /// ButtonArray is indexed [column, row]. ArrayBounds and ArraySize hold the same column and row
    /// counts, and every constructor path sets them together.
    /// </summary>
    public class MenuWindow : Control
    {
        /// <summary>
        /// Fraction of a button's width or height that one D-pad step moves the mouse. HandleInput
        /// sets it to zero at grid edges and doubles it to 1.8 when stepping off the top or bottom
        /// row toward another window.
        /// </summary>
        public const float DpadStrength = .9f;
        /// <summary>
        /// When true, the background, middleground and foreground passes clip drawing to
        /// DestRectangle. RenderBackground sets it false if assigning the scissor rectangle throws,
        /// and from then on every pass clips to the full back buffer instead.
        /// </summary>
        public bool Scizzor = true;
        public Vector2 ChildButtonSize;
        /// <summary>
        /// Target that Update eases every grid button's PositionOffset toward on each frame while
        /// open, so changing it makes all grid buttons drift to the new offset over several frames.
        /// </summary>
        public Vector2 ChildLerpPosition = Vector2.Zero;
        /// <summary>
        /// Chooses the layout used by ResetMenuButtonPositions and RecenterElements: true centres
        /// the grid on Position, false lines columns up from the window's left edge with scaled
        /// offsets. It is readonly, so only constructors can set it.
        /// </summary>
        private readonly bool ButtonArrayHorizontalCentered = true;
       
        /// <summary>
        /// Set only when a Left, Center or Right preset picks the position; Custom placement leaves
        /// it at its default.
        /// </summary>
        private Vector2 OriginalPosition;
        /// <summary>
        /// Column and row of the button that last reported HasMouse in Update. HandleInput uses it
        /// to stop D-pad movement at the grid edges.
        /// </summary>
        protected Point Index = Point.Zero;
        protected Point ArrayBounds;

        protected Point ArraySize;

        public Vector2 ScaleToScreenHackForBelt;
        public Vector2 PositionReleventToScreenCoordHackForBelt;

        /// <summary>
        /// Every constructor path fills each cell with a MenuButton.
        /// </summary>
        public MenuButton[,] ButtonArray = null;
        /// <summary>
        /// Extra child controls added from outside. They receive the same open, input, update,
        /// render and dispose calls as the grid, but are never laid out here or culled against the
        /// window.
        /// </summary>
        public List<Control> ButtonList = null;
        public byte ButtonListIndex = 0x00;
        /// <summary>
        /// True after SetIsOpen(false), and cleared again by opening or by the next left-button
        /// release seen in HandleInput. While it is set, HandleInput does nothing else.
        /// </summary>
        protected bool Disable = false;

        /// <summary>
        /// TakeMouse windows close themselves when the Back game input is pressed.
        /// </summary>
        protected WindowFocusType FocusType = WindowFocusType.TakeMouse;

        public MenuWindowPosition PositionType;
        /// <summary>
        /// Refreshed from ContainsMouse on each HandleInput call that gets past the Disable and
        /// closed checks. D-pad navigation only runs while it is true.
        /// </summary>
        protected bool WindowContainsMouse = false;

        /// <summary>
        /// Disposes list children first, then grid buttons, then the window itself.
        /// </summary>
        public override void Dispose()
        {
            foreach (Control Child in this.ButtonList)
            {
                Child.Dispose();
            }

            foreach (MenuButton Child in this.ButtonArray)
            {
                Child.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Preset-placed window sized to fit the grid exactly: width is columns × (button width +
        /// margin) + margin, and height likewise. For 3 columns of 100-wide buttons and a margin of
        /// 10 that is 3 × 110 + 10 = 340, leaving one margin at each edge and between buttons.
        /// </summary>
        public MenuWindow(
            string in_Title,
            MenuWindowPosition in_WindowPositionType,
            int in_HorizontalButtons, int in_VerticalButtons,
            WindowFocusType in_FocusType,
            Vector2 in_ButtonSize, Control in_Parent)
            : base(Vector2.One, new Vector2(in_HorizontalButtons * (in_ButtonSize.X + MenuManager.ButtonMargin), in_VerticalButtons * (in_ButtonSize.Y + MenuManager.ButtonMargin)) + (new Vector2(MenuManager.ButtonMargin)), in_Parent)
        {
            // The custom position is passed as zero; preset types never read it.
            MenuWindow_Inner(in_Title, in_WindowPositionType, Vector2.Zero,
            in_HorizontalButtons, in_VerticalButtons,
            in_FocusType,
            in_ButtonSize);
        }

        /// <summary>
        /// Same grid-fitting size as the preset constructor, but centred on the given point.
        /// </summary>
        public MenuWindow(
                string in_Title,
                Vector2 CustomWindowPosition,
                int in_HorizontalButtons, int in_VerticalButtons,
                WindowFocusType in_FocusType,
                Vector2 in_ButtonSize, Control in_Parent)
            : base(Vector2.One, new Vector2(in_HorizontalButtons * (in_ButtonSize.X + MenuManager.ButtonMargin), in_VerticalButtons * (in_ButtonSize.Y + MenuManager.ButtonMargin)) + (new Vector2(MenuManager.ButtonMargin)), in_Parent)
        {
            MenuWindow_Inner(in_Title,
                MenuWindowPosition.Custom,
                CustomWindowPosition,
                in_HorizontalButtons, in_VerticalButtons,
                in_FocusType,
                in_ButtonSize);
        }

        /// <summary>
        /// Shared setup for the grid-fitting constructors. It picks Position, refreshes the
        /// destination rectangle, records sizes and focus type, then creates each button already
        /// placed on the grid.
        /// </summary>
        private void MenuWindow_Inner(string in_Title,
                MenuWindowPosition in_WindowPositionType,
                Vector2 in_CustomWindowPosition,
                int in_HorizontalButtons, int in_VerticalButtons,
                WindowFocusType in_FocusType,
                Vector2 in_ButtonSize
                )
        {
            PositionType = in_WindowPositionType;

            // Preset positions come from MenuManager and are also kept in OriginalPosition; Custom
            // uses the caller's point.
            switch (this.PositionType)
            {
                case MenuWindowPosition.Left:
                    this.Position = this.OriginalPosition = MenuManager.GET.LeftSideWindowPosition;
                    break;
                case MenuWindowPosition.Center:
                    this.Position = this.OriginalPosition = MenuManager.GET.CenterWindowPosition;
                    break;
                case MenuWindowPosition.Right:
                    this.Position = this.OriginalPosition = MenuManager.GET.RightSideWindowPosition;
                    break;
                case MenuWindowPosition.Custom:
                    this.Position = in_CustomWindowPosition;
                    break;
                default:
                    break;
            }

            // Runs once Position is final, so DestRectangle matches it before the children are
            // placed.
            ResetDestRect();

            this.ChildButtonSize = in_ButtonSize;

            this.ControlType = ControlTypes.Window;
            this.Title = in_Title;

            this.ButtonList = new List<Control>();

            this.ArraySize = new Point(in_HorizontalButtons, in_VerticalButtons);


            this.FocusType = in_FocusType;
            this.ButtonArray = new MenuButton[in_HorizontalButtons, in_VerticalButtons];
            this.ArrayBounds = new Point(in_HorizontalButtons, in_VerticalButtons);


            // Buttons are laid out from the window's top-left corner, treating Position as the
            // window centre. Example: a window at (500, 300) sized 340 × 120 for a 3 × 1 grid of
            // 100 × 100 buttons with margin 10 gives TopLeft (330, 240). Cell (0,0) is then
            // centred at (390, 300), cell (1,0) at (500, 300) and cell (2,0) at (610, 300).
            Vector2 TopLeft = this.Position - (this.Size / 2);
            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    Vector2 ChildPosition = new Vector2(MenuManager.ButtonMargin) + (in_ButtonSize / 2);
                    ChildPosition.X += X * (in_ButtonSize.X + MenuManager.ButtonMargin);
                    ChildPosition.Y += Y * (in_ButtonSize.Y + MenuManager.ButtonMargin);

                    ChildPosition = TopLeft + ChildPosition;

                    this.ButtonArray[X, Y] = new MenuButton(ChildPosition, in_ButtonSize, this, ButtonSize.Big);
                }
            }

        }

        /// <summary>
        /// Window with an explicit size and position. Placement goes through MenuWindow_Inner,
        /// whose top-left-based layout does not read the centring flag stored just before it.
        /// </summary>
        public MenuWindow(
          string in_Title,
          Vector2 in_WindowPosition, Vector2 in_Size,
          int in_HorizontalButtons, int in_VerticalButtons,
          WindowFocusType in_FocusType,
          Vector2 in_ButtonSize,
          bool in_ButtonArrayHorizontalCentered, Control in_Parent)
            : base(Vector2.One, in_Size, in_Parent)
        {
            this.ButtonArrayHorizontalCentered = in_ButtonArrayHorizontalCentered;
            MenuWindow_Inner(in_Title, MenuWindowPosition.Custom, in_WindowPosition, in_HorizontalButtons, in_VerticalButtons, in_FocusType, in_ButtonSize);
        }

        /// <summary>
        /// Explicit-size window placed by preset. Buttons are created at zero and positioned
        /// afterwards by ResetMenuButtonPositions, which does honour the centring flag.
        /// </summary>
        public MenuWindow(
            string in_Title,
            MenuWindowPosition in_WindowPositionType,
            Vector2 in_Size,
            int in_HorizontalButtons, int in_VerticalButtons,
            WindowFocusType in_FocusType,
            Vector2 in_ButtonSize,
            bool in_ButtonArrayHorizontalCentered, Control in_Parent)
            : base(Vector2.One, in_Size, in_Parent)
        {

            PositionType = in_WindowPositionType;
            // Preset positions come from MenuManager here as in MenuWindow_Inner.
            switch (this.PositionType)
            {
                case MenuWindowPosition.Left:
                    this.Position = this.OriginalPosition = MenuManager.GET.LeftSideWindowPosition;
                    break;
                case MenuWindowPosition.Center:
                    this.Position = this.OriginalPosition = MenuManager.GET.CenterWindowPosition;
                    break;
                case MenuWindowPosition.Right:
                    this.Position = this.OriginalPosition = MenuManager.GET.RightSideWindowPosition;
                    break;

            }

            // DestRectangle must be current before ResetMenuButtonPositions runs, because its
            // left-aligned layout reads DestRectangle.X.
            ResetDestRect();

            this.ButtonArrayHorizontalCentered = in_ButtonArrayHorizontalCentered;
            this.PositionType = in_WindowPositionType;
            this.ChildButtonSize = in_ButtonSize;

            this.ControlType = ControlTypes.Window;
            this.Title = in_Title;

            this.ButtonList = new List<Control>();

            this.ArraySize = new Point(in_HorizontalButtons, in_VerticalButtons);


            this.FocusType = in_FocusType;
            this.ButtonArray = new MenuButton[in_HorizontalButtons, in_VerticalButtons];
            this.ArrayBounds = new Point(in_HorizontalButtons, in_VerticalButtons);


            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    this.ButtonArray[X, Y] = new MenuButton(Vector2.Zero, in_ButtonSize, this, ButtonSize.Big);
                }
            }

            // Places every button according to ButtonArrayHorizontalCentered, now that Position,
            // Size and ChildButtonSize are all set.
            ResetMenuButtonPositions();
        }

        /// <summary>
        /// Opening clears Disable and closing sets it. The open state is pushed to every grid
        /// button and list child before the base control receives it.
        /// </summary>
        public override bool SetIsOpen
        {
            set
            {
                this.Disable = !value;
                for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
                {
                    for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                    {
                        this.ButtonArray[X, Y].SetIsOpen = value;
                    }
                }


                for (int T = 0; T < this.ButtonList.Count; T++)
                {
                    this.ButtonList[T].SetIsOpen = value;
                }

                //Moved mouse to center of screen
                Vector2 CenterOfScreen = new Vector2(g_EngineSettings.GET.BB_Center.ToPoint().X, g_EngineSettings.GET.BB_Center.ToPoint().Y);
                // The back buffer centre, already rounded to whole pixels by ToPoint, goes both to
                // the controller's tracked mouse position and to the real cursor, so the two
                // agree. This happens on open and on close alike.
                g_Controller.GET.MousePositionOnScreen = CenterOfScreen;
                Mouse.SetPosition((int)CenterOfScreen.X, (int)CenterOfScreen.Y);

                base.SetIsOpen = value;
            }
        }


        public Point GetArraySize
        {
            get { return this.ArraySize; }
        }

        public WindowFocusType GetFocusType
        {
            get { return this.FocusType; }
        }

        /// <summary>
        /// Returns the value from the last HandleInput call that reached the containment test, not
        /// a live check.
        /// </summary>
        public bool GetContainsMouse
        {
            get { return this.WindowContainsMouse; }
        }

        /// <summary>
        /// Shifts the window and every child by the same amount and refreshes each destination
        /// rectangle. Unlike RecenterElements, this keeps the current layout and leaves each
        /// button's PositionOffset untouched.
        /// </summary>
        public void Move(Vector2 in_AmmountToMoveBy)
        {
            this.Position += in_AmmountToMoveBy;
            ResetDestRect();
            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    if (ButtonArray[X, Y] != null)
                    {
                        this.ButtonArray[X, Y].Position += in_AmmountToMoveBy;
                        this.ButtonArray[X, Y].ResetDestRect();
                    }
                }
            }

            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].Position += in_AmmountToMoveBy;
                this.ButtonList[T].ResetDestRect();
            }
        }

        /// <summary>
        /// Re-lays the grid from the current Position and Size, skipping empty cells. Its
        /// left-aligned branch differs from ResetMenuButtonPositions: it has no extra column-group
        /// gap and no scaled vertical offset, but it adds half a button width in X.
        /// </summary>
        public void RecenterElements()
        {
            ResetDestRect();
            // Same ButtonArrayLocation arithmetic as ResetMenuButtonPositions. Size is subtracted
            // and added back, so the result depends only on Position and the grid dimensions.
            Vector2 ButtonArrayLocation = this.Position - (this.Size / 2);
            Vector2 DimentionSize = new Vector2(this.ArraySize.X * (this.ChildButtonSize.X + MenuManager.ButtonMargin),
                                                this.ArraySize.Y * (this.ChildButtonSize.Y + MenuManager.ButtonMargin));
            DimentionSize /= 2;
            DimentionSize -= new Vector2(MenuManager.ButtonMargin * 2);

            Vector2 NegativeSpace = (this.Size / 2) - DimentionSize;
            ButtonArrayLocation += NegativeSpace;
            ButtonArrayLocation += (ChildButtonSize / 2 - new Vector2(MenuManager.ButtonMargin));


            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    if (this.ButtonArray[X, Y] == null)
                    {
                        continue;
                    }
                    Vector2 ChildPosition = new Vector2(MenuManager.ButtonMargin) + (this.ChildButtonSize / 2);
                    // Both components are overwritten here, so each cell starts at its index times
                    // the pitch (button size plus margin), and the branch below adds the origin.
                    ChildPosition.X = X * (ChildButtonSize.X + MenuManager.ButtonMargin);
                    ChildPosition.Y = Y * (ChildButtonSize.Y + MenuManager.ButtonMargin);

                    if (ButtonArrayHorizontalCentered == true)
                    {
                        ChildPosition += ButtonArrayLocation;
                    }
                    else
                    {
                        // Left-aligned layout: rows still follow ButtonArrayLocation.Y plus half a
                        // button. Columns start one margin plus half a button in from
                        // DestRectangle.X, plus an offset scaled by the screen's horizontal scale.
                        ChildPosition.Y += ButtonArrayLocation.Y;
                        ChildPosition.X += MenuManager.ButtonMargin;

                        ChildPosition.X += this.DestRectangle.X;
                        ChildPosition.X += ChildButtonSize.X / 2;
                        ChildPosition.X += 91.33f * g_EngineSettings.ScreenScaleX();


                        ChildPosition.Y += (ChildButtonSize.Y / 2);
                    }
                    this.ButtonArray[X, Y].Position = ChildPosition;
                    this.ButtonArray[X, Y].ResetDestRect();
                }
            }


            // List children are not moved; only their rectangles are refreshed from their own
            // positions.
            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].ResetDestRect();
            }

        }

        /// <summary>
        /// Places every grid cell from the current Position, Size and ChildButtonSize, overwriting
        /// earlier positions.
        /// </summary>
        public void ResetMenuButtonPositions()
        {
            // ButtonArrayLocation works out to Position − columns × pitch / 2 + margin + half a
            // button, with Size cancelling out. Example: Position.X 500, three 100-wide columns,
            // margin 10 gives 500 − 165 + 10 + 50 = 395, so centres land at 395, 505 and 615.
            Vector2 ButtonArrayLocation = this.Position - (Size / 2);
            Vector2 DimentionSize = new Vector2(this.ArraySize.X * (this.ChildButtonSize.X + MenuManager.ButtonMargin),
                                                this.ArraySize.Y * (this.ChildButtonSize.Y + MenuManager.ButtonMargin));
            DimentionSize /= 2;
            DimentionSize -= new Vector2(MenuManager.ButtonMargin * 2);

            Vector2 NegativeSpace = (Size / 2) - DimentionSize;
            ButtonArrayLocation += NegativeSpace;
            ButtonArrayLocation += (ChildButtonSize / 2 - new Vector2(MenuManager.ButtonMargin));


            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    Vector2 ChildPosition = new Vector2(MenuManager.ButtonMargin) + (ChildButtonSize / 2);
                    ChildPosition.X = X * (ChildButtonSize.X + MenuManager.ButtonMargin);
                    ChildPosition.Y = Y * (ChildButtonSize.Y + MenuManager.ButtonMargin);

                    if (ButtonArrayHorizontalCentered == false)
                    {
                        // Integer division adds one extra pitch for each full group of nine
                        // columns: columns 0 to 8 get none and 9 to 17 get one. With pitch 110,
                        // column 9 starts at 9 × 110 + 110 = 1100 before the offsets.
                        ChildPosition.X += X / 9 * (ChildButtonSize.X + MenuManager.ButtonMargin);

                        // Columns are measured from the window's left edge plus an offset scaled
                        // by the screen's horizontal scale. The vertical offset below is scaled by
                        // the same horizontal factor.
                        ChildPosition.X += this.DestRectangle.X;
                        ChildPosition.X += 91.33f * g_EngineSettings.ScreenScaleX(); //Goes to the middle of window
                        //Magic number stuff lol

                        ChildPosition.Y += (ChildButtonSize.Y / 2 + 8.67f * g_EngineSettings.ScreenScaleX());

                    }
                    // Exactly one branch runs. Centred cells add the whole origin; left-aligned
                    // cells take only its Y and one margin in X.
                    if (ButtonArrayHorizontalCentered == true)
                    {
                        ChildPosition += ButtonArrayLocation;
                    }
                    else
                    {
                        ChildPosition.Y += ButtonArrayLocation.Y;
                        ChildPosition.X += MenuManager.ButtonMargin;
                    }
                    this.ButtonArray[X, Y].Position = ChildPosition;
                    this.ButtonArray[X, Y].ResetDestRect();
                }
            }
        }


        /// <summary>
        /// Order matters: the Disable and closed checks come first, then Back-to-close, mouse
        /// containment, child input and D-pad movement, with the base control last.
        /// </summary>
        public override void HandleInput(GameTime in_GameTime)
        {
            if (Disable == true)
            {
                // Disable clears on the first call where the left button is reported released, and
                // that call still returns without handling input.
                if (g_Controller.GET.IsLeftMouseReleased == true)
                {
                    Disable = false;
                }

                return;
            }
            // Closed windows still let the base control handle input.
            if (this.GetIsOpen == false)
            {
                base.HandleInput(in_GameTime);
                return; //Window is not supposed to exist
            }

            if (this.GetFocusType == WindowFocusType.TakeMouse)
            {
                if (g_Controller.GET.IsGameInputPressed(GameInputType.Back) == true)
                {
                    // Returns at once, so children get no input on the closing frame.
                    this.CloseControl();
                    return;
                }
            }

            if (ContainsMouse() == true)
            {
                WindowContainsMouse = true;
            }
            else
            {
                WindowContainsMouse = false;
            }

            for (int X = 0; X < this.ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < this.ArrayBounds.Y; Y++)//y for row
                {
                    this.ButtonArray[X, Y].HandleInput(in_GameTime);
                }
            }

            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].HandleInput(in_GameTime);
            }


            // Each D-pad step moves the shared mouse position by the button size times the step
            // factor, for example 0.9 × 100 = 90 pixels for 100-high buttons. Steps past a grid
            // edge are zero.
            if (WindowContainsMouse == true)
            {
                float MoveUp = DpadStrength;
                float MoveDown = DpadStrength;

                float MoveLeft = DpadStrength;
                float MoveRight = DpadStrength;

                bool IsIndexOnTopRow = Index.Y == 0;
                bool IsIndexOnBottomRow = Index.Y == (ArrayBounds.Y - 1);

                // On the top row, stepping up is blocked when MenuManager's highest window Y is
                // not smaller than this window's Y. Otherwise the step doubles to 1.8 button
                // heights.
                if (IsIndexOnTopRow)
                {
                    Vector2 HighestWindowPosition = MenuManager.GET.GetHighestWindowPosition();
                    if (HighestWindowPosition.Y >= this.Position.Y)
                    {
                        MoveUp = 0;
                    }
                    else
                    {
                        MoveUp *= 2;
                    }
                }
                // Mirror of the top-row rule, using MenuManager's lowest window position for
                // downward steps.
                if (IsIndexOnBottomRow)
                {
                    if (MenuManager.GET.GetlowestWindowPosition().Y <= this.Position.Y)
                    {
                        MoveDown = 0;
                    }
                    else
                    {
                        MoveDown *= 2;
                    }
                }

                // Left and right steps never leave the grid; with a single column both are zero.
                if (Index.X == 0)
                {
                    MoveLeft = 0;
                }
                if (Index.X == (ArrayBounds.X - 1))
                {
                    MoveRight = 0;
                }

                // Each direction is tested on its own, so diagonal presses move both axes in one
                // call.
                if (g_Controller.GET.IsButtonDown(Button.DUP))
                {
                    g_Controller.GET.MousePositionOnScreen.Y -= ChildButtonSize.Y * MoveUp;
                }
                if (g_Controller.GET.IsButtonDown(Button.DDOWN))
                {
                    g_Controller.GET.MousePositionOnScreen.Y += ChildButtonSize.Y * MoveDown;
                }

                if (g_Controller.GET.IsButtonDown(Button.DLEFT))
                {
                    g_Controller.GET.MousePositionOnScreen.X -= ChildButtonSize.X * MoveLeft;
                }
                if (g_Controller.GET.IsButtonDown(Button.DRIGHT))
                {
                    g_Controller.GET.MousePositionOnScreen.X += ChildButtonSize.X * MoveRight;
                }
            }

            base.HandleInput(in_GameTime);
        }


        public override void Update(GameTime in_GameTime)
        {
            // base.Update runs even for closed windows; the rest only runs while the window is
            // open.
            base.Update(in_GameTime);
            if (GetIsOpen == false)
            {
                return; //Window is not supposed to exist
            }

            for (int X = 0; X < ArrayBounds.X; X++)
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)
                {
                    // Each button's PositionOffset is tweened toward ChildLerpPosition with a rate
                    // of 2 + distance × elapsed seconds × 6. At 60 frames per second, a button 100
                    // units away gets 2 + 100 × 1/60 × 6 = 12, so far buttons close the gap
                    // faster.
                    Vector2 Offset = ButtonArray[X, Y].PositionOffset;
                    float Distance = Vector2.Distance(ChildLerpPosition, Offset);
                    PeldezaMath.TweenTowards(ref Offset, ChildLerpPosition, 2 + Distance * in_GameTime.GetElapsedSeconds() * 6.0f);
                    ButtonArray[X, Y].PositionOffset = Offset;
                }
            }

            // The offset easing above keeps running during this delay; only button updates and
            // hover tracking wait.
            if (this.OpenTime < 0.150)//Stop doing input until window is open
            {
                return;
            }


            for (int X = 0; (X < this.ArrayBounds.X); X++)//x for column
            {
                for (int Y = 0; (Y < this.ArrayBounds.Y); Y++)//y for row
                {
                    // Buttons whose rectangle does not overlap the window's are neither updated
                    // nor able to set Index. When several report HasMouse, the last one in
                    // column-major order wins.
                    if (DestRectangle.Intersects(ButtonArray[X, Y].GetDestRect))
                    {
                        ButtonArray[X, Y].Update(in_GameTime);
                        if (ButtonArray[X, Y].HasMouse)
                        {
                            Index = new Point(X, Y);
                        }
                    }
                }
            }

            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].Update(in_GameTime);
            }

        }

        /// <summary>
        /// Draws the window and its overlapping grid buttons, clipped to DestRectangle when Scizzor
        /// is on; list children are drawn without the overlap test.
        /// </summary>
        public override void RenderBackground(GameTime in_GameTime)
        {
            if (GetIsOpen == false)
            {
                return; //Window is not supposed to exist
            }


            // If assigning the scissor rectangle throws here, Scizzor is turned off for good and
            // later passes fall back to the full back buffer. The other passes swallow the same
            // failure without changing the flag.
            try
            {
                if (Scizzor == true)
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = DestRectangle;
                }
                else
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = g_EngineSettings.GET.BB_FullScreenRect;
                }
            }
            catch
            {
                //Sorry, i cant make rectangle, idk
                Scizzor = false;
            }
            base.RenderBackground(in_GameTime);
            for (int X = 0; X < ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)//y for row
                {
                    if (DestRectangle.Intersects(ButtonArray[X, Y].GetDestRect))
                    {
                        ButtonArray[X, Y].RenderBackground(in_GameTime);
                    }
                }
            }
            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].RenderBackground(in_GameTime);
            }
        }
        /// <summary>
        /// Same clipping and culling as RenderBackground, but a failed scissor assignment is
        /// ignored and Scizzor keeps its value.
        /// </summary>
        public override void RenderMiddleground(GameTime in_GameTime)
        {
            if (GetIsOpen == false)
            {
                return; //Window is not supposed to exist
            }
            try
            {
                if (Scizzor == true)
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = DestRectangle;
                }
                else
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = g_EngineSettings.GET.BB_FullScreenRect;
                }
            }
            catch
            {
            }
            base.RenderMiddleground(in_GameTime);
            for (int X = 0; X < ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)//y for row
                {
                    if (DestRectangle.Intersects(ButtonArray[X, Y].GetDestRect))
                    {
                        ButtonArray[X, Y].RenderMiddleground(in_GameTime);
                    }
                }
            }

            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].RenderMiddleground(in_GameTime);
            }

        }
        /// <summary>
        /// Foreground pass with the same clipping and culling as the middleground pass.
        /// </summary>
        public override void RenderForeground(GameTime in_GameTime)
        {
            if (GetIsOpen == false)
            {
                return; //Window is not supposed to exist
            }

            try
            {
                if (Scizzor == true)
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = DestRectangle;
                }
                else
                {
                    PeldezaGame.GET.GraphicsDevice.ScissorRectangle = g_EngineSettings.GET.BB_FullScreenRect;
                }
            }
            catch
            {
            }

            base.RenderForeground(in_GameTime);
            for (int X = 0; X < ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)//y for row
                {
                    if (DestRectangle.Intersects(ButtonArray[X, Y].GetDestRect))
                    {
                        ButtonArray[X, Y].RenderForeground(in_GameTime);
                    }
                }
            }
            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].RenderForeground(in_GameTime);
            }
        }
        /// <summary>
        /// Sets no scissor rectangle of its own. Grid buttons are still culled by overlap with the
        /// window, but list children are not.
        /// </summary>
        public override void PostRender(GameTime in_GameTime)
        {
            if (GetIsOpen == false)
            {
                return; //Window is not supposed to exist
            }
            base.PostRender(in_GameTime);

            for (int X = 0; X < ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)//y for row
                {
                    if (DestRectangle.Intersects(ButtonArray[X, Y].GetDestRect))
                    {
                        ButtonArray[X, Y].PostRender(in_GameTime);
                    }
                }
            }
            for (int T = 0; T < this.ButtonList.Count; T++)
            {
                this.ButtonList[T].PostRender(in_GameTime);
            }

        }

        /// <summary>
        /// Gives the window one renderer and every grid button another, both on the same layer.
        /// ButtonList children get no renderer from this method.
        /// </summary>
        public virtual void AttatchRendering(ControlRender in_WindowRender, ControlRender in_ButtonRender, RenderingLayer in_Layer)
        {
            AttatchRendering(in_WindowRender, in_Layer);//passes the render to my base
            for (int X = 0; X < ArrayBounds.X; X++)//x for column
            {
                for (int Y = 0; Y < ArrayBounds.Y; Y++)//y for row
                {
                    ButtonArray[X, Y].AttatchRendering(in_ButtonRender, in_Layer);
                }
            }
        }

        /// <summary>
        /// Places the window at (344, 298) in a 1280 × 720 layout scaled to the back buffer. At
        /// 1920 × 1080 the scale is 1.5, giving (516, 447). RecenterElements then re-lays the grid
        /// around the new position.
        /// </summary>
        public void Reposition()
        {
            Vector2 ratio = new Vector2(1280.0f / g_EngineSettings.GET.BB_FullScreenRect.Width, 720.0f / g_EngineSettings.GET.BB_FullScreenRect.Height);
            Vector2 DefaultRatioScale = Vector2.One / ratio;
            Position = new Vector2(344, 298) * DefaultRatioScale;
            RecenterElements();
        }
    }
}
