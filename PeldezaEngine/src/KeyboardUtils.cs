/*
 * Turns a pressed key into the character it types on a US keyboard layout: letters (upper case
 * with shift), digits and the symbols above them, the number pad, space and punctuation. Keys
 * that type nothing (shift, arrows, back space, enter, function keys...) give false.
 */
using Microsoft.Xna.Framework.Input;

namespace Peldeza.Engine
{
    public static class KeyboardUtils
    {
        /// <summary>
        /// What shift and D0 to D9 type.
        /// </summary>
        private const string ShiftedDigits = ")!@#$%^&*(";

        public static bool KeyToString(Keys in_Key, bool in_Shift, out char out_Char)
        {
            if (in_Key >= Keys.A && in_Key <= Keys.Z)
            {
                out_Char = (char)((in_Shift ? 'A' : 'a') + (in_Key - Keys.A));
                return true;
            }

            if (in_Key >= Keys.D0 && in_Key <= Keys.D9)
            {
                out_Char = in_Shift ? ShiftedDigits[in_Key - Keys.D0] : (char)('0' + (in_Key - Keys.D0));
                return true;
            }

            if (in_Key >= Keys.NumPad0 && in_Key <= Keys.NumPad9)
            {
                out_Char = (char)('0' + (in_Key - Keys.NumPad0));
                return true;
            }

            switch (in_Key)
            {
                case Keys.Space: out_Char = ' '; return true;
                case Keys.OemTilde: out_Char = in_Shift ? '~' : '`'; return true;
                case Keys.OemMinus: out_Char = in_Shift ? '_' : '-'; return true;
                case Keys.OemPlus: out_Char = in_Shift ? '+' : '='; return true;
                case Keys.OemOpenBrackets: out_Char = in_Shift ? '{' : '['; return true;
                case Keys.OemCloseBrackets: out_Char = in_Shift ? '}' : ']'; return true;
                case Keys.OemPipe: out_Char = in_Shift ? '|' : '\\'; return true;
                case Keys.OemBackslash: out_Char = in_Shift ? '|' : '\\'; return true;
                case Keys.OemSemicolon: out_Char = in_Shift ? ':' : ';'; return true;
                case Keys.OemQuotes: out_Char = in_Shift ? '"' : '\''; return true;
                case Keys.OemComma: out_Char = in_Shift ? '<' : ','; return true;
                case Keys.OemPeriod: out_Char = in_Shift ? '>' : '.'; return true;
                case Keys.OemQuestion: out_Char = in_Shift ? '?' : '/'; return true;
                case Keys.Multiply: out_Char = '*'; return true;
                case Keys.Add: out_Char = '+'; return true;
                case Keys.Subtract: out_Char = '-'; return true;
                case Keys.Decimal: out_Char = '.'; return true;
                case Keys.Divide: out_Char = '/'; return true;
            }

            out_Char = '\0';
            return false;
        }
    }
}
