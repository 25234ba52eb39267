using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditorGame
{
    /// <summary>
    /// A monster or spikes standing on one tile. Touching it kills the player.
    /// </summary>
    class Enemy
    {
        AnimationPlayer sprite;

        /// <summary>
        /// Bottom centre of its tile.
        /// </summary>
        Vector2 position;

        public bool IsSpikes
        {
            get { return isSpikes; }
        }
        bool isSpikes;

        public Rectangle BoundingRectangle
        {
            get { return new Rectangle((int)position.X - Tile.Width / 2, (int)position.Y - Tile.Height, Tile.Width, Tile.Height); }
        }

        public Enemy(Texture2D idle, Vector2 position, bool isSpikes)
        {
            this.position = position;
            this.isSpikes = isSpikes;
            sprite.PlayAnimation(new Animation(idle, 0.15f, true));
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            sprite.Draw(gameTime, spriteBatch, position, SpriteEffects.None);
        }
    }
}
