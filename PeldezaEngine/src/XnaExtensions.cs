/*
 * Extension methods on XNA types that the engine and UI call: the frame's elapsed seconds, a
 * rectangle's top left corner, and drawing an integer as text. DrawInt32 writes the digits into
 * one reused buffer instead of making a string, so drawing numbers every frame makes no garbage.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Helpers
{
    public static class XnaExtensions
    {
        /// <summary>
        /// Room for the longest Int32, "-2147483648".
        /// </summary>
        private static readonly char[] Digits = new char[11];
        private static readonly StringBuilder IntText = new StringBuilder(11);

        public static float GetElapsedSeconds(this GameTime in_GameTime)
        {
            return (float)in_GameTime.ElapsedGameTime.TotalSeconds;
        }

        public static Point GetTopLeft(this Rectangle in_Rectangle)
        {
            return new Point(in_Rectangle.X, in_Rectangle.Y);
        }

        /// <summary>
        /// Draws in_Value in decimal with its top left at in_Position, unrotated and on layer 1,
        /// as g_Camera2D.RenderText draws strings.
        /// </summary>
        public static void DrawInt32(this SpriteBatch in_SpriteBatch, SpriteFont in_Font, int in_Value, Vector2 in_Position, Color in_Color, float in_Scale)
        {
            // A long, so that negating int.MinValue does not overflow.
            long value = in_Value;
            bool negative = value < 0;
            if (negative)
                value = -value;

            int start = Digits.Length;
            do
            {
                start--;
                Digits[start] = (char)('0' + (int)(value % 10));
                value /= 10;
            }
            while (value > 0);

            if (negative)
            {
                start--;
                Digits[start] = '-';
            }

            IntText.Clear();
            IntText.Append(Digits, start, Digits.Length - start);
            in_SpriteBatch.DrawString(in_Font, IntText, in_Position, in_Color, 0.0f, Vector2.Zero, in_Scale, SpriteEffects.None, 1.0f);
        }
    }
}
