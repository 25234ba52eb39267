/*
 * Runs an in-level placement cursor. The constructor puts the cursor, in tile coordinates, near
 * the player. Update reads pad and keyboard presses to cycle the level's inventory selection, move
 * the cursor and place the selected pickup through the level. Draw overlays a grid, a ghost of the
 * selected pickup with a cursor on each cell, and the inventory bar. The cursor, the level's
 * pickUpIndex and its Inventory are shared state, so after a selection change or a placement the
 * cursor is clamped again to keep the selected pickup on screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LevelEditorGame
{
    class Editor
    {
        /// <summary>
        /// Cursor position in tiles, not pixels; Draw multiplies it by Tile.Size.
        /// </summary>
        private Vector2 cursorPosition;
        public Vector2 Position
        {
          get { return cursorPosition; }
          set { cursorPosition = value; }
        }
        private Level level = null;
        private Texture2D selectedTile = null;

        public Editor(Level level)
        {
            this.level = level;
            Player asta = level.Player;
            // Converts the player's pixel position to a tile column one right of the player and a
            // row one up. Example: a player at (205.3, 400) gives 206 / 40 = 5, plus 1 = column 6,
            // and 400 / 40 - 1 = row 9.
            int x = ((int)Math.Ceiling(asta.Position.X))/Tile.Width +1;
            int y = ((int)Math.Ceiling(asta.Position.Y))/Tile.Height -1;
            // When the sprite is not flipped the cursor moves two columns left, so the example
            // above lands on column 4.
            if (asta.Flip == SpriteEffects.None)
            {
                x -= 2;
            }
            cursorPosition = new Vector2(x,y);
            // Pulls the cursor back until the selected pickup's whole footprint fits within the
            // screen size in tiles, and keeps it at tile 0 or beyond.
            while (cursorPosition.X + level.CurrentlySelectedPickUpWidth() > level.ScreenWidth)
            {
                cursorPosition.X -= 1;
            }

            while (cursorPosition.Y + level.CurrentlySelectedPickUpHeight() > level.ScreenHeight)
            {
              cursorPosition.Y -= 1;
            }
            cursorPosition = Vector2.Max(cursorPosition, Vector2.Zero);

            selectedTile = loadTileTexture("BlockA0");
        }
       
        private Texture2D loadTileTexture(string name)
        {
            return level.Content.Load<Texture2D>("Tiles/" + name);
        }

        public void Update(GameTime gameTime)
        {
            // go through the different pickups
            if ((Game1.ButtonPressed(Buttons.RightTrigger) || Game1.KeyPressed(Keys.S)) && level.Inventory.Count > 0)
            {
                // Cycles forward and wraps to the first pickup; the Count > 0 guard keeps the
                // modulo from dividing by zero. Because the backward branch is an else-if, a frame
                // with both presses only steps forward.
                level.pickUpIndex = (level.pickUpIndex + 1) % level.Inventory.Count;
                // A newly selected pickup can have a different footprint, so the cursor is clamped
                // again.
                KeepCursorInBoundariesOfScreen();
            }
            else if ((Game1.ButtonPressed(Buttons.LeftTrigger) || Game1.KeyPressed(Keys.A)) && level.Inventory.Count > 0)
            {
                level.pickUpIndex -= 1;
                if (level.pickUpIndex < 0)
                {
                    level.pickUpIndex = level.Inventory.Count - 1;
                }
                KeepCursorInBoundariesOfScreen();
            }

            // move the cursor position
            if ((Game1.ButtonPressed(Buttons.DPadLeft) || Game1.ButtonPressed(Buttons.LeftThumbstickLeft) || Game1.KeyPressed(Keys.Left)) && cursorPosition.X > 0.0f)
                cursorPosition.X -= 1;
            // Right and down moves stop where the footprint's far edge would pass level.Width or
            // level.Height, not the screen size.
            if ((Game1.ButtonPressed(Buttons.DPadRight) || Game1.ButtonPressed(Buttons.LeftThumbstickRight) || Game1.KeyPressed(Keys.Right)) && cursorPosition.X + level.CurrentlySelectedPickUpWidth() < level.Width)
                cursorPosition.X += 1; 
            if ((Game1.ButtonPressed(Buttons.DPadUp) || Game1.ButtonPressed(Buttons.LeftThumbstickUp) || Game1.KeyPressed(Keys.Up)) && cursorPosition.Y > 0.0f)
                cursorPosition.Y -= 1;
            if ((Game1.ButtonPressed(Buttons.DPadDown) || Game1.ButtonPressed(Buttons.LeftThumbstickDown) || Game1.KeyPressed(Keys.Down)) && cursorPosition.Y + level.CurrentlySelectedPickUpHeight() < level.Height)
                cursorPosition.Y += 1;

            // process a selection
            if ((Game1.ButtonPressed(Buttons.A) || Game1.KeyPressed(Keys.Z)) && level.Inventory.Count > 0)
            {
                // The level places the pickup at the cursor's tile position, and the cursor is
                // then clamped against whichever pickup is selected afterwards.
                level.SetPickUp(cursorPosition);
                KeepCursorInBoundariesOfScreen();
            }
        }

        private void KeepCursorInBoundariesOfScreen()
        {
            if (level.Inventory.Count > 0)
            {
                // GetLength(0) of the pickup grid is its width in tiles and GetLength(1) its
                // height, matching the tiles[x, y] indexing in Draw.
                char[,] tiles = level.Inventory[level.pickUpIndex].Tiles;
                Vector2 topLeft = new Vector2(0,0);
                // This is the largest top-left tile that still fits the footprint. With a screen
                // 32 tiles wide and a pickup 3 wide, X is clamped to 0..29.
                Vector2 bottomRight = new Vector2(level.ScreenWidth - tiles.GetLength(0),level.ScreenHeight - tiles.GetLength(1));
                cursorPosition =  Vector2.Clamp(cursorPosition,topLeft, bottomRight);
            }

        }    

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Color opacity = new Color(255, 255, 255, 150);
            spriteBatch.Draw(level.Content.Load<Texture2D>("Backgrounds/Grid"), new Vector2(0,0), opacity);
            
            if (level.Inventory.Count > 0)
            {
                char[,] tiles = level.CurrentlySelectedPickUp().Tiles;
                for (int y = 0; y < tiles.GetLength(1); y++)
                    for (int x = 0; x < tiles.GetLength(0); x++)
                    {
                        Vector2 at = new Vector2(x,y);
                        Texture2D cursor = null;
                        Vector2 pos = cursorPosition + at;
                        // Each cell is checked on its own, so only cells over an existing tile get
                        // the red cursor.
                        if (level.TileExists(pos))
                        {
                            cursor = loadTileTexture("RedCursor");
                        }
                        else
                        {
                            cursor = loadTileTexture("Cursor");
                        }
                        Vector2 position = (cursorPosition * Tile.Size) + new Vector2(x*Tile.Width,y*Tile.Height);
                        Texture2D texture = level.TilePairings.texture(tiles[x,y]);
                        // A character with no texture pairing draws neither ghost nor cursor, and
                        // only the top-left 40 by 40 region of a larger texture is shown.
                        if (texture != null)
                        {
                            spriteBatch.Draw(texture, position, new Rectangle(0, 0, Tile.Width, Tile.Height), opacity);
                            spriteBatch.Draw(cursor, position, Color.White);
                        }
                    }
            }
            else
            {
                spriteBatch.Draw(loadTileTexture("RedCursor"), cursorPosition * Tile.Size, Color.White);
            }
            DrawInventory(spriteBatch);
        }

        private void DrawInventory(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < level.Inventory.Count; i += 1)
            {
                PickUp pickUp = level.Inventory[i];
                Rectangle TitleSafeArea = spriteBatch.GraphicsDevice.Viewport.TitleSafeArea;
                // The division is done before the multiplication. A safe area 1280 wide with three
                // pickups gives 1280 / 4 = 320, placing them at 320, 640 and 960.
                int x = (TitleSafeArea.Width / (level.Inventory.Count + 1) * (i + 1)); // evenly distrubute them on the screen
                int y = (TitleSafeArea.Y + 40);
                Vector2 position = new Vector2(x, y);
                spriteBatch.Draw(loadTileTexture("BigBox"), position, Color.White);
                pickUp.drawPickUp(spriteBatch,position, level.TilePairings);

                if (i == level.pickUpIndex)
                {
                    spriteBatch.Draw(loadTileTexture("Cursor"), position, Color.White);
                }
            }
        }
    }
}
