
/*
 * Groups the three faint animation variants, so callers can test whether an animation is any of
 * them or pick one at random.
 */
using Peldeza.MathHelpers;


namespace Peldeza.Engine
{
    public static class AnimationHelpers
    {
        public static bool IsFaint (this AvatarAnim Anim)
        {
            if (Anim == AvatarAnim.Faint)  return true;
            if (Anim == AvatarAnim.Faint2) return true;
            if (Anim == AvatarAnim.Faint3) return true;

            return false;
        }

        public static AvatarAnim GetRandomFaint ()
        {
            // The cases cover 0 to 2, and any other value falls back to Faint.
            switch (PeldezaMath.Rand.Next (0, 3))
            {
                case 0 : return AvatarAnim.Faint;
                case 1 : return AvatarAnim.Faint2;
                case 2 : return AvatarAnim.Faint3;
                    
                default : return AvatarAnim.Faint;
            }
        }
    }
}
