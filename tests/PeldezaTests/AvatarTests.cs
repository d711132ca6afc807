/*
 * Checks AvatarBlendedAnimation against tiny hand-made clips that each hold bone 0 at a fixed x.
 * The blended bone's x therefore shows how far a fade has gone, and positions show which clip is
 * advancing. A last test checks the faint helpers, with PeldezaMath.Rand pinned to a seeded
 * generator and then restored.
 */
using System;
using Microsoft.Xna.Framework;
using Peldeza.Engine;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class AvatarTests
    {
        /// <summary>
        /// A clip that holds bone 0 at x = in_X from its start.
        /// </summary>
        private static CustomAvatarAnimationPlayer Clip(float in_X, double in_Seconds)
        {
            // One keyframe at time zero is enough, since the bone holds that translation for the
            // whole clip.
            return new CustomAvatarAnimationPlayer(TimeSpan.FromSeconds(in_Seconds),
                new[] { new CustomAvatarKeyframe(0, TimeSpan.Zero, Matrix.CreateTranslation(in_X, 0, 0)) });
        }

        [Fact]
        public void PlayFadesFromTheCurrentClipToTheNextOverAQuarterSecond()
        {
            CustomAvatarAnimationPlayer Walk = Clip(1f, 2), Run = Clip(3f, 2);
            var Blended = new AvatarBlendedAnimation(Walk);

            // With no fade under way, the bone sits at Walk's x of 1.
            Blended.Update(TimeSpan.FromMilliseconds(100), true);
            Assert.Equal(1f, Blended.BoneTransforms[0].Translation.X);

            Blended.Play(Run);
            // This is 100 ms into the 250 ms fade, so x = 1 + (3 - 1) * 0.4 = 1.8.
            Blended.Update(TimeSpan.FromMilliseconds(100), true);
            Assert.Equal(1.8f, Blended.BoneTransforms[0].Translation.X, 4);
            // CurrentPosition follows the clip being faded to, which has run 100 ms.
            Assert.Equal(TimeSpan.FromMilliseconds(100), Blended.CurrentPosition);

            // Another 150 ms ends the fade at 250 ms, which leaves Run's x of 3.
            Blended.Update(TimeSpan.FromMilliseconds(150), true);
            Assert.Equal(3f, Blended.BoneTransforms[0].Translation.X, 4);
            // Playing the clip that is already current does not restart it, so its position goes
            // from 250 to 350 ms.
            Blended.Play(Run);
            Blended.Update(TimeSpan.FromMilliseconds(100), true);
            Assert.Equal(TimeSpan.FromMilliseconds(350), Run.CurrentPosition);
        }

        [Fact]
        public void PlayingTheCurrentClipDuringAFadeKeepsIt()
        {
            CustomAvatarAnimationPlayer Walk = Clip(1f, 2), Run = Clip(3f, 2);
            var Blended = new AvatarBlendedAnimation(Walk);

            Blended.Play(Run);
            Blended.Update(TimeSpan.FromMilliseconds(100), true);
            // Asking for Walk during the fade to Run is expected to keep Walk, so after 300 ms the
            // bone is back at x = 1.
            Blended.Play(Walk);
            Blended.Update(TimeSpan.FromMilliseconds(300), true);

            Assert.Equal(1f, Blended.BoneTransforms[0].Translation.X, 4);
        }

        [Fact]
        public void LoopRangeReachesThePlayerAndOnCompleteFiresWhenTheClipPassesItsEnd()
        {
            CustomAvatarAnimationPlayer Wave = Clip(1f, 1);
            var Blended = new AvatarBlendedAnimation(Wave) { LoopFrom = TimeSpan.FromMilliseconds(200), LoopTo = TimeSpan.FromMilliseconds(800) };
            int Completed = 0;
            Blended.OnComplete += () => Completed++;

            // 900 ms into a 1 s clip that loops from 200 to 800 ms wraps once: 900 - 800 + 200 =
            // 300 ms.
            Blended.Update(TimeSpan.FromMilliseconds(900), true);
            Assert.Equal(Blended.LoopFrom, Wave.LoopFrom);
            Assert.Equal(Blended.LoopTo, Wave.LoopTo);
            Assert.Equal(TimeSpan.FromMilliseconds(300), Wave.CurrentPosition);
            Assert.Equal(0, Completed);

            // With looping off, 300 + 800 = 1100 ms passes the 1000 ms end. OnComplete fires once
            // and the position stops at Length.
            Blended.Update(TimeSpan.FromMilliseconds(800), false);
            Assert.Equal(1, Completed);
            Assert.Equal(Wave.Length, Wave.CurrentPosition);
        }

        [Fact]
        public void FaintAnimationsAreKnownAndARandomFaintIsOneOfThem()
        {
            Assert.True(AvatarAnim.Faint3.IsFaint());
            Assert.False(AvatarAnim.Dance.IsFaint());

            FastRandom WasRand = PeldezaMath.Rand;
            try
            {
                // A fixed seed makes the twenty picks the same on every run. The finally block
                // puts the shared generator back.
                PeldezaMath.Rand = new FastRandom(7);
                for (int i = 0; i < 20; i++)
                    Assert.True(AnimationHelpers.GetRandomFaint().IsFaint());
            }
            finally
            {
                PeldezaMath.Rand = WasRand;
            }
        }
    }
}
