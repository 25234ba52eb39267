/*
 * Provides a bouncing collectible whose icon is a small character grid. The constructor copies a
 * list of strings into a char grid indexed [x, y], loads the pickup sound and keeps the level for
 * content access. Update sets a sine-based vertical offset from game time and X position. Position
 * adds that offset to the base position, and both BoundingCircle and Draw use Position, so
 * collision and drawing move together. Draw fills a 40x40 square with the 'a' texture, then has
 * drawPickUp scale every non-'.' grid character into a centred cell inside that square.
 * OnCollected plays the loaded sound.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LevelEditorGame
{
    class PickUp
    {

        #region Fields

        public const int PointValue = 30;


        // Sound played when a pick up gets collected.
        SoundEffect collectedSound;

        TilePairings tilePairings;


        int width;
        int height;

        // Physics state.
        Vector2 basePosition;
        float bounce;

        Level level;
        char[,] tiles;

        #endregion

        
        //getters

        #region Properties

        public int Width {
            get { return width; }
        }

        public int Height {
            get { return height; }
        }

        public Level Level {
            get { return level; }
        }

        public char[,] Tiles {
            get { return tiles; }
        }

        public Vector2 Position {
            get { return basePosition + new Vector2(0.0f, bounce); }
        }

        public Circle BoundingCircle {
            // The radius is one third of a tile width, and the centre follows the bounced
            // Position, not the base position.
            get { return new Circle(Position, Tile.Width / 3.0f); }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new pick up.
        /// </summary>
        public PickUp(Level level, Vector2 position, List<String> blockString)
        {
            this.level = level;
            this.basePosition = position;


            // Width comes from the first string only. An empty list throws here, and any later row
            // shorter than the first throws an index error in the loop below.
            this.width = blockString[0].Length;
            this.height = blockString.Count;

            // Allocate the tile grid.
            this.tiles = new char[this.width, this.height];

            for (int y = 0; y < this.Height; ++y)
            {
                for (int x = 0; x < this.Width; ++x)
                {
                    char tileType = blockString[y][x];

                    this.tiles[x, y] = tileType;
                }
            }

            tilePairings = new TilePairings(level.Content);

            LoadContent();
        }

        /// <summary>
        /// Loads the pick up sound.
        /// </summary>
        public void LoadContent()
        {

            
            // Load the pick up collect sound.
            collectedSound = level.Content.Load<SoundEffect>("Sounds/PickUpCollected");
        }

        #endregion

        #region Update

        /// <summary>
        /// Bounces up and down in the air to entice players to collect them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Bounce control constants
            const float BounceHeight = 0.18f;
            // Multiplies seconds, so the phase advances 3 radians per second, a full bounce about
            // every 2.1 seconds.
            const float BounceRate = 3.0f;
            // The phase shift per pixel of X, so pickups at different X positions peak at
            // different times.
            const float BounceSync = -0.75f;

            // Bounce along a sine curve over time.
            // Include the X coordinate so that neighboring pick ups bounce in a nice wave pattern.             
            double t = gameTime.TotalGameTime.TotalSeconds * BounceRate + Position.X * BounceSync;
            // Sine stays within [-1, 1], so the offset is at most 0.18 tile heights above or below
            // basePosition.
            bounce = (float)Math.Sin(t) * BounceHeight * Tile.Height;
        }

       
        
        #endregion

        #region Draw

        public void OnCollected(Player collectedBy)
        {
            //on pick up

            collectedSound.Play();
            

            
        }

        /// <summary>
        /// Draws a pick up.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, TilePairings tilePairings)
        {

            // Position is treated as the centre of a 40x40 box: subtracting 20 gives its top-left
            // corner, truncated to whole pixels.
            Vector2 position = new Vector2((int)(Position.X - 20), (int)(Position.Y - 20));

            spriteBatch.Draw(tilePairings.texture('a'), new Rectangle((int)position.X, (int)position.Y, 40, 40),
            new Rectangle(0, 0, 40, 40),
            Color.White, 0, Vector2.Zero, SpriteEffects.None, 1);

            drawPickUp(spriteBatch, position, tilePairings);

        }

        public void drawPickUp(SpriteBatch spriteBatch, Vector2 location, TilePairings tilePairings)
        {
            for (int y = 0; y < Tiles.GetLength(1); ++y)
            {
                for (int x = 0; x < Tiles.GetLength(0); ++x)
                {
                    char tileType = Tiles[x, y];

                    // Blank space
                    if (tileType == '.')
                        continue;
                    
                    else 
                    {


                        // Fitting the grid into the 40-pixel box uses integer division. For a
                        // 3-wide, 2-high grid: cellWidth 13 and cellHeight 20.
                        int cellWidth = 40 / Tiles.GetLength(0);
                        int cellHeight = 40 / Tiles.GetLength(1);

                        // The smaller of the two is used so cells stay square and fit both
                        // directions. In the example this is 13, reduced by 3 to 10.
                        int cellSize = cellWidth > cellHeight ? cellHeight : cellWidth;
                        cellSize -= 3;

                        int usedWidth = cellSize * Tiles.GetLength(0);
                        // Leftover space is split evenly on both sides. In the example, usedWidth
                        // 30 gives marginX 5, and usedHeight 20 gives marginY 10.
                        int marginX = (40 - usedWidth) / 2;

                        int usedHeight = cellSize * Tiles.GetLength(1);
                        int marginY = (40 - usedHeight) / 2;

                        // The cell's screen position is the margin plus the box's top-left corner
                        // plus the column (or, on the next line, row) times the cell size.
                        int dx = marginX + (int)location.X + cellSize * x;
                        int dy = marginY + (int)location.Y + cellSize * y;



                        Rectangle destination = new Rectangle(dx, dy, cellSize, cellSize);

                        Texture2D tex = tilePairings.texture(tileType);

                        spriteBatch.Draw(tex, destination, Color.White);
                    }
                }
            }
        }
        #endregion
    }
}
