using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LevelEditorGame
{
    /// <summary>
    /// The player: walks, jumps, falls and is stopped by the level's tiles.
    /// </summary>
    class Player
    {
        // Movement in pixels per second.
        const float MoveSpeed = 200.0f;
        const float Gravity = 1800.0f;
        const float JumpSpeed = 700.0f;
        const float MaxFallSpeed = 600.0f;

        // The collision box is narrower and lower than the 40 px frame.
        const int BoxWidth = 24;
        const int BoxHeight = 36;

        Level level;

        Animation idleAnimation;
        Animation runAnimation;
        Animation jumpAnimation;
        Animation dieAnimation;
        AnimationPlayer sprite;

        /// <summary>
        /// The bottom centre of the player's frame.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }
        Vector2 position;

        Vector2 velocity;

        bool isOnGround;

        /// <summary>
        /// FlipHorizontally while the player faces right, None while it faces left.
        /// </summary>
        public SpriteEffects Flip
        {
            get { return flip; }
        }
        SpriteEffects flip = SpriteEffects.FlipHorizontally;

        public bool IsAlive
        {
            get { return isAlive; }
        }
        bool isAlive;

        public bool KilledByEnemy
        {
            get { return killedByEnemy; }
        }
        bool killedByEnemy;

        public bool KilledBySpikes
        {
            get { return killedBySpikes; }
        }
        bool killedBySpikes;

        public Rectangle BoundingRectangle
        {
            // The bottom is rounded up, so standing on a tile always touches it.
            get { return new Rectangle((int)Math.Round(position.X) - BoxWidth / 2, (int)Math.Ceiling(position.Y) - BoxHeight, BoxWidth, BoxHeight); }
        }

        public Player(Level level, Vector2 position)
        {
            this.level = level;
            idleAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Idle"), 0.1f, true);
            runAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Run"), 0.1f, true);
            jumpAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Jump"), 0.1f, false);
            dieAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Die"), 0.1f, false);
            Reset(position);
        }

        /// <summary>
        /// Brings the player back to life at the given position.
        /// </summary>
        public void Reset(Vector2 position)
        {
            this.position = position;
            velocity = Vector2.Zero;
            isAlive = true;
            killedByEnemy = false;
            killedBySpikes = false;
            sprite.PlayAnimation(idleAnimation);
        }

        /// <summary>
        /// Reads the input (unless the exit is reached), applies gravity and moves the player
        /// out of the tiles it runs into.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float movement = 0.0f;
            bool jumping = false;

            if (!level.ReachedExit)
            {
                KeyboardState keyboardState = Game1.KeyboardState;
                GamePadState gamePadState = Game1.GamePadState;
                movement = gamePadState.ThumbSticks.Left.X;
                if (keyboardState.IsKeyDown(Keys.Left) || gamePadState.IsButtonDown(Buttons.DPadLeft))
                    movement = -1.0f;
                else if (keyboardState.IsKeyDown(Keys.Right) || gamePadState.IsButtonDown(Buttons.DPadRight))
                    movement = 1.0f;
                jumping = keyboardState.IsKeyDown(Keys.Space) || keyboardState.IsKeyDown(Keys.Up) || gamePadState.IsButtonDown(Buttons.A);
            }

            velocity.X = movement * MoveSpeed;
            velocity.Y = Math.Min(velocity.Y + Gravity * elapsed, MaxFallSpeed);
            if (jumping && isOnGround)
                velocity.Y = -JumpSpeed;

            float previousBottom = position.Y;
            position += velocity * elapsed;
            // The map's left and right edges stop the player.
            position.X = MathHelper.Clamp(position.X, BoxWidth / 2, level.Width * Tile.Width - BoxWidth / 2);
            HandleCollisions(previousBottom);

            if (movement > 0)
                flip = SpriteEffects.FlipHorizontally;
            else if (movement < 0)
                flip = SpriteEffects.None;

            if (!isOnGround)
                sprite.PlayAnimation(jumpAnimation);
            else if (movement != 0)
                sprite.PlayAnimation(runAnimation);
            else
                sprite.PlayAnimation(idleAnimation);
        }

        /// <summary>
        /// Pushes the player out of each impassable tile along the shallower axis. Platforms hold
        /// the player only when its feet were above them before this move.
        /// </summary>
        private void HandleCollisions(float previousBottom)
        {
            isOnGround = false;
            Rectangle bounds = BoundingRectangle;
            int left = Math.Max(0, bounds.Left / Tile.Width);
            int right = Math.Min(level.Width - 1, (bounds.Right - 1) / Tile.Width);
            int top = Math.Max(0, (int)Math.Floor((float)bounds.Top / Tile.Height));
            int bottom = Math.Min(level.Height - 1, (bounds.Bottom - 1) / Tile.Height);

            for (int y = top; y <= bottom; ++y)
            {
                for (int x = left; x <= right; ++x)
                {
                    TileCollision collision = level.GetCollision(x, y);
                    if (collision == TileCollision.Passable)
                        continue;

                    Rectangle tileBounds = new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
                    Vector2 depth = bounds.GetIntersectionDepth(tileBounds);
                    if (depth == Vector2.Zero)
                        continue;

                    if (Math.Abs(depth.Y) < Math.Abs(depth.X) || collision == TileCollision.Platform)
                    {
                        if (collision == TileCollision.Platform && (previousBottom > tileBounds.Top || depth.Y > 0))
                            continue;
                        if (depth.Y < 0)
                        {
                            position.Y = tileBounds.Top;
                            isOnGround = true;
                        }
                        else
                        {
                            position.Y = tileBounds.Bottom + BoxHeight;
                        }
                        velocity.Y = 0;
                    }
                    else
                    {
                        position.X += depth.X;
                    }
                    bounds = BoundingRectangle;
                }
            }
        }

        /// <summary>
        /// Kills the player; the flags tell what killed it. A fall sets neither.
        /// </summary>
        public void OnKilled(bool byEnemy, bool bySpikes)
        {
            isAlive = false;
            killedByEnemy = byEnemy;
            killedBySpikes = bySpikes;
            sprite.PlayAnimation(dieAnimation);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            sprite.Draw(gameTime, spriteBatch, position, flip);
        }
    }
}
