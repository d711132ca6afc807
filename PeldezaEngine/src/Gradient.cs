/*
 * A colour gradient over a number line, given as stops (position, colour) in rising order of
 * position. Between two stops the colour is interpolated linearly; before the first stop it is the
 * first colour and after the last stop the last colour.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class Gradient
    {
        private readonly List<KeyValuePair<double, Color>> Stops;

        public Gradient(List<KeyValuePair<double, Color>> in_Stops)
        {
            Stops = new List<KeyValuePair<double, Color>>(in_Stops);
        }

        public Color this[double in_Position]
        {
            get
            {
                if (in_Position <= Stops[0].Key)
                    return Stops[0].Value;

                for (int i = 1; i < Stops.Count; i++)
                {
                    if (in_Position <= Stops[i].Key)
                    {
                        KeyValuePair<double, Color> from = Stops[i - 1];
                        KeyValuePair<double, Color> to = Stops[i];
                        float amount = (float)((in_Position - from.Key) / (to.Key - from.Key));
                        return Color.Lerp(from.Value, to.Value, amount);
                    }
                }

                return Stops[Stops.Count - 1].Value;
            }
        }
    }
}
