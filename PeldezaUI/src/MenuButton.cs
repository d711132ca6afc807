/*
 * Button control that acts as a cursor magnet: each Update, if neither thumbstick is tilted past
 * MagnetThreshold and the cursor lies within MagnetDistance of the button's center, it pulls the
 * cursor toward that center and sets HasMouse.
 */
using Peldeza.Engine;

using Microsoft.Xna.Framework;

namespace Peldeza.UI
{
    public class MenuButton : Control
    {
        public bool HasMouse;
        public float MagnetDistance;
        public ButtonSize SizeOfButton;

        public float MagnetThreshold = 0.5f;

        public MenuButton(Vector2 in_PositionPercentageReleventToParent, Vector2 in_Size, Control in_Parent, ButtonSize in_ButtonSize) :
            base(in_PositionPercentageReleventToParent, in_Size, in_Parent)
        {
            ControlType = ControlTypes.Button;

            // Half the diagonal: a 200 by 60 button gives about 104.4 pixels.
            MagnetDistance = in_Size.Length() / 2;
            SizeOfButton = in_ButtonSize;
        }

        public override void HandleInput(GameTime in_GameTime)
        {
            base.HandleInput(in_GameTime);
        }

        public override void Update(GameTime in_GameTime)
        {
            // Cleared every call, so HasMouse is true only on updates where the cursor was in
            // range.
            HasMouse = false;
            base.Update(in_GameTime);

            // Don't update input unless it's open and display
            if (IsOpen == false)
            {
                return;
            }

            // If we're not using a thumbstick!
            if (g_Controller.GET.LeftThumbStickVal.Length() <= MagnetThreshold && g_Controller.GET.RightThumbStickVal.Length() <= MagnetThreshold)
            {
                Vector2 MousePos = g_Controller.GET.MousePositionOnScreen;

                // Snap cursor
                float Dist = Vector2.Distance(MousePos, Position);
                if (Dist > MagnetDistance)
                {
                    return;
                }
                HasMouse = true;

                // Pull falls linearly from 1 at the center to 0 at MagnetDistance, and the cursor
                // moves a third of that along its offset: at half the distance it moves one sixth
                // of the way to the center each update.
                float Pull = (Dist / MagnetDistance - 1f) * -1f;
                g_Controller.GET.MousePositionOnScreen -= (MousePos - Position) * (Pull / 3f);
            }
        }
    }
}
