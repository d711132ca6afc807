/*
 * Rebuilds an XNAPowerPointShow from compiled content by reading a slide count, that many external
 * texture references added in order, then the transparency color and amount, so the reads must
 * follow this order.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.PowerPoint
{
    public class PPTReader : ContentTypeReader<XNAPowerPointShow>
    {
        protected override XNAPowerPointShow Read(ContentReader input, XNAPowerPointShow existingInstance)
        {
            XNAPowerPointShow PPT = new XNAPowerPointShow();
            int SlideCount = input.ReadInt32();
            for (int i = 0; i < SlideCount; i++)
            {
                // Each slide is a separate asset, loaded through its reference.
                Texture2D Slide = input.ReadExternalReference<Texture2D>();
                PPT.AddSlide(Slide);
            }

            PPT.TransparencyColor = input.ReadColor();
            PPT.TransparencyAmount = input.ReadSingle();

            return PPT;
        }
    }
}
