using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditorGame
{
    /// <summary>
    /// A helper for playing Animations.
    /// </summary>
    struct AnimationPlayer
    {
        /// <summary>
        /// Gets the animation which is currently playing.
        /// </summary>
        public Animation Animation
        {
            get { return animation; }
        }
        Animation animation;
        /// <summary>
        /// Gets the index of the current frame in the animation.
        /// </summary>
        public int FrameIndex
        {
            get { return frameIndex; }
        }
        int frameIndex;
        /// <summary>
        /// The amount of time in seconds that the current frame has been shown for.
        /// </summary>
        float time;
        /// <summary>
        /// Gets a texture origin at the bottom center of each frame.
        /// </summary>
        public Vector2 Origin
        {
            // The origin sits at the bottom centre, so the draw position marks the frame's feet
            // rather than its top-left corner.
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }

        /// <summary>
        /// The comparison is by reference, so passing the animation that is already playing keeps
        /// its frame and time.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
                return;

            // Start the new animation.
            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }

        /// <summary>
        /// Advances the time position and draws the current frame of the animation.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            // Frames are cut as squares whose side is the texture height, laid side by side. Frame
            // 2 of a 48-pixel-high strip starts at x = 96.
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A long update can advance several frames, and the remainder carries over. With
            // FrameTime 0.1 and 0.25 s elapsed, two frames advance and 0.05 s is kept.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    // A looping animation wraps from the last frame back to 0.
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // A non-looping animation stays on its last frame.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // clip the texture so that it only has one frame
            Rectangle sourceRectangle = new Rectangle(FrameIndex * Animation.Texture.Height,0,Animation.Texture.Height,Animation.Texture.Height);
            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position,sourceRectangle, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
