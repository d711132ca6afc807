/*
 * The engine's view frustum for culling: MonoGame's BoundingFrustum built from a view-projection
 * (or projection) matrix, so it works wherever a BoundingFrustum is taken.
 */
using Microsoft.Xna.Framework;

namespace Peldeza.Engine
{
    public class BoundingFrustum2p0 : BoundingFrustum
    {
        public BoundingFrustum2p0(Matrix in_Value)
            : base(in_Value)
        {
        }
    }
}
