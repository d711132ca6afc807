/*
 * Holds a text string together with a colour, both set by the constructor.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
	public class ColoredString
	{
		public Color c;
		public string s;

		public ColoredString(Color in_Color, string in_Text)
		{
			s = in_Text;
			c = in_Color;
		}
	}
}
