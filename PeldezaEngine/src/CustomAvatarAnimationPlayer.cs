/*
 * Plays an avatar animation clip made of keyframes, each giving one bone a transform from a point
 * in time on. Update moves the position by the elapsed time. While looping with a range set
 * (LoopTo after LoopFrom), passing LoopTo wraps back to LoopFrom; without a range a looping clip
 * wraps over its whole length; a clip that does not loop stops at its start or end.
 * AvatarBlendedAnimation sets LoopFrom and LoopTo on this player before each of its Updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Peldeza.Engine
{
    public class CustomAvatarAnimationPlayer : IAvatarAnimation
    {
        /// <summary>
        /// The loop range. It is used only when LoopTo is after LoopFrom and Update is asked to
        /// loop; for example 1 s to 2 s plays the clip from its start, then repeats 1 s to 2 s.
        /// </summary>
        public TimeSpan LoopFrom;
        public TimeSpan LoopTo;

        /// <summary>
        /// Keys in time order, as given to the constructor.
        /// </summary>
        readonly List<CustomAvatarKeyframe> keyframes;

        /// <summary>
        /// Index of the first key not yet applied to avatarBones.
        /// </summary>
        int currentKeyframe;

        readonly TimeSpan length;
        TimeSpan currentPosition;

        /// <summary>
        /// One transform per bone; a bone that no applied key has reached stays Identity, its
        /// rest pose.
        /// </summary>
        readonly Matrix[] avatarBones = new Matrix[AvatarRenderer.BoneCount];
        readonly ReadOnlyCollection<Matrix> boneTransforms;

        /// <summary>
        /// The keyframes must be sorted by Time; the clip starts posed at position zero.
        /// </summary>
        public CustomAvatarAnimationPlayer(TimeSpan in_Length, IList<CustomAvatarKeyframe> in_Keyframes)
        {
            length = in_Length;
            keyframes = new List<CustomAvatarKeyframe>(in_Keyframes);
            boneTransforms = new ReadOnlyCollection<Matrix>(avatarBones);

            ResetBones();
            ApplyKeyframes(TimeSpan.Zero);
        }

        /// <summary>
        /// The pose at CurrentPosition; the collection wraps the player's own array, so it
        /// follows every Update.
        /// </summary>
        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>
        /// Setting the position poses the bones for it at once.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                // Keys are only applied forwards, so going back starts again from the rest pose.
                if (value < currentPosition)
                {
                    ResetBones();
                }
                currentPosition = value;
                ApplyKeyframes(currentPosition);
            }
        }

        /// <summary>
        /// The clip holds no facial keys, so the face keeps the neutral expression.
        /// </summary>
        public AvatarExpression Expression
        {
            get { return new AvatarExpression(); }
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        public void Update(TimeSpan in_ElapsedTime, bool in_Loop)
        {
            TimeSpan time = currentPosition + in_ElapsedTime;

            if (in_Loop && LoopTo > LoopFrom)
            {
                TimeSpan loopLength = LoopTo - LoopFrom;

                // Passing LoopTo goes back to LoopFrom and keeps the overshoot: with 1 s to 2 s,
                // 2.1 s becomes 1.1 s.
                while (time > LoopTo)
                {
                    time -= loopLength;
                }
                // Playing backwards from inside the range, passing LoopFrom goes to LoopTo.
                if (currentPosition >= LoopFrom)
                {
                    while (time < LoopFrom)
                    {
                        time += loopLength;
                    }
                }
            }
            else if (in_Loop && length > TimeSpan.Zero)
            {
                // Wraps over the whole clip in either direction: with a 2 s clip, 2.5 s becomes
                // 0.5 s and -0.5 s becomes 1.5 s.
                long ticks = time.Ticks % length.Ticks;
                if (ticks < 0)
                {
                    ticks += length.Ticks;
                }
                time = new TimeSpan(ticks);
            }

            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            if (time > length)
            {
                time = length;
            }

            CurrentPosition = time;
        }

        void ResetBones()
        {
            for (int i = 0; i < avatarBones.Length; i++)
            {
                avatarBones[i] = Matrix.Identity;
            }
            currentKeyframe = 0;
        }

        /// <summary>
        /// Applies, in order, every key not yet applied whose time is at or before in_Time, so each
        /// bone ends with its latest key.
        /// </summary>
        void ApplyKeyframes(TimeSpan in_Time)
        {
            while (currentKeyframe < keyframes.Count && keyframes[currentKeyframe].Time <= in_Time)
            {
                CustomAvatarKeyframe keyframe = keyframes[currentKeyframe];
                avatarBones[keyframe.Bone] = keyframe.Transform;
                currentKeyframe++;
            }
        }
    }
}
