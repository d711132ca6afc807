 
using Microsoft.Xna.Framework.Input;
 
namespace Peldeza.Engine
{
    public delegate void OnKeyTypePress(Keys in_OemMinus, bool in_P1);
}
