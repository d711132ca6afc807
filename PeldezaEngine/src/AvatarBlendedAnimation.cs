/*
 * Plays one avatar animation and, when Play is given another, fades the skeleton from the old clip
 * to the new one over a quarter second before handing over to it. Update drives everything: it
 * scales the step by PlaySpeed, pushes LoopFrom and LoopTo into the current player, advances the
 * current clip and, while fading, the target, then writes the bones into one array that
 * BoneTransforms exposes. Play only arms the fade (or drops it when given the current clip); the
 * target replaces the current clip inside Update once the fade time is used up. OnComplete
 * handlers run at the end of the Update in which the current clip passes its length.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using System.Collections.ObjectModel;

namespace Peldeza.Engine
{
    /// <summary>
    /// Blends between avatar animations. The current animation is expected to be a CustomAvatarAnimationPlayer,
    /// which is given the LoopFrom and LoopTo range on every update.
    /// </summary>
    public class AvatarBlendedAnimation : IAvatarAnimation
    {
        /// <summary>
        /// Single output buffer, sized to the avatar skeleton, that every Update overwrites in
        /// place.
        /// </summary>
        readonly Matrix[] avatarBones = new Matrix[AvatarRenderer.BoneCount];

        /// <summary>
        /// After calling Update(), this property contains the latest set of skinning
        /// bone transform matrices, which can be used to render the model.
        /// </summary>
        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>
        /// Wraps avatarBones rather than copying it, so a caller holding this collection sees each
        /// new Update's bones with no new allocation.
        /// </summary>
        readonly ReadOnlyCollection<Matrix> boneTransforms;

        /// <summary>
        /// Gets the current facial expression for this animation. Normally, expression
        /// values accompany the skeletal information in the animation clip. However, it
        /// is valid to construct an AvatarAnimation with a null clip, in which case the
        /// animation will be entirely defined by procedurally generated expressions.
        /// </summary>
        public AvatarExpression Expression
        {
            // Comes from the current clip only, so during a fade the face keeps the outgoing
            // animation's expression until the swap.
            get { return currentAnimation.Expression; }
        }

        private TimeSpan blendCurrentTime;

        /// <summary>
        /// Fade length of 250 ms; blend progress is blendCurrentTime divided by this.
        /// </summary>
        private readonly TimeSpan blendTotalTime = new TimeSpan(0, 0, 0, 0, 250);

        /// <summary>
        /// Multiplies each Update's step; for example 0.5 turns a 100 ms step into 50 ms for both
        /// clips and for the fade.
        /// </summary>
        public float PlaySpeed = 1f;

        IAvatarAnimation currentAnimation;
        IAvatarAnimation targetAnimation;

        /// <summary>
        /// Set by Play so the next Update can treat a zero or negative step specially; cleared on
        /// every Update.
        /// </summary>
        bool FirstFrameOfTransition = false;

        public AvatarBlendedAnimation(IAvatarAnimation startingAnimation)
        {
            currentAnimation = startingAnimation;

            boneTransforms = new ReadOnlyCollection<Matrix>(avatarBones);
        }

        /// <summary>
        /// Copied into the current CustomAvatarAnimationPlayer on every Update, so a change takes
        /// effect on the next frame.
        /// </summary>
        public TimeSpan LoopFrom;
        public TimeSpan LoopTo;

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            // On the first frame after Play a negative step is turned positive, so the new clip
            // and the fade never start by moving backwards; a zero step stays zero.
            if (FirstFrameOfTransition && elapsedAnimationTime <= TimeSpan.Zero)
            {
                elapsedAnimationTime = -elapsedAnimationTime;
            }
            FirstFrameOfTransition = false;

            // The scaled tick count is truncated to a whole number of ticks.
            elapsedAnimationTime = new TimeSpan((long)(PlaySpeed * elapsedAnimationTime.Ticks));

            bool callEvent = false;
            // Tested before advancing: with Length 2 s, position 1.9 s and a 0.2 s step, 2.1 s
            // exceeds 2 s, so the callback is due. Only the current clip is tested, never the
            // target that is fading in.
            if (onComplete != null && currentAnimation.Length < elapsedAnimationTime + currentAnimation.CurrentPosition)
                callEvent = true;
            
            ((CustomAvatarAnimationPlayer)currentAnimation).LoopFrom = LoopFrom;
            ((CustomAvatarAnimationPlayer)currentAnimation).LoopTo = LoopTo;


            // The current clip must be a CustomAvatarAnimationPlayer or the casts above throw;
            // this covers any clip given to Play, since it becomes current when its fade ends.
            currentAnimation.Update(elapsedAnimationTime, loop);


            if (targetAnimation == null)
            {
                // If we're not blending, no special work is necessary. We can
                // just directly return the desired animation's bone transforms.
                currentAnimation.BoneTransforms.CopyTo(avatarBones, 0);
            }
            else
            {
                // If we are blending, update our target animation then interpolate
                // together the bone transforms from the current clip and the target.
                targetAnimation.Update(elapsedAnimationTime, loop);

                ReadOnlyCollection<Matrix> transforms1 = currentAnimation.BoneTransforms;
                ReadOnlyCollection<Matrix> transforms2 = targetAnimation.BoneTransforms;

                // The fade advances by the already scaled step, so PlaySpeed also stretches or
                // shortens the fade.
                blendCurrentTime += elapsedAnimationTime;

                // For example, 100 ms into the fade gives 0.1 / 0.25 = 0.4.
                float blend = (float)
                    (blendCurrentTime.TotalSeconds / blendTotalTime.TotalSeconds);

                // transforms1 and transforms2 were read before this swap, so this last frame still
                // blends them at 1, which gives the target's pose.
                if (blend >= 1)
                {
                    currentAnimation = targetAnimation;
                    targetAnimation = null;

                    blend = 1;
                }

                // Each bone is rebuilt from rotation and translation only, so any scale in the
                // source matrices does not reach avatarBones.
                for (int i = 0; i < avatarBones.Length; i++)
                {
                    // For the rotation components of the transformation, use Quaternion.Slerp.
                    Quaternion rotation1 =
                        Quaternion.CreateFromRotationMatrix(transforms1[i]);

                    Quaternion rotation2 =
                        Quaternion.CreateFromRotationMatrix(transforms2[i]);

                    Quaternion rotation = Quaternion.Slerp(rotation1, rotation2, blend);

                    // For the translation component, use Vector3.Lerp.
                    Vector3 translation1 = transforms1[i].Translation;
                    Vector3 translation2 = transforms2[i].Translation;

                    Vector3 translation;

                    Vector3.Lerp(ref translation1, ref  translation2, blend, out  translation);

                    // Combine the interpolated rotation and translation values.
                    avatarBones[i] = Matrix.CreateFromQuaternion(rotation) *
                                     Matrix.CreateTranslation(translation);
                }
            }

            // Handlers run after avatarBones already holds this frame's pose.
            if (callEvent)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Switches from the current animation to the specified new animation.
        /// Typically, this will be paired with a call to player.PlayAnimation,
        /// which returns AvatarAnimation object you can pass into this method.
        /// Calling this method fades between the old and new clips, so you can
        /// use it to smoothly switch between arbitrary and animations in response
        /// to user input or other events.
        /// </summary>
        public void Play(IAvatarAnimation nextAnimation)
        {
            // Passing the current clip keeps it and drops any fade away from it; passing the clip
            // that is already fading in restarts its fade from zero.
            if (currentAnimation == nextAnimation) { targetAnimation = null; return; } //dont do unneccesary blending

            FirstFrameOfTransition = true;

            targetAnimation = nextAnimation;

            targetAnimation.CurrentPosition = TimeSpan.Zero;

            blendCurrentTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Gets or sets the position within the clip from which the
        /// avatar animation is currently playing.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get
            {
                // While fading, the position refers to the incoming clip, which becomes current
                // when the fade ends.
                if (targetAnimation != null)
                    return targetAnimation.CurrentPosition;

                return currentAnimation.CurrentPosition;
            }
            set
            {
                if (targetAnimation != null)
                    targetAnimation.CurrentPosition = value;
                else
                    currentAnimation.CurrentPosition = value;
            }
        }
        
        /// <summary>
        /// Gets the length of the current animation clip.
        /// </summary>
        public TimeSpan Length
        {
            get
            {
                // Same rule as CurrentPosition: the incoming clip wins while a fade runs.
                if (targetAnimation != null)
                    return targetAnimation.Length;

                return currentAnimation.Length;
            }
        }


        /// <summary>
        /// Backing delegate for OnComplete; it is null when nothing is subscribed, which is what
        /// Update tests.
        /// </summary>
        Action onComplete;

        public event Action OnComplete
        {
            add
            {
                // Lock-free add: the combined delegate is stored only if onComplete still holds the value
                // it was built from; otherwise CompareExchange returns the newer value and the
                // loop retries with it.
                Action c = onComplete;
                Action comparand;
                do
                {
                    comparand = c;
                    Action value2 = (Action)Delegate.Combine(comparand, value);
                    c = System.Threading.Interlocked.CompareExchange(ref onComplete, value2, comparand);
                }
                while ((object)c != (object)comparand);
            }
            remove
            {
                // Same retry loop as add; Delegate.Remove returns the list unchanged when the
                // handler is not in it.
                Action c = onComplete;
                Action comparand;
                do
                {
                    comparand = c;
                    Action value2 = (Action)Delegate.Remove(comparand, value);
                    c = System.Threading.Interlocked.CompareExchange(ref onComplete, value2, comparand);
                }
                while ((object)c != (object)comparand);
            }
        }

        public void ClearOnComplete()
        {
            // Drops every handler at once, without the retry loop that add and remove use.
            onComplete = null;
        }
    }
}
