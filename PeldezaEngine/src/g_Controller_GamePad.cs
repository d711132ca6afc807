/*
 * Reads the game pad once per frame into a history and answers button, trigger and stick queries
 * by comparing the newest entry, index 0, with the one before it, index 1. UpdateGamePad pushes
 * the live state and caches stick values averaged over two frames. The queries turn triggers above
 * 0.15 and stick axes past 0.5 into digital buttons, each with down, held, released and
 * held-last-frame forms. UpdateMouseStateGamePad uses the same history to drive a virtual cursor
 * and rewrite the frame's mouse state. FindController polls the four player slots to choose a pad,
 * and StartupGamePad must run before any query.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Peldeza.Helpers;
using Math = System.Math;

namespace Peldeza.Engine
{
	public partial class g_Controller
	{
      /// <summary>
      /// History of pad states. UpdateGamePad pushes one per frame, and the code treats index 0 as
      /// this frame and index 1 as the previous one.
      /// </summary>
      public History<GamePadState> GamePadStates;

		/// <summary>
		/// When false, RightThumbStick negates Y, so pushing the stick up gives a negative value;
		/// when true the raw Y is kept.
		/// </summary>
		public bool InvertRightY = false;



		/// <summary>
		/// Cached results of LeftThumbStick and RightThumbStick. They are refreshed in
		/// UpdateGamePad, and again in SimulateGamePadState when the pad is not the active mode.
		/// </summary>
		public Vector2 LeftThumbStickVal;
		public Vector2 RightThumbStickVal;

		/// <summary>
		/// Last state read from GamePad.GetState; the same value is pushed into GamePadStates.
		/// </summary>
		GamePadState recentGamePadState = new GamePadState();

		/// <summary>
		/// Selects the button mapping in UpdateMouseStateGamePad. None maps nothing, which leaves
		/// all three virtual mouse buttons released.
		/// </summary>
		public GamePadType ConnectedGamepadType;

		void StartupGamePad()
		{
			// Two empty states are pushed so that indexes 0 and 1 hold values before the first
			// UpdateGamePad. IsButtonDown, IsButtonReleased and the stick methods read both
			// indexes without checking Count.
			GamePadStates = new History<GamePadState>(30);
			GamePadStates.Push(new GamePadState());
			GamePadStates.Push(new GamePadState());
		}

		bool LoadContentGamePad()
		{
			// Returns false once LoadContent has set HasStarted, so only the first LoadContent
			// call gets true from here; LoadContent ignores the result.
			if (HasStarted == true)
				return false;


			return true;
		}

		void UpdateGamePad(GameTime in_GameTime)
		{
			// Reads the slot stored in g_EngineSettings.ControllingPlayer with XNA's circular dead
			// zone, which zeroes small stick deflections within a radius rather than per axis.
			recentGamePadState = GamePad.GetState(g_EngineSettings.ControllingPlayer, GamePadDeadZone.Circular);
		    GamePadStates.Push(recentGamePadState);

			// The stick caches are computed after the push, so they average this frame with the
			// previous one.
			RightThumbStickVal = RightThumbStick();
			LeftThumbStickVal = LeftThumbStick();
		}

		void RenderGamePad()
		{

		}

	    /// <summary>
	    /// Reads only the newest state, so the answer follows the latest UpdateGamePad and any
	    /// later replacement of GamePadStates[0].
	    /// </summary>
	    public bool IsControllerConnected()
        {
	        return GamePadStates[0].IsConnected;
        }


		/// <summary>
		/// Turns the pad into a virtual mouse. Both sticks move MousePositionOnScreen, triggers,
		/// bumpers and stick clicks become mouse buttons, and the rebuilt state replaces
		/// in_MouseState.
		/// </summary>
		public void UpdateMouseStateGamePad(ref MouseState in_MouseState, bool in_Gameplay, GameTime in_GameTime)
		{
            // With no pad connected, the cursor position is copied from the real mouse, so the
            // virtual cursor starts from there if a pad appears. In this case in_MouseState is
            // left as it was.
            if (!IsControllerConnected())
            {
                MousePositionOnScreen = in_MouseState.GetPosition();
                return;
            }
		    // This is set on the GET singleton whenever a pad is connected, so for that instance
		    // the switch below takes the Xbox mapping.
		    GET.ConnectedGamepadType = GamePadType.Xbox;

		    // Both sticks are averaged over two frames with Y negated, so pushing up moves the
		    // cursor toward smaller screen Y.
		    Vector2 l = LeftThumbStickReverseY();
			Vector2 r = RightThumbStickReverseY();
		    // Multiplying each axis by its absolute value squares the magnitude but keeps the
		    // sign, which gives finer control near the center: 0.5 becomes 0.25 and -0.5 becomes
		    // -0.25.
		    var l2 = new Vector2(Math.Abs(l.X), Math.Abs(l.Y));
            var r2 = new Vector2(Math.Abs(r.X), Math.Abs(r.Y));

            // The left stick moves the cursor at half speed. With the right stick X at 0.5, 0.25
            // times 700 gives 175 pixels per second, which adds about 2.9 pixels over an elapsed
            // 1/60 second. The same left-stick deflection adds about 1.5 pixels.
            MousePositionOnScreen += (l * l2 * VirtualMouseMulti) * in_GameTime.GetElapsedSeconds() / 2f;
            MousePositionOnScreen += (r * r2 * VirtualMouseMulti) * in_GameTime.GetElapsedSeconds();

            // The stored position is clamped to 0 through BB_Width and 0 through BB_Height, both
            // ends inclusive. Holding a stick against an edge therefore leaves the cursor at the
            // edge instead of letting the value grow past it.
            if(MousePositionOnScreen.X > g_EngineSettings.GET.BB_Width)
            {
                MousePositionOnScreen.X = g_EngineSettings.GET.BB_Width;
            }
            if (MousePositionOnScreen.Y > g_EngineSettings.GET.BB_Height)
            {
                MousePositionOnScreen.Y = g_EngineSettings.GET.BB_Height;
            }
            if (MousePositionOnScreen.X < 0)
            {
                MousePositionOnScreen.X = 0;
            }
            if (MousePositionOnScreen.Y < 0)
            {
                MousePositionOnScreen.Y = 0;
            }
            // Buttons default to released, so GamePadType.None and any unlisted type produce a
            // state with no buttons held.
            ButtonState MiddleMouse = ButtonState.Released;
            ButtonState lButton = ButtonState.Released;
            ButtonState rButton = ButtonState.Released;
            switch (ConnectedGamepadType)
            {
                case GamePadType.None:
                    break;
                case GamePadType.Xbox:
                case GamePadType.Moga_Pro:
                    // Left click is the right trigger past 0.15, or A outside gameplay. Because &&
                    // binds tighter than ||, A counts only when in_Gameplay is false. The
                    // held-or-down test keeps the button pressed for every frame the control stays
                    // active.
                    lButton = IsButtonHeldOrDown(Button.RT) || !in_Gameplay && IsButtonHeldOrDown(Button.A)?ButtonState.Pressed:ButtonState.Released;
                    MiddleMouse = IsButtonHeldOrDown(Button.LT) ? ButtonState.Pressed : ButtonState.Released;
                    // Either stick click acts as the right mouse button.
                    rButton = IsButtonHeldOrDown(Button.RTCLICK) || IsButtonHeldOrDown(Button.LTCLICK) ? ButtonState.Pressed : ButtonState.Released;
                    break;

                // This is the same layout as the Xbox mapping, except that the bumpers take the
                // triggers' roles.
                case GamePadType.Moga_Pocket:
                    lButton = IsButtonHeldOrDown(Button.RB) || !in_Gameplay && IsButtonHeldOrDown(Button.A) ? ButtonState.Pressed : ButtonState.Released;
                    MiddleMouse = IsButtonHeldOrDown(Button.LB) ? ButtonState.Pressed : ButtonState.Released;
                    rButton = IsButtonHeldOrDown(Button.RTCLICK) || IsButtonHeldOrDown(Button.LTCLICK) ? ButtonState.Pressed : ButtonState.Released;
                    break;
                default:
                    break;
            }
            

		    // The position is rounded, so 10.6 becomes 11. The scroll wheel and both X buttons
		    // pass through from the incoming state.
		    in_MouseState = new MouseState(
		        (int) Math.Round(MousePositionOnScreen.X), (int) Math.Round(MousePositionOnScreen.Y),
		        in_MouseState.ScrollWheelValue, lButton, rButton, MiddleMouse,
		        in_MouseState.XButton1,
		        in_MouseState.XButton2
		        );

		    // The cast truncates, so the system cursor can sit one pixel from the rounded state
		    // position: 10.6 gives 10 here but 11 above.
		    Mouse.SetPosition((int) MousePositionOnScreen.X, (int) MousePositionOnScreen.Y);
		}

		/// <summary>
		/// True only on the frame a control goes from released in the previous state to pressed in
		/// the current one. Triggers count as pressed above 0.15 and stick directions at 0.5 or
		/// beyond. A trigger reading 0.1 then 0.4 reports RT down once, and a left stick Y of 0.3
		/// then 0.6 reports LTUP.
		/// </summary>
		public bool IsButtonDown(Button in_Button)
		{
            // Without a pad, only BACK can be down, driven by a fresh press of the keyboard Back
            // key.
            if (!IsControllerConnected())
            {
                return in_Button == Button.BACK && IsKeyDown(Keys.Back);
            }
			switch (in_Button)
			{
				case Button.A:
					if (GamePadStates[1].Buttons.A == ButtonState.Released
							&& GamePadStates[0].Buttons.A == ButtonState.Pressed)
						return true;
					break;
				case Button.B:
					if (GamePadStates[1].Buttons.B == ButtonState.Released
							&& GamePadStates[0].Buttons.B == ButtonState.Pressed)
						return true;
					break;
				case Button.X:
					if (GamePadStates[1].Buttons.X == ButtonState.Released
							&& GamePadStates[0].Buttons.X == ButtonState.Pressed)
						return true;
					break;
				case Button.Y:
					if (GamePadStates[1].Buttons.Y == ButtonState.Released
							&& GamePadStates[0].Buttons.Y == ButtonState.Pressed)
						return true;
					break;
				case Button.LB:
					if (GamePadStates[1].Buttons.LeftShoulder == ButtonState.Released
							&& GamePadStates[0].Buttons.LeftShoulder == ButtonState.Pressed)
						return true;
					break;
				case Button.RB:
					if (GamePadStates[1].Buttons.RightShoulder == ButtonState.Released
							&& GamePadStates[0].Buttons.RightShoulder == ButtonState.Pressed)
						return true;
					break;
				case Button.LT:
					if (GamePadStates[1].Triggers.Left <= .15f && GamePadStates[0].Triggers.Left > .15f)
						return true;
					break;
				case Button.RT:
					if (GamePadStates[1].Triggers.Right <= .15f && GamePadStates[0].Triggers.Right > .15f)
						return true;
					break;
				case Button.DUP:
					if (GamePadStates[1].DPad.Up == ButtonState.Released && GamePadStates[0].DPad.Up == ButtonState.Pressed)
						return true;
					break;
				case Button.DLEFT:
					if (GamePadStates[1].DPad.Left == ButtonState.Released && GamePadStates[0].DPad.Left == ButtonState.Pressed)
						return true;
					break;
				case Button.DDOWN:
					if (GamePadStates[1].DPad.Down == ButtonState.Released && GamePadStates[0].DPad.Down == ButtonState.Pressed)
						return true;
					break;
				case Button.DRIGHT:
					if (GamePadStates[1].DPad.Right == ButtonState.Released && GamePadStates[0].DPad.Right == ButtonState.Pressed)
						return true;
					break;
				case Button.START:
					if (GamePadStates[1].Buttons.Start == ButtonState.Released
							&& GamePadStates[0].Buttons.Start == ButtonState.Pressed)
						return true;
					break;
				// Back also fires on a fresh keyboard Back press while a pad is connected.
				case Button.BACK:
					if (GamePadStates[1].Buttons.Back == ButtonState.Released
							&& GamePadStates[0].Buttons.Back == ButtonState.Pressed)
						return true;
					else if (IsKeyDown(Keys.Back))
					{
						return true;
					}
					break;
				case Button.LTCLICK:
					if (GamePadStates[1].Buttons.LeftStick == ButtonState.Released
							&& GamePadStates[0].Buttons.LeftStick == ButtonState.Pressed)
						return true;
					break;

				case Button.RTCLICK:
					if (GamePadStates[1].Buttons.RightStick == ButtonState.Released
							&& GamePadStates[0].Buttons.RightStick == ButtonState.Pressed)
						return true;
					break;

				case Button.LTUP:
					if (GamePadStates[0].ThumbSticks.Left.Y >= .5f && GamePadStates[1].ThumbSticks.Left.Y < .5f)
						return true;
					break;

				case Button.LTLEFT:
					if (GamePadStates[0].ThumbSticks.Left.X <= -.5f && GamePadStates[1].ThumbSticks.Left.X > -.5f)
						return true;
					break;

				case Button.LTDOWN:
					if (GamePadStates[0].ThumbSticks.Left.Y <= -.5f && GamePadStates[1].ThumbSticks.Left.Y > -.5f)
						return true;
					break;

				case Button.LTRIGHT:
					if (GamePadStates[0].ThumbSticks.Left.X >= .5f && GamePadStates[1].ThumbSticks.Left.X < .5f)
						return true;
					break;

				case Button.RTUP:
					if (GamePadStates[0].ThumbSticks.Right.Y >= .5f && GamePadStates[1].ThumbSticks.Right.Y < .5f)
						return true;
					break;

				case Button.RTLEFT:
					if (GamePadStates[0].ThumbSticks.Right.X <= -.5f && GamePadStates[1].ThumbSticks.Right.X > -.5f)
						return true;
					break;

				case Button.RTDOWN:
					if (GamePadStates[0].ThumbSticks.Right.Y <= -.5f && GamePadStates[1].ThumbSticks.Right.Y > -.5f)
						return true;
					break;

				case Button.RTRIGHT:
					if (GamePadStates[0].ThumbSticks.Right.X >= .5f && GamePadStates[1].ThumbSticks.Right.X < .5f)
						return true;
					break;

				default: break;
			}

			return false;
		}

		/// <summary>
		/// Reads only the previous state, index 1, with the same thresholds as IsButtonDown. This
		/// method has no connection check, so it answers from whatever state was stored for the
		/// previous frame.
		/// </summary>
		public bool IsButtonHeldLastFrame(Button in_Button)
		{
			// A history with fewer than two entries returns false for every button.
			if (GamePadStates.Count > 1)
			{
				switch (in_Button)
				{
					case Button.A:
						if (GamePadStates[1].Buttons.A == ButtonState.Pressed)
							return true;
						break;
					case Button.B:
						if (GamePadStates[1].Buttons.B == ButtonState.Pressed)
							return true;
						break;
					case Button.X:
						if (GamePadStates[1].Buttons.X == ButtonState.Pressed)
							return true;
						break;
					case Button.Y:
						if (GamePadStates[1].Buttons.Y == ButtonState.Pressed)
							return true;
						break;
					case Button.LB:
						if (GamePadStates[1].Buttons.LeftShoulder == ButtonState.Pressed)
							return true;
						break;
					case Button.RB:
						if (GamePadStates[1].Buttons.RightShoulder == ButtonState.Pressed)
							return true;
						break;
					case Button.LT:
						if (GamePadStates[1].Triggers.Left > .15f)
							return true;
						break;
					case Button.RT:
						if (GamePadStates[1].Triggers.Right > .15f)
							return true;
						break;
					case Button.DUP:
						if (GamePadStates[1].DPad.Up == ButtonState.Pressed)
							return true;
						break;
					case Button.DLEFT:
						if (GamePadStates[1].DPad.Left == ButtonState.Pressed)
							return true;
						break;
					case Button.DDOWN:
						if (GamePadStates[1].DPad.Down == ButtonState.Pressed)
							return true;
						break;
					case Button.DRIGHT:
						if (GamePadStates[1].DPad.Right == ButtonState.Pressed)
							return true;
						break;
					case Button.START:
						if (GamePadStates[1].Buttons.Start == ButtonState.Pressed)
							return true;
						break;
					// Back also counts when the keyboard Back key is held across both frames.
					case Button.BACK:
						if (GamePadStates[1].Buttons.Back == ButtonState.Pressed)
							return true;
						else if (IsKeyHeld(Keys.Back))
						{
							return true;
						}
						break;
					case Button.LTCLICK:
						if (GamePadStates[1].Buttons.LeftStick == ButtonState.Pressed)
							return true;
						break;

					case Button.RTCLICK:
						if (GamePadStates[1].Buttons.RightStick == ButtonState.Pressed)
							return true;
						break;

					case Button.LTUP:
						if (GamePadStates[1].ThumbSticks.Left.Y >= .5f)
							return true;
						break;

					case Button.LTLEFT:
						if (GamePadStates[1].ThumbSticks.Left.X <= -.5f)
							return true;
						break;

					case Button.LTDOWN:
						if (GamePadStates[1].ThumbSticks.Left.Y <= -.5f)
							return true;
						break;

					case Button.LTRIGHT:
						if (GamePadStates[1].ThumbSticks.Left.X >= .5f)
							return true;
						break;

					case Button.RTUP:
						if (GamePadStates[1].ThumbSticks.Right.Y >= .5f)
							return true;
						break;

					case Button.RTLEFT:
						if (GamePadStates[1].ThumbSticks.Right.X <= -.5f)
							return true;
						break;

					case Button.RTDOWN:
						if (GamePadStates[1].ThumbSticks.Right.Y <= -.5f)
							return true;
						break;

					case Button.RTRIGHT:
						if (GamePadStates[1].ThumbSticks.Right.X >= .5f)
							return true;
						break;

					default: break;
				}
			}

			return false;
		}

		/// <summary>
		/// True when the control is pressed in both the previous and the current state, so it
		/// begins one frame after IsButtonDown fires.
		/// </summary>
		public bool IsButtonHeld(Button in_Button)
		{
            if (!IsControllerConnected())
            {
                // Without a pad, only BACK can be held, through the keyboard Back key held over
                // two frames.
                return in_Button == Button.BACK && IsKeyHeld(Keys.Back);
            }

			if (GamePadStates.Count > 1)
			{
				switch (in_Button)
				{
					case Button.A:
						if (GamePadStates[1].Buttons.A == ButtonState.Pressed
							&& GamePadStates[0].Buttons.A == ButtonState.Pressed)
							return true;
						break;
					case Button.B:
						if (GamePadStates[1].Buttons.B == ButtonState.Pressed
							&& GamePadStates[0].Buttons.B == ButtonState.Pressed)
							return true;
						break;
					case Button.X:
						if (GamePadStates[1].Buttons.X == ButtonState.Pressed
							&& GamePadStates[0].Buttons.X == ButtonState.Pressed)
							return true;
						break;
					case Button.Y:
						if (GamePadStates[1].Buttons.Y == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Y == ButtonState.Pressed)
							return true;
						break;
					case Button.LB:
						if (GamePadStates[1].Buttons.LeftShoulder == ButtonState.Pressed
							&& GamePadStates[0].Buttons.LeftShoulder == ButtonState.Pressed)
							return true;
						break;
					case Button.RB:
						if (GamePadStates[1].Buttons.RightShoulder == ButtonState.Pressed
							&& GamePadStates[0].Buttons.RightShoulder == ButtonState.Pressed)
							return true;
						break;
					case Button.LT:
						if (GamePadStates[1].Triggers.Left > .15f && GamePadStates[0].Triggers.Left > .15f)
							return true;
						break;
					case Button.RT:
						if (GamePadStates[1].Triggers.Right > .15f && GamePadStates[0].Triggers.Right > .15f)
							return true;
						break;
					case Button.DUP:
						if (GamePadStates[1].DPad.Up == ButtonState.Pressed && GamePadStates[0].DPad.Up == ButtonState.Pressed)
							return true;
						break;
					case Button.DLEFT:
						if (GamePadStates[1].DPad.Left == ButtonState.Pressed && GamePadStates[0].DPad.Left == ButtonState.Pressed)
							return true;
						break;
					case Button.DDOWN:
						if (GamePadStates[1].DPad.Down == ButtonState.Pressed && GamePadStates[0].DPad.Down == ButtonState.Pressed)
							return true;
						break;
					case Button.DRIGHT:
						if (GamePadStates[1].DPad.Right == ButtonState.Pressed && GamePadStates[0].DPad.Right == ButtonState.Pressed)
							return true;
						break;
					case Button.START:
						if (GamePadStates[1].Buttons.Start == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Start == ButtonState.Pressed)
							return true;
						break;
					case Button.BACK:
						if (GamePadStates[1].Buttons.Back == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Back == ButtonState.Pressed)
							return true;
						else if (IsKeyHeld(Keys.Back))
						{
							return true;
						}
						break;
					case Button.LTCLICK:
						if (GamePadStates[1].Buttons.LeftStick == ButtonState.Pressed
							&& GamePadStates[0].Buttons.LeftStick == ButtonState.Pressed)
							return true;
						break;

					case Button.RTCLICK:
						if (GamePadStates[1].Buttons.RightStick == ButtonState.Pressed
							&& GamePadStates[0].Buttons.RightStick == ButtonState.Pressed)
							return true;
						break;


					// Stick directions need the previous value at or past 0.5 and the current
					// value strictly past it. A stick resting at exactly 0.5 in both frames
					// therefore reports neither held nor down.
					case Button.LTUP:
						if (GamePadStates[1].ThumbSticks.Left.Y >= .5f && GamePadStates[0].ThumbSticks.Left.Y > .5f)
							return true;
						break;

					case Button.LTLEFT:
						if (GamePadStates[1].ThumbSticks.Left.X <= -.5f && GamePadStates[0].ThumbSticks.Left.X < -.5f)
							return true;
						break;

					case Button.LTDOWN:
						if (GamePadStates[1].ThumbSticks.Left.Y <= -.5f && GamePadStates[0].ThumbSticks.Left.Y < -.5f)
							return true;
						break;

					case Button.LTRIGHT:
						if (GamePadStates[1].ThumbSticks.Left.X >= .5f && GamePadStates[0].ThumbSticks.Left.X > .5f)
							return true;
						break;
					case Button.RTUP:
						if (GamePadStates[1].ThumbSticks.Right.Y >= .5f && GamePadStates[0].ThumbSticks.Right.Y > .5f)
							return true;
						break;

					case Button.RTLEFT:
						if (GamePadStates[1].ThumbSticks.Right.X <= -.5f && GamePadStates[0].ThumbSticks.Right.X < -.5f)
							return true;
						break;

					case Button.RTDOWN:
						if (GamePadStates[1].ThumbSticks.Right.Y <= -.5f && GamePadStates[0].ThumbSticks.Right.Y < -.5f)
							return true;
						break;

					case Button.RTRIGHT:
						if (GamePadStates[1].ThumbSticks.Right.X >= .5f && GamePadStates[0].ThumbSticks.Right.X > .5f)
							return true;
						break;

					default: break;
				}
			}

			return false;
		}

		/// <summary>
		/// Mirror of IsButtonDown: the control is pressed in the previous state and released in the
		/// current one. Triggers must fall below 0.15, and stick axes must move back inside 0.5.
		/// </summary>
		public bool IsButtonReleased(Button in_Button)
		{
            // With no pad, nothing reports released, including BACK, which has no keyboard path in
            // this method.
            if (!IsControllerConnected())
            {
                return false;
            }
				
			switch (in_Button)
			{
				case Button.A:
					if (GamePadStates[1].Buttons.A == ButtonState.Pressed
							&& GamePadStates[0].Buttons.A == ButtonState.Released)
						return true;
					break;
				case Button.B:
					if (GamePadStates[1].Buttons.B == ButtonState.Pressed
							&& GamePadStates[0].Buttons.B == ButtonState.Released)
						return true;
					break;
				case Button.X:
					if (GamePadStates[1].Buttons.X == ButtonState.Pressed
							&& GamePadStates[0].Buttons.X == ButtonState.Released)
						return true;
					break;
				case Button.Y:
					if (GamePadStates[1].Buttons.Y == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Y == ButtonState.Released)
						return true;
					break;
				case Button.LB:
					if (GamePadStates[1].Buttons.LeftShoulder == ButtonState.Pressed
							&& GamePadStates[0].Buttons.LeftShoulder == ButtonState.Released)
						return true;
					break;
				case Button.RB:
					if (GamePadStates[1].Buttons.RightShoulder == ButtonState.Pressed
							&& GamePadStates[0].Buttons.RightShoulder == ButtonState.Released)
						return true;
					break;
				case Button.LT:
					if (GamePadStates[1].Triggers.Left >= .15f && GamePadStates[0].Triggers.Left < .15f)
						return true;
					break;
				case Button.RT:
					if (GamePadStates[1].Triggers.Right >= .15f && GamePadStates[0].Triggers.Right < .15f)
						return true;
					break;
				case Button.DUP:
					if (GamePadStates[1].DPad.Up == ButtonState.Pressed && GamePadStates[0].DPad.Up == ButtonState.Released)
						return true;
					break;
				case Button.DLEFT:
					if (GamePadStates[1].DPad.Left == ButtonState.Pressed && GamePadStates[0].DPad.Left == ButtonState.Released)
						return true;
					break;
				case Button.DDOWN:
					if (GamePadStates[1].DPad.Down == ButtonState.Pressed && GamePadStates[0].DPad.Down == ButtonState.Released)
						return true;
					break;
				case Button.DRIGHT:
					if (GamePadStates[1].DPad.Right == ButtonState.Pressed && GamePadStates[0].DPad.Right == ButtonState.Released)
						return true;
					break;
				case Button.START:
					if (GamePadStates[1].Buttons.Start == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Start == ButtonState.Released)
						return true;
					break;
				// Only the pad's Back button is tested here; the keyboard Back key is not checked.
				case Button.BACK:
					if (GamePadStates[1].Buttons.Back == ButtonState.Pressed
							&& GamePadStates[0].Buttons.Back == ButtonState.Released)
						return true;
					break;
				case Button.LTCLICK:
					if (GamePadStates[1].Buttons.LeftStick == ButtonState.Pressed
							&& GamePadStates[0].Buttons.LeftStick == ButtonState.Released)
						return true;
					break;

				case Button.RTCLICK:
					if (GamePadStates[1].Buttons.RightStick == ButtonState.Pressed
							&& GamePadStates[0].Buttons.RightStick == ButtonState.Released)
						return true;
					break;

				case Button.LTUP:
					if (GamePadStates[1].ThumbSticks.Left.Y >= .5f && GamePadStates[0].ThumbSticks.Left.Y < .5f)
						return true;
					break;

				case Button.LTLEFT:
					if (GamePadStates[1].ThumbSticks.Left.X <= -.5f && GamePadStates[0].ThumbSticks.Left.X > -.5f)
						return true;
					break;

				case Button.LTDOWN:
					if (GamePadStates[1].ThumbSticks.Left.Y <= -.5f && GamePadStates[0].ThumbSticks.Left.Y > -.5f)
						return true;
					break;

				case Button.LTRIGHT:
					if (GamePadStates[1].ThumbSticks.Left.X >= .5f && GamePadStates[0].ThumbSticks.Left.X < .5f)
						return true;
					break;
				case Button.RTUP:
					if (GamePadStates[1].ThumbSticks.Right.Y >= .5f && GamePadStates[0].ThumbSticks.Right.Y < .5f)
						return true;
					break;

				case Button.RTLEFT:
					if (GamePadStates[1].ThumbSticks.Right.X <= -.5f && GamePadStates[0].ThumbSticks.Right.X > -.5f)
						return true;
					break;

				case Button.RTDOWN:
					if (GamePadStates[1].ThumbSticks.Right.Y <= -.5f && GamePadStates[0].ThumbSticks.Right.Y > -.5f)
						return true;
					break;

				case Button.RTRIGHT:
					if (GamePadStates[1].ThumbSticks.Right.X >= .5f && GamePadStates[0].ThumbSticks.Right.X < .5f)
						return true;
					break;

				default: break;
			}

			return false;
		}

		/// <summary>
		/// Mean of the last two states; 0.2 and 0.6 give 0.4, which softens single-frame jumps.
		/// </summary>
		public float LeftTrigger()
		{
			return (GamePadStates[1].Triggers.Left + GamePadStates[0].Triggers.Left) / 2;
		}

		public float RightTrigger()
		{
			return (GamePadStates[1].Triggers.Right + GamePadStates[0].Triggers.Right) / 2;
		}
		/// <summary>
		/// Mean of every stored state rather than just two, so the value trails the trigger across
		/// the whole history. If 30 states are stored, 15 at 1 and 15 at 0, the result is 0.5.
		/// </summary>
		float RightTriggerSmoothed()
		{
			float ret = 0;
			//Adding last 30f of the rt to get the mean.
			for (int v = 0; v < GamePadStates.Count; v++)
			{
				ret += GamePadStates[v].Triggers.Right;
			}
			ret /= GamePadStates.Count;

			return ret;
		}
		/// <summary>
		/// Static access to the smoothed right trigger of the GET singleton.
		/// </summary>
		public static float RTS()
		{
			return GET.RightTriggerSmoothed();
		}



		float LeftTriggerSmoothed()
		{
			float ret = 0;
			//Adding last 30f of the lt to get the mean.
			for (int v = 0; v < GamePadStates.Count; v++)
			{
				ret += GamePadStates[v].Triggers.Left;
			}
			ret /= GamePadStates.Count;

			return ret;
		}
		/// <summary>
		/// Static access to the smoothed left trigger of the GET singleton.
		/// </summary>
		public static float LTS()
		{
			return GET.LeftTriggerSmoothed();
		}






		/// <summary>
		/// Sum of the last two right-stick values, halved. With InvertRightY false the Y sign
		/// flips: (0.2, 0.4) then (0.4, 0.6) sum to (0.6, 1.0), become (0.6, -1.0) and return (0.3,
		/// -0.5).
		/// </summary>
		Vector2 RightThumbStick()
		{
			if (!InvertRightY)
			{
				Vector2 thumb = GamePadStates[1].ThumbSticks.Right + GamePadStates[0].ThumbSticks.Right;
			    thumb.Y = thumb.Y*-1;
			    return thumb / 2;
			}
			else
			{
				Vector2 thumb = GamePadStates[1].ThumbSticks.Right + GamePadStates[0].ThumbSticks.Right;
				return thumb / 2;
			}
		}


		/// <summary>
		/// Two-frame average of the left stick with the raw sign, where Y is positive when the
		/// stick is pushed up.
		/// </summary>
		Vector2 LeftThumbStick()
		{
			return (GamePadStates[1].ThumbSticks.Left + GamePadStates[0].ThumbSticks.Left) / 2;
		}

		/// <summary>
		/// Scales the averaged value, so 2 times (0.3, 0.5) gives (0.6, 1.0); the result can exceed
		/// length 1.
		/// </summary>
		public Vector2 LeftThumbStick(float in_Multiplyer)
		{
			return (in_Multiplyer * LeftThumbStick());
		}
		public Vector2 RightThumbStick(float in_Multiplyer)
		{
			return (in_Multiplyer * RightThumbStick());
		}

		/// <summary>
		/// Two-frame average with Y negated in both frames, so up becomes negative, matching screen
		/// coordinates where Y grows downward.
		/// </summary>
		public Vector2 LeftThumbStickReverseY()
		{
			return new Vector2((GamePadStates[1].ThumbSticks.Left.X + GamePadStates[0].ThumbSticks.Left.X) / 2, (-GamePadStates[1].ThumbSticks.Left.Y + -GamePadStates[0].ThumbSticks.Left.Y) / 2);
		}
		public Vector2 RightThumbStickReverseY()
		{
			return new Vector2((GamePadStates[1].ThumbSticks.Right.X + GamePadStates[0].ThumbSticks.Right.X) / 2, (-GamePadStates[1].ThumbSticks.Right.Y + -GamePadStates[0].ThumbSticks.Right.Y) / 2);
		}

		public Vector2 LeftThumbStickReverseY(float in_Multiplyer)
		{
			return (in_Multiplyer * new Vector2((GamePadStates[1].ThumbSticks.Left.X + GamePadStates[0].ThumbSticks.Left.X) / 2, (-GamePadStates[1].ThumbSticks.Left.Y + -GamePadStates[0].ThumbSticks.Left.Y) / 2));
		}
		public Vector2 RightThumbStickReverseY(float in_Multiplyer)
		{
			return (in_Multiplyer * new Vector2((GamePadStates[1].ThumbSticks.Right.X + GamePadStates[0].ThumbSticks.Right.X) / 2, (-GamePadStates[1].ThumbSticks.Right.Y + -GamePadStates[0].ThumbSticks.Right.Y) / 2));
		}

		/// <summary>
		/// X is negated instead of Y, and Y keeps its stick sign.
		/// </summary>
		public Vector2 LeftThumbStickReverseX()
		{
			return new Vector2((-GamePadStates[1].ThumbSticks.Left.X + -GamePadStates[0].ThumbSticks.Left.X) / 2, (GamePadStates[1].ThumbSticks.Left.Y + GamePadStates[0].ThumbSticks.Left.Y) / 2);
		}
		public Vector2 RightThumbStickReverseX()
		{
			return new Vector2((-GamePadStates[1].ThumbSticks.Right.X + -GamePadStates[0].ThumbSticks.Right.X) / 2, (GamePadStates[1].ThumbSticks.Right.Y + GamePadStates[0].ThumbSticks.Right.Y) / 2);
		}

		public Vector2 LeftThumbStickReverseX(float in_Multiplyer)
		{
			return (in_Multiplyer * new Vector2((-GamePadStates[1].ThumbSticks.Left.X + -GamePadStates[0].ThumbSticks.Left.X) / 2, (GamePadStates[1].ThumbSticks.Left.Y + GamePadStates[0].ThumbSticks.Left.Y) / 2));
		}
		public Vector2 RightThumbStickReverseX(float in_Multiplyer)
		{
			return (in_Multiplyer * new Vector2((-GamePadStates[1].ThumbSticks.Right.X + -GamePadStates[0].ThumbSticks.Right.X) / 2, (GamePadStates[1].ThumbSticks.Right.Y + GamePadStates[0].ThumbSticks.Right.Y) / 2));
		}

		/// <summary>
		/// Polls player slots Four down to One. A pad holding A or Start sets in_IndexToSet and
		/// returns true at once. A pad holding X, Y, B or Back also sets the index, but returns
		/// true only when in_Evaluate_X_Y_B_BACK is true. Otherwise the scan continues, so a later
		/// slot may overwrite the index, and the method can return false with in_IndexToSet already
		/// changed.
		/// </summary>
		public static bool FindController(ref PlayerIndex in_IndexToSet, bool in_Evaluate_X_Y_B_BACK)
		{
			// Reads live state directly rather than from GamePadStates, so the result does not
			// depend on UpdateGamePad having run for this slot.
			GamePadState gp = GamePad.GetState(PlayerIndex.Four);

			if (gp.IsConnected)
			{
				if (gp.IsButtonDown(Buttons.A) || gp.IsButtonDown(Buttons.Start))
				{
					in_IndexToSet = PlayerIndex.Four;
					return true;
				}
				else if (gp.IsButtonDown(Buttons.X) || gp.IsButtonDown(Buttons.Y) || gp.IsButtonDown(Buttons.B) || gp.IsButtonDown(Buttons.Back))
				{
					in_IndexToSet = PlayerIndex.Four;
					if (in_Evaluate_X_Y_B_BACK)
						return true;
				}
			}

			// Slot Three is checked only when Four did not return, so with A held on both pads,
			// Four wins.
			gp = GamePad.GetState(PlayerIndex.Three);
			if (gp.IsConnected)
			{
				if (gp.IsButtonDown(Buttons.A) || gp.IsButtonDown(Buttons.Start))
				{
					in_IndexToSet = PlayerIndex.Three;
					return true;
				}
				else if (gp.IsButtonDown(Buttons.X) || gp.IsButtonDown(Buttons.Y) || gp.IsButtonDown(Buttons.B) || gp.IsButtonDown(Buttons.Back))
				{
					in_IndexToSet = PlayerIndex.Three;
					if (in_Evaluate_X_Y_B_BACK)
						return true;
				}
			}

			gp = GamePad.GetState(PlayerIndex.Two);
			if (gp.IsConnected)
			{
				if (gp.IsButtonDown(Buttons.A) || gp.IsButtonDown(Buttons.Start))
				{
					in_IndexToSet = PlayerIndex.Two;
					return true;
				}
				else if (gp.IsButtonDown(Buttons.X) || gp.IsButtonDown(Buttons.Y) || gp.IsButtonDown(Buttons.B) || gp.IsButtonDown(Buttons.Back))
				{
					in_IndexToSet = PlayerIndex.Two;
					if (in_Evaluate_X_Y_B_BACK)
						return true;

				}
			}

			gp = GamePad.GetState(PlayerIndex.One);
			if (gp.IsConnected)
			{
				if (gp.IsButtonDown(Buttons.A) || gp.IsButtonDown(Buttons.Start))
				{
					in_IndexToSet = PlayerIndex.One;
					return true;
				}
				else if (gp.IsButtonDown(Buttons.X) || gp.IsButtonDown(Buttons.Y) || gp.IsButtonDown(Buttons.B) || gp.IsButtonDown(Buttons.Back))
				{
					in_IndexToSet = PlayerIndex.One;
					if (in_Evaluate_X_Y_B_BACK)
						return true;

				}
			}

			return false;
		}
	}
}
