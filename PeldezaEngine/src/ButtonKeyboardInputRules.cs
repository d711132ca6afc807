/*
 * Three rule values, 0 to 2; MAX_RULES equals their count.
 */
namespace Peldeza.Engine
{
    public enum ButtonKeyboardInputRules : byte
    {
        Numbers = 0,
        Letters = 1,
        Punctuation = 2,
        MAX_RULES = 3
    }
}
