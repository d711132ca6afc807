/*
 * Turns touches into two on-screen sticks, and accelerometer tilt into the left stick, each
 * reported as a vector inside the unit circle. Update must run once per frame with the current
 * touches. It claims a finger for each stick by its Id and keeps following that finger while it
 * moves. It also stores the finger's position and, in floating mode, the center where the finger
 * first landed. The stick getters read this shared static state, divide the offset from the center
 * by the stick radius and pass the result through SmoothAndRepairInput. In fixed mode the centers
 * come from StaticLeftCenter and StaticRightCenter, and the center setters have no effect.
 */
using System;
using Peldeza.MathHelpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Peldeza.Engine
{
	//--------------------------------------------------------------------------------
    /// <summary>
    /// Summary
    /// </summary>
    public static class VirtualThumbsticks
    {
        //--------------------------------------------------------------------------------
		/// <summary>
		/// the radius around the center point that the stick can travel
		/// </summary>
		public static float LeftThumbstickDistance { get { return MaxThumbstickDistance * (1.0f - g_EngineSettings.GET.LeftThumbstickSensitivity / 2.0f); } }
		/// <summary>
		/// Both radii shrink linearly with sensitivity: with MaxThumbstickDistance 100, a
		/// sensitivity of 0 gives 100 pixels and a sensitivity of 1 gives 50, so a shorter drag
		/// reaches full deflection.
		/// </summary>
		public static float RightThumbstickDistance { get { return MaxThumbstickDistance * (1.0f - g_EngineSettings.GET.RightThumbstickSensitivity / 2.0f); } }
        //--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		public static Vector2 LeftThumbstickCenter 
        { 
            // In fixed mode the getter returns the static center and the setter is ignored. This
            // is why Update's reset to NoInputThumbPos only sticks in floating mode.
            get
            { 
                if (g_EngineSettings.GET.UseFixedThumbstickPositions == true)
                {
                    return StaticLeftCenter; 
                }
                return leftCenter; 
            }
            set
            {
                if (g_EngineSettings.GET.UseFixedThumbstickPositions == false)
                {
                    leftCenter = value;
                }
            }
        }
        //--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		public static Vector2 RightThumbstickCenter 
        { 
            get
            { 
                if (g_EngineSettings.GET.UseFixedThumbstickPositions == true)
                {
                    return StaticRightCenter;
                } 
                return rightCenter; }
            set
            {
                if (g_EngineSettings.GET.UseFixedThumbstickPositions == false)
                {
                    rightCenter = value;
                }
            }
        }
        /// <summary>
        /// Summary
        /// </summary>
        /// <returns></returns>
        public static Vector2 LeftThumbstick
        {
            get
            {
                // The choice is made on the setting's string form; any value other than these two
                // cases falls through to the exception below.
                switch (g_EngineSettings.GET.ChosenControlType.ToString())
                {
                    case "Tilt":
                        Vector3 tilt = Accelerometer.GetState().Acceleration;
                        // The raw accelerometer vector is remapped and limited per axis first,
                        // then passed through the shared static filter, whose state carries over
                        // between reads.
                        NormaliseTiltInput(ref tilt, g_EngineSettings.GET.MaxTilt);
	                    tilt = Filter.Filter(tilt, 0.1f);
                        Vector2 tilt2D = new Vector2(tilt.X, tilt.Y);
                        tilt2D = SmoothAndRepairInput(tilt2D);
                        return tilt2D;

                    case "VirtualThumbs":
                        // The sentinel center means no finger owns the stick. In fixed mode the
                        // center is never the sentinel, so a released stick reads zero because
                        // Update parks leftPosition on the center instead.
                        if (LeftThumbstickCenter == NoInputThumbPos)
                        {
                            return Vector2.Zero;
                        }
                        // Example: center (80,400), finger at (130,350), radius 100 gives
                        // (0.5,-0.5). The Y flip below turns this into (0.5,0.5), since screen Y
                        // grows downward.
                        Vector2 input = (leftPosition - LeftThumbstickCenter) / LeftThumbstickDistance;
                        input.Y *= -1;

                        input = SmoothAndRepairInput(input);
                        return input;

                }
                throw new Exception("Unknown input method of : " + g_EngineSettings.GET.ChosenControlType);
            }
        }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		public static Vector2 RightThumbstick
		{
			get 
            {
                // Same steps as the virtual-thumb case of LeftThumbstick, using the right-hand
                // state, whatever control type is chosen.
                if (RightThumbstickCenter == NoInputThumbPos)
                {
                    return Vector2.Zero;
                }
                Vector2 input = (rightPosition - RightThumbstickCenter) / RightThumbstickDistance;
                input.Y *= -1;

                input = SmoothAndRepairInput(input);
                return input;
            }
		}
		//--------------------------------------------------------------------------------
        /// <summary>
        /// Summary
        /// </summary>
        /// <param name="in_Input"></param>
        /// <returns></returns>
        private static Vector2 SmoothAndRepairInput(Vector2 in_Input)
        {
            // First we multiply by 1.414 so that the diagonals are not 01
            in_Input *= 1.414f;
            // Clamping to length 1 after the 1.414 scale makes a full diagonal (0.707,0.707)
            // become (1,1) and then normalise back to (0.707,0.707), while a full straight push
            // (1,0) stays at (1,0).
            if (in_Input.Length() > 1)
            {
                in_Input.Normalize();
            }

            // Remove the dead zone (problem is that it changes the angle e.t.c so we adjust slightly)
            if (in_Input.Length() < 0.0f + DeadZone)
            {
                // Anything shorter than DeadZone (0.2) after scaling reads as no input; for
                // example a raw (0.1,0) becomes 0.141 and is zeroed.
                in_Input = Vector2.Zero;               
            }
            else
            {
                //subtract the dead zone
                Vector2 temp = in_Input;
                // Each axis is pulled toward zero by DeadZone without crossing it, then stretched
                // by 1/(1-DeadZone). Example: 0.707 becomes 0.507 and then 0.634; a zero axis
                // stays 0 because Math.Min(0.2, 0) is 0.
                if (temp.X > 0f)
                {
                    temp.X = Math.Max(temp.X - DeadZone, 0f);
                }
                else
                {
                    temp.X = Math.Min(temp.X + DeadZone, 0);
                }
                if (temp.Y > 0)
                {
                    temp.Y = Math.Max(temp.Y - DeadZone, 0);
                }
                else
                {
                    temp.Y = Math.Min(temp.Y + DeadZone, 0);
                }

                //divide down to normalise
                temp /= (1.0f - DeadZone);

                in_Input = temp;
            }
            // Clamps again so no component combination leaves the unit circle after the stretch.
            if (in_Input.Length() > 1f)
            {
                in_Input.Normalize();
            }

            return in_Input;
        }
        //--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		/// <param name="touches"></param>
		public static void Update(TouchCollection touches)
		{
			// Locations are rebuilt from scratch each frame; a stick whose finger is absent from
			// touches ends up with no location and is released below.
			LeftTouchLocation = null;
			RightTouchLocation = null;

			// Look for any new presses			
			foreach (TouchLocation loc in touches)
			{
				// Touches already owned by a stick are matched by Id, so a finger keeps its stick
				// even after leaving the allowed rectangle.
				if (loc.Id == leftId)
				{
					LeftTouchLocation = loc;
				}
				else if (loc.Id == rightId)
				{
					RightTouchLocation = loc;	
				}
				else
				{
					TouchLocation prev;
					// Any other touch may claim a free stick, but only on its press frame and only
					// if it starts inside that stick's allowed rectangle. The default empty
					// rectangles contain no point. If several presses qualify, the last one in the
					// collection wins, and left is tried before right.
					if (loc.TryGetPreviousLocation(out prev) == false)
					{
						prev = loc;
					}

					if (leftId == -1 && prev.State == TouchLocationState.Pressed && LeftAllowedRact.Contains(prev.Position))
					{
						LeftTouchLocation = prev;
					}
					else if (rightId == -1 && prev.State == TouchLocationState.Pressed && RightAllowedRact.Contains(prev.Position))
					{
						RightTouchLocation = prev;
					}

				}
			}

			// Look for hold down locations (if the user takes one finger away from a stick but keeps the other touched, we need to keep
			// the action of the stick active)
			IgnoreLeftHold = false;
			// A tracked touch whose previous state was Pressed or Moved is a continuing drag. This
			// flag lets it bypass the radius check in fixed mode.
			if (LeftTouchLocation.HasValue)
			{
				TouchLocation loc = LeftTouchLocation.Value;
				TouchLocation prev;
				if (loc.TryGetPreviousLocation(out prev))
				{
					if (prev.State == TouchLocationState.Pressed || prev.State == TouchLocationState.Moved)
					{
						IgnoreLeftHold = true;
					}
				}
			}

			IgnoreRightHold = false;
			if (RightTouchLocation.HasValue)
			{
				TouchLocation loc = RightTouchLocation.Value;
				TouchLocation prev;
				if (loc.TryGetPreviousLocation(out prev))
				{
					if (prev.State == TouchLocationState.Pressed || prev.State == TouchLocationState.Moved)
					{
						IgnoreRightHold = true;
					}
				}
			}
			


			// point to a new center
			if (IsTouchingLeftThumbstick(ref LeftTouchLocation))
			{
				// In floating mode the first frame of a drag fixes the center where the finger
				// landed, and later frames only move leftPosition.
				if (LeftThumbstickCenter == NoInputThumbPos)
				{
					LeftThumbstickCenter = LeftTouchLocation.Value.Position;
				}

				// this next part makes sure the stick will return back to center
				leftPosition = LeftTouchLocation.Value.Position;
				// Storing the Id is what makes the next Update match this finger in the first
				// branch rather than treating it as a new press.
				leftId = LeftTouchLocation.Value.Id;
			}
			else
			{
				// Releasing frees the stick for a new press (Id -1). In floating mode it also sets
				// the center to the sentinel; in fixed mode the setter is ignored and leftPosition
				// lands on the static center, giving zero output.
				LeftThumbstickCenter = NoInputThumbPos;
				leftPosition = LeftThumbstickCenter;
				leftId = -1;
			}
			if (IsTouchingRightThumbstick(ref RightTouchLocation))
			{
				if (RightThumbstickCenter == NoInputThumbPos)
				{
					RightThumbstickCenter = RightTouchLocation.Value.Position;
				}

				// this next part makes sure the stick will return back to center
				rightPosition = RightTouchLocation.Value.Position;
				rightId = RightTouchLocation.Value.Id;
			}
			else
			{
				RightThumbstickCenter = NoInputThumbPos;
                rightPosition = RightThumbstickCenter;
                rightId = -1;
			}
		}
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		/// <param name="in_LeftTouch"></param>
		/// <returns></returns>
		public static bool IsTouchingLeftThumbstick(ref TouchLocation? in_LeftTouch)
		{
			// No touch also clears the hold flag, so the next drag starts fresh.
			if (in_LeftTouch.HasValue == false)
			{
				IgnoreLeftHold = false;
				return false;	
			}

            // Check if we are using static positions
			if (g_EngineSettings.GET.UseFixedThumbstickPositions == false && in_LeftTouch.HasValue)
			{
				// In floating mode any owned touch counts, wherever it is.
				return true;
			}

			if (IgnoreLeftHold == false)
			{
				// In fixed mode a touch that is not a continuing drag must lie within the stick
				// radius of the static center.
				if (Vector2.Distance(in_LeftTouch.Value.Position, LeftThumbstickCenter) > LeftThumbstickDistance)
				{
					return false;
				}
			}
			return true;
		}
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		/// <param name="in_RightTouch"></param>
		/// <returns></returns>
		public static bool IsTouchingRightThumbstick(ref TouchLocation? in_RightTouch)
		{
			// Mirrors IsTouchingLeftThumbstick, using the right-hand radius, center and hold flag.
			if (in_RightTouch.HasValue == false)
			{
				IgnoreRightHold = false;
				return false;	
			}

			// Check if we are using static positions
			if (g_EngineSettings.GET.UseFixedThumbstickPositions == false && in_RightTouch.HasValue)
			{
				return true;
			}
			if (IgnoreRightHold == false)
			{
				if (Vector2.Distance(in_RightTouch.Value.Position, RightThumbstickCenter) > RightThumbstickDistance)
				{
					return false;
				}
			}
			return true;
		}
        /// <summary>
        /// Summary
        /// </summary>
        /// <param name="in_RawTilt"></param>
        /// <param name="in_MaxTilt"></param>
        public static void NormaliseTiltInput(ref Vector3 in_RawTilt, Vector3 in_MaxTilt)
        {
			// correct the incoming tilt to the frame of the game
			in_RawTilt = in_RawTilt - g_EngineSettings.GET.CenterPosition;
            // After subtracting the calibration center, the axes are swapped and negated: the
            // game's X is minus the device's Y, its Y is minus the device's X, and Z is negated.
            in_RawTilt = new Vector3(-in_RawTilt.Y, -in_RawTilt.X, -in_RawTilt.Z);

            // Each axis is limited by magnitude and then given back its sign, so tilting either
            // way on an axis is treated alike.
            if (in_RawTilt.X < 0f)
                in_RawTilt.X = -PeldezaMath.SlowLerpCapped(in_MaxTilt.X, -in_RawTilt.X);
            else
                in_RawTilt.X = PeldezaMath.SlowLerpCapped(in_MaxTilt.X, in_RawTilt.X);
            if (in_RawTilt.Y < 0f)
                in_RawTilt.Y = -PeldezaMath.SlowLerpCapped(in_MaxTilt.Y, -in_RawTilt.Y);
            else
                in_RawTilt.Y = PeldezaMath.SlowLerpCapped(in_MaxTilt.Y, in_RawTilt.Y);
            if (in_RawTilt.Z < 0f)
                in_RawTilt.Z = -PeldezaMath.SlowLerpCapped(in_MaxTilt.Z, -in_RawTilt.Z);
            else
                in_RawTilt.Z = PeldezaMath.SlowLerpCapped(in_MaxTilt.Z, in_RawTilt.Z);			
        }
        //--------------------------------------------------------------------------------
		/// <summary>
		/// Summary
		/// </summary>
		public static void Render()
		{
		}
		//--------------------------------------------------------------------------------
		public const float DeadZone = 0.20f;
		private const float MaxAlpha = 0.20f;
		private const float MinAlpha = 0.01f;
		//--------------------------------------------------------------------------------
		public static TouchLocation? LeftTouchLocation = null;
		public static TouchLocation? RightTouchLocation = null;
		//--------------------------------------------------------------------------------
		public static int leftId = -1;
		public static int rightId = -1;

		public static float MaxThumbstickDistance = 100;
		public static Vector2 StaticLeftCenter = new Vector2(80, 400);
		public static Vector2 StaticRightCenter = new Vector2(720, 400);

		/// <summary>
		/// A position far off screen, used to mark a floating stick whose center has not been set.
		/// </summary>
		private static readonly Vector2 NoInputThumbPos = new Vector2(-99999.0f, -99999.0f);

		private static readonly LowPassFilter Filter = new LowPassFilter(Vector3.Zero);

		private static Vector2 leftPosition;
		private static Vector2 rightPosition;

        /// <summary>
        /// Regions where a new press is allowed to claim each stick; they start empty.
        /// </summary>
        public static Rectangle LeftAllowedRact = new Rectangle(),
            RightAllowedRact = new Rectangle();
		private static Vector2 leftCenter = NoInputThumbPos;
		private static Vector2 rightCenter = NoInputThumbPos;

		private static bool IgnoreLeftHold;
		private static bool IgnoreRightHold;
        //--------------------------------------------------------------------------------
    }
	//--------------------------------------------------------------------------------
}	
