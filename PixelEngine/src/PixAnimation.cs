#region Using Statements

using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace PixelEngine
{
    public class PixAnimationSequence
    {
        #region Properties

        string name;
        public string Name
        {
            get { return name; }
        }

        int[] frames;
        public int[] Frames
        {
            get { return frames; }
        }

        float animationSpeed;
        public float AnimationSpeed
        {
            get { return animationSpeed; }
            set { animationSpeed = value; }
        }

        bool loop;
        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        Action frameSwitchAction;
        public Action FrameSwitchAction
        {
            get { return frameSwitchAction; }
            set { frameSwitchAction = value; }
        }

        #endregion

        public PixAnimationSequence(
                string name,
                int[] frames,
                float animationSpeed,
                bool loop)
            : this(name, frames, animationSpeed, loop, null)
        {
        }

        public PixAnimationSequence(
                string name,
                int[] frames,
                float animationSpeed,
                bool loop,
                Action frameSwitchAction)
        {
            this.name = name;
            this.frames = frames;
            this.animationSpeed = animationSpeed;
            this.loop = loop;
            this.frameSwitchAction = frameSwitchAction;
        }
    }

    /// <summary>
    /// Plays named frame sequences from a sprite sheet of equal cells, numbered left to right and
    /// then top to bottom.
    /// </summary>
    public class PixAnimation
    {
        #region Properties

        PixImage spriteSheetImage;
        public int SpriteWidth
        {
            get { return spriteWidth; }
            set { spriteWidth = value; }
        }

        int spriteWidth;
        public int SpriteHeight
        {
            get { return spriteHeight; }
            set { spriteHeight = value; }
        }

        int spriteHeight;
        public PixImage SpriteSheetImage
        {
            get { return spriteSheetImage; }
            set { spriteSheetImage = value; }
        }

        Rectangle spriteSubRectangle;
        public Rectangle SpriteSubRectangle
        {
            get { return spriteSubRectangle; }
        }

        PixAnimationSequence currentSequence;
        public PixAnimationSequence CurrentSequence
        {
            get { return currentSequence; }
        }

        float currentFloatFrame;
        /// <summary>
        /// Current position in the current animation sequence
        /// </summary>
        public float CurrentPosition
        {
            get { return currentFloatFrame; }
        }

        int currentFrame;
        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        Dictionary<string, PixAnimationSequence> sequences = 
            new Dictionary<string, PixAnimationSequence>();

        PixAnimationSequence revertSequence;

        #endregion

        public PixAnimation(PixImage spriteSheet, int spriteWidth, int spriteHeight)
        {
            spriteSheetImage = spriteSheet;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;

            spriteSubRectangle.Width = spriteWidth;
            spriteSubRectangle.Height = spriteHeight;
        }

        public static Rectangle GetFrameRectangle(
            PixImage image,
            int spriteWidth,
            int spriteHeight,
            int frame)
        {
            // For example, 32-wide sprites on a 128-wide sheet: frame 5 gives offset 160, so x 32
            // and y is one sprite height. This assumes the sheet width is a multiple of the sprite
            // width.
            int spriteOnSheet = frame * spriteWidth;

            return
                new Rectangle(
                    spriteOnSheet % image.Width,
                    (spriteOnSheet / image.Width) * spriteHeight,
                    spriteWidth,
                    spriteHeight);
        }

        /// <summary>
        /// Create a new sequence that holds its first frame and does not loop
        /// </summary>
        public void AddSequence(
                string name,
                int[] frames)
        {
            AddSequence(name, frames, 0, false, null);
        }

        /// <summary>
        /// Create a new sequence that stops at its last frame
        /// </summary>
        public void AddSequence(
                string name,
                int[] frames,
                float animationSpeed)
        {
            AddSequence(name, frames, animationSpeed, false, null);
        }

        /// <summary>
        /// Create a new sequence in this sheet
        /// </summary>
        /// <param name="name">Name of the sequence</param>
        /// <param name="frames">A sequence in the form of an array of frame numbers</param>
        /// <param name="animationSpeed">Rate of progression in frames per second</param>
        /// <param name="loop">Whether the sequence should loop, or stop at the last frame</param>
        public void AddSequence(
                string name,
                int[] frames,
                float animationSpeed,
                bool loop)
        {
            AddSequence(name, frames, animationSpeed, loop, null);
        }

        /// <summary>
        /// Create a new sequence in this sheet
        /// </summary>
        /// <param name="name">Name of the sequence</param>
        /// <param name="frames">A sequence in the form of an array of frame numbers</param>
        /// <param name="animationSpeed">Rate of progression in frames per second</param>
        /// <param name="loop">Whether the sequence should loop, or stop at the last frame</param>
        /// <param name="frameSwitchAction">Action to execute when this animation switches to a new frame</param>
        public void AddSequence(
                string name,
                int[] frames,
                float animationSpeed,
                bool loop,
                Action frameSwitchAction)
        {
            // A repeated name replaces the earlier sequence. The first sequence added becomes
            // current, but the sprite rectangle is not set until a sequence is played.
            sequences[name] = new PixAnimationSequence(
                name,
                frames,
                animationSpeed,
                loop,
                frameSwitchAction);

            if (currentSequence == null)
                currentSequence = sequences[name];
        }

        /// <summary>
        /// Get a sequence
        /// </summary>
        /// <param name="name">Name of the sequence</param>
        /// <returns>The sequence</returns>
        public PixAnimationSequence GetSequence(string name)
        {
            // Throws KeyNotFoundException for an unknown name.
            return sequences[name];
        }

        public void PlaySequence(string name)
        {
            PlaySequence(name, 0f, false);
        }

        public void PlaySequence(string name, float startPosition)
        {
            PlaySequence(name, startPosition, false);
        }

        /// <summary>
        /// Switch to a new sequence
        /// </summary>
        /// <param name="name">Name of the sequence</param>
        /// <param name="startPosition">Initial position within the sequence in frames</param>
        public void PlaySequence(string name, float startPosition, bool revert)
        {
            PlaySequence(sequences[name], startPosition, revert);
        }

        public void PlaySequence(PixAnimationSequence sequence, float startPosition, bool revert)
        {
            // Reverting to the same sequence would restart it forever, so revert is dropped in
            // that case.
            if (revert && sequence == currentSequence)
                revert = false;

            if (revert)
            {
                // Update switches back to this sequence when a non-looping sequence ends.
                revertSequence = currentSequence;
            }
            else
            {
                revertSequence = null;
            }

            currentSequence = sequence;
            // The start position wraps. For example, 5.5 in a 4-frame sequence starts at 1.5.
            currentFloatFrame = startPosition % currentSequence.Frames.Length;
            currentFrame = (int)Math.Floor(currentFloatFrame);

            // The action also runs for the starting frame.
            if (sequence.FrameSwitchAction != null)
                sequence.FrameSwitchAction();

            UpdateSprite();
        }

        public void ClearRevertSequence()
        {
            revertSequence = null;
        }

        /// <summary>
        /// Set a specific frame
        /// </summary>
        /// <param name="frame">Frame to set</param>
        public void SetFrame(int frame)
        {
            // The frame is an index into the current sequence's Frames, not a sheet frame.
            currentFloatFrame = currentFrame = frame;

            UpdateSprite();
        }

        /// <summary>
        /// Set a random frame
        /// </summary>
        public void RandomizeFrame()
        {
            currentFloatFrame = PixGameBase.Random.Next() * currentSequence.Frames.Length;
            currentFrame = (int)Math.Floor(currentFloatFrame);
            UpdateSprite();
        }

        /// <summary>
        /// Pick one of the frames in the current sequence
        /// </summary>
        public void RandomizeFrameLocked()
        {
            // Stays within the current sequence, but the sprite rectangle is not updated until the
            // next frame change.
            currentFrame = PixGameBase.Random.Next(currentSequence.Frames.Length);
            currentFloatFrame = currentFrame;
        }

        /// <summary>
        /// Called every update to animate the current sequence
        /// </summary>
        /// <param name="secondsElapsed">Time elapsed since the last update in seconds</param>
        public void Update(float secondsElapsed)
        {
            currentFloatFrame += currentSequence.AnimationSpeed * secondsElapsed;

            // A non-looping sequence past its end either restarts the revert sequence from 0 or
            // holds at the last frame.
            if (!currentSequence.Loop &&
                currentFloatFrame >= currentSequence.Frames.Length)
            {
                if (revertSequence != null)
                {
                    PlaySequence(revertSequence, 0, false);
                    revertSequence = null;
                }
                else
                {
                    // Only the float position is clamped here; currentFrame keeps its last value.
                    currentFloatFrame = currentSequence.Frames.Length - 1;
                }
            }
            else
            {
                int frame = (int)Math.Floor(currentFloatFrame);

                if (currentFrame != frame)
                {
                    if ((!currentSequence.Loop) && (frame >= currentSequence.Frames.Length))
                    { }
                    else
                    {
                        // Wraps for looping sequences. For example, a 4-frame loop at 4.2 shows
                        // frame 0.
                        currentFrame = frame % currentSequence.Frames.Length;

                        if (currentSequence.FrameSwitchAction != null)
                            currentSequence.FrameSwitchAction();

                        UpdateSprite();
                    }
                }

                // Keeps the float position in range, so it cannot grow without bound while
                // looping.
                currentFloatFrame %= currentSequence.Frames.Length;
            }
        }

        private void UpdateSprite()
        {
            // Uses the same cell layout as GetFrameRectangle.
            int spriteOnSheet = currentSequence.Frames[currentFrame] * spriteWidth;

            spriteSubRectangle.X = spriteOnSheet % spriteSheetImage.Width;
            spriteSubRectangle.Y = (spriteOnSheet / spriteSheetImage.Width) * spriteHeight;
        }
    }
}
