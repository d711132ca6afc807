using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using Color = Microsoft.Xna.Framework.Color;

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
