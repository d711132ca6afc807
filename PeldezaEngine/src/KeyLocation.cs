/*
 * Pairs an XNA key with its display string and a screen rectangle, which starts as
 * Rectangle.Empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Peldeza.Engine
{
	public class KeyLocation
	{
		public string CHA;
		public Keys Key;
		public Rectangle RenderLoc;

		public KeyLocation(Keys in_Key, string in_Cha)
		{
			RenderLoc = Rectangle.Empty;
			Key = in_Key;
			CHA = in_Cha;
		}
	}
}
