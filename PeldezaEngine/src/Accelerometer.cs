/*
 * Produces tilt readings from the arrow keys. Initialize must be called once before GetState,
 * which otherwise throws, and GetState returns a zero vector unless isActive is set.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Peldeza.Engine
{
    public static class Accelerometer
    {
        private static bool isInitialized=false;
        private static bool isActive=false;

        public static void Initialize()
        {
            if (isInitialized)
                return;

            isInitialized = true;
        }

        private static readonly object threadLock = new object();
        private static Vector3 nextValue = Vector3.Zero;

        public static AccelerometerState GetState()
        {
            if (!isInitialized)
                throw new InvalidOperationException("You must Initialize before you can call GetState");


            Vector3 state = new Vector3();
            if (isActive)
            {
                KeyboardState kbd = g_Controller.GET.KeyboardStates[0];
                // Z starts at -1, the arrow keys add a 0.1 tilt, and Normalize then keeps the
                // length at 1. For example, Left with Up gives (-0.1, 0.1, -1), which becomes
                // about (-0.099, 0.099, -0.990). Right overrides Left, and Down overrides Up, when
                // both are held.
                state.Z = -1;
                //Keyboard->accelerometer
                if (kbd.IsKeyDown(Keys.Left))
                    state.X = -0.1f;

                if (kbd.IsKeyDown(Keys.Right))
                    state.X = 0.1f;

                if (kbd.IsKeyDown(Keys.Up))
                    state.Y = 0.1f;

                if (kbd.IsKeyDown(Keys.Down))
                    state.Y = -0.1f;
                state.Normalize();
                 
            }
      
            return new AccelerometerState(state, isActive);
        }
        
    }

    /// <summary>
    /// A read-only snapshot whose properties have private setters and are set only through the
    /// constructor.
    /// </summary>
    public struct AccelerometerState
    {
        public AccelerometerState(Vector3 acceleration, bool isActive) : this()
        {
            this.Acceleration = acceleration;
            this.IsActive = isActive;
        }
        public Vector3 Acceleration { get; private set; }
        public bool IsActive { get; private set; }
        public override string ToString()
        {
            return string.Format("Acceleration: {0}, IsActive: {1}", Acceleration, IsActive);
        }
    }
}
