 
/*
 * Delegate taking an XNA Keys value and a shift-state flag.
 */
using Microsoft.Xna.Framework.Input;
 
namespace Peldeza.Engine
{
    public delegate void OnKeyTypePress(Keys in_Key, bool in_Shift);
}
