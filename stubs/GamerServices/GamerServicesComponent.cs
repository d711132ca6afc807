/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (not in
 * MonoGame), the component that pumped Xbox LIVE services each frame. There are none here, so it
 * does nothing.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game in_Game)
            : base(in_Game)
        {
        }
    }
}
