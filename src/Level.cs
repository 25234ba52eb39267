using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LevelEditorGame
{
    /// <summary>
    /// A level read from a text file: its tile map, the player, enemies and pickups, and the
    /// inventory of collected pickups that edit mode places back into the map. Its characters are
    /// listed in the README.
    /// </summary>
    class Level : IDisposable
    {
        #region Fields

        Tile[,] tiles;

        /// <summary>
        /// The shape rows given for each pickup letter after the map.
        /// </summary>
        Dictionary<char, List<String>> shapes = new Dictionary<char, List<String>>();

        List<PickUp> pickUps = new List<PickUp>();
        List<Enemy> enemies = new List<Enemy>();
        List<Rectangle> exits = new List<Rectangle>();

        Vector2 start;
        Viewport viewport;

        Editor editor = null;
        PauseScreen pauseScreen = null;

        /// <summary>
        /// The selected entry of Inventory; Editor steps it.
        /// </summary>
        public int pickUpIndex = 0;

        #endregion

        #region Properties

        public ContentManager Content
        {
            get { return content; }
        }
        ContentManager content;

        public TilePairings TilePairings
        {
            get { return tilePairings; }
        }
        TilePairings tilePairings;

        public Player Player
        {
            get { return player; }
        }
        Player player;

        /// <summary>
        /// The collected pickups, in the order they were collected.
        /// </summary>
        public List<PickUp> Inventory
        {
            get { return inventory; }
        }
        List<PickUp> inventory = new List<PickUp>();

        public bool ReachedExit
        {
            get { return reachedExit; }
        }
        bool reachedExit;

        public Texture2D VictoryCutscene
        {
            get { return victoryCutscene; }
        }
        Texture2D victoryCutscene;

        public bool RestartedLevel
        {
            get { return restartedLevel; }
        }
        bool restartedLevel;

        public bool ReturnToTitle
        {
            get { return returnToTitle; }
        }
        bool returnToTitle;

        public bool ExitGame
        {
            get { return exitGame; }
        }
        bool exitGame;

        /// <summary>
        /// How long the restart key has been held.
        /// </summary>
        public TimeSpan ResetHeld
        {
            get { return resetHeld; }
        }
        TimeSpan resetHeld = TimeSpan.Zero;

        /// <summary>
        /// Width of the map in tiles.
        /// </summary>
        public int Width
        {
            get { return tiles.GetLength(0); }
        }

        /// <summary>
        /// Height of the map in tiles.
        /// </summary>
        public int Height
        {
            get { return tiles.GetLength(1); }
        }

        /// <summary>
        /// Width of the viewport in tiles.
        /// </summary>
        public int ScreenWidth
        {
            get { return viewport.Width / Tile.Width; }
        }

        /// <summary>
        /// Height of the viewport in tiles.
        /// </summary>
        public int ScreenHeight
        {
            get { return viewport.Height / Tile.Height; }
        }

        #endregion

        #region Loading

        public Level(IServiceProvider serviceProvider, string path)
        {
            content = new ContentManager(serviceProvider, "Content");
            viewport = ((IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice.Viewport;
            tilePairings = new TilePairings(content);
            victoryCutscene = content.Load<Texture2D>("Overlays/you_win");

            // The map runs up to the first empty line; after it, each pickup letter stands alone
            // on a line, followed by the rows of its shape.
            string[] lines = File.ReadAllLines(path);
            int height = Array.IndexOf(lines, "");
            if (height < 0)
                height = lines.Length;
            List<String> shape = null;
            for (int i = height + 1; i < lines.Length; ++i)
            {
                if (lines[i].Length == 0)
                    shape = null;
                else if (shape == null)
                    shapes.Add(lines[i][0], shape = new List<String>());
                else
                    shape.Add(lines[i]);
            }

            tiles = new Tile[lines[0].Length, height];
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    tiles[x, y] = LoadTile(lines[y][x], x, y);
                }
            }
            SetTileIndexes();

            player = new Player(this, start);
        }

        /// <summary>
        /// Makes what a level file's character stands for at tile (x, y). Characters that stand
        /// for no tile leave an empty one.
        /// </summary>
        private Tile LoadTile(char tileType, int x, int y)
        {
            Vector2 bottomCenter = new Vector2(x * Tile.Width + Tile.Width / 2, (y + 1) * Tile.Height);
            switch (tileType)
            {
                case '.':
                    break;
                case '#':
                    return new Tile(tilePairings.texture(tileType), TileCollision.Impassable);
                case ':':
                    return new Tile(tilePairings.texture(tileType), TileCollision.Passable);
                case '~':
                case '-':
                    return new Tile(tilePairings.texture(tileType), TileCollision.Platform);
                case 'X':
                    exits.Add(new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height));
                    return new Tile(tilePairings.texture(tileType), TileCollision.Passable);
                case '1':
                    start = bottomCenter;
                    break;
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                    // 'E' and 'F' are spikes, the others monsters.
                    enemies.Add(new Enemy(tilePairings.texture(tileType), bottomCenter, tileType >= 'E'));
                    break;
                default:
                    // A pickup letter; the pickup floats at the centre of its tile.
                    pickUps.Add(new PickUp(this, bottomCenter - new Vector2(0, Tile.Height / 2), shapes[tileType]));
                    break;
            }
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Lets every sheet texture pick the cell that fits its neighbours.
        /// </summary>
        private void SetTileIndexes()
        {
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    tiles[x, y].setTileIndex(tiles, x, y);
                }
            }
        }

        public void Dispose()
        {
            Content.Unload();
        }

        #endregion

        #region Requests

        public void Unpause()
        {
            pauseScreen = null;
        }

        public void RestartLevel()
        {
            restartedLevel = true;
        }

        public void SetReturnToTitle()
        {
            returnToTitle = true;
        }

        public void SetExitGame()
        {
            exitGame = true;
        }

        /// <summary>
        /// The player lives again at the start; inventory, placed blocks and collected pickups
        /// stay as they are.
        /// </summary>
        public void StartNewLife()
        {
            Player.Reset(start);
        }

        #endregion

        #region Edit mode

        public PickUp CurrentlySelectedPickUp()
        {
            return Inventory[pickUpIndex];
        }

        /// <summary>
        /// Width in tiles of the selected pickup; 1, the red cursor, while the inventory is empty.
        /// </summary>
        public int CurrentlySelectedPickUpWidth()
        {
            return Inventory.Count > 0 ? CurrentlySelectedPickUp().Tiles.GetLength(0) : 1;
        }

        public int CurrentlySelectedPickUpHeight()
        {
            return Inventory.Count > 0 ? CurrentlySelectedPickUp().Tiles.GetLength(1) : 1;
        }

        /// <summary>
        /// True where a tile with a texture stands, and outside the map.
        /// </summary>
        public bool TileExists(Vector2 tile)
        {
            int x = (int)tile.X;
            int y = (int)tile.Y;
            return x < 0 || y < 0 || x >= Width || y >= Height || tiles[x, y].Texture != null;
        }

        /// <summary>
        /// Places the selected pickup's shape with its top-left corner at the cursor, unless one of
        /// its cells is taken; the placed pickup leaves the inventory.
        /// </summary>
        public void SetPickUp(Vector2 cursor)
        {
            char[,] shape = CurrentlySelectedPickUp().Tiles;
            for (int y = 0; y < shape.GetLength(1); ++y)
                for (int x = 0; x < shape.GetLength(0); ++x)
                    if (shape[x, y] != '.' && TileExists(cursor + new Vector2(x, y)))
                        return;

            for (int y = 0; y < shape.GetLength(1); ++y)
                for (int x = 0; x < shape.GetLength(0); ++x)
                    if (shape[x, y] != '.')
                        tiles[(int)cursor.X + x, (int)cursor.Y + y] = LoadTile(shape[x, y], (int)cursor.X + x, (int)cursor.Y + y);
            SetTileIndexes();

            Inventory.RemoveAt(pickUpIndex);
            pickUpIndex = Math.Max(0, Math.Min(pickUpIndex, Inventory.Count - 1));
        }

        #endregion

        #region Update

        public TileCollision GetCollision(int x, int y)
        {
            return tiles[x, y].Collision;
        }

        /// <summary>
        /// Runs the pause menu while paused and the editor in edit mode; otherwise plays.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (pauseScreen != null)
            {
                pauseScreen.Update(gameTime);
            }
            else if (Game1.KeyPressed(Keys.E) || Game1.ButtonPressed(Buttons.Y))
            {
                editor = editor == null ? new Editor(this) : null;
            }
            else if (editor != null)
            {
                editor.Update(gameTime);
            }
            else if (Game1.KeyPressed(Keys.Escape) || Game1.ButtonPressed(Buttons.Start))
            {
                pauseScreen = new PauseScreen(this);
            }
            else
            {
                UpdatePlay(gameTime);
            }
        }

        private void UpdatePlay(GameTime gameTime)
        {
            // Holding the restart key for four seconds restarts the level.
            if (Game1.KeyboardState.IsKeyDown(Keys.R) || Game1.GamePadState.IsButtonDown(Buttons.Back))
            {
                resetHeld += gameTime.ElapsedGameTime;
                if (resetHeld >= TimeSpan.FromSeconds(4))
                    RestartLevel();
            }
            else
            {
                resetHeld = TimeSpan.Zero;
            }

            for (int i = pickUps.Count - 1; i >= 0; --i)
            {
                PickUp pickUp = pickUps[i];
                pickUp.Update(gameTime);
                if (Player.IsAlive && pickUp.BoundingCircle.Intersects(Player.BoundingRectangle))
                {
                    pickUp.OnCollected(Player);
                    pickUps.RemoveAt(i);
                    Inventory.Add(pickUp);
                }
            }

            if (!Player.IsAlive)
                return;
            Player.Update(gameTime);
            if (ReachedExit)
                return;

            Rectangle bounds = Player.BoundingRectangle;
            if (bounds.Top >= Height * Tile.Height)
                Player.OnKilled(false, false);
            foreach (Enemy enemy in enemies)
            {
                if (enemy.BoundingRectangle.Intersects(bounds))
                    Player.OnKilled(!enemy.IsSpikes, enemy.IsSpikes);
            }
            foreach (Rectangle exit in exits)
            {
                if (Player.IsAlive && exit.Intersects(bounds))
                    reachedExit = true;
            }
        }

        #endregion

        #region Draw

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    Tile tile = tiles[x, y];
                    if (tile.Texture != null)
                        spriteBatch.Draw(tile.Texture, new Vector2(x, y) * Tile.Size, tile.DrawIndex, Color.White);
                }
            }
            foreach (PickUp pickUp in pickUps)
                pickUp.Draw(gameTime, spriteBatch, TilePairings);
            foreach (Enemy enemy in enemies)
                enemy.Draw(gameTime, spriteBatch);
            Player.Draw(gameTime, spriteBatch);

            if (editor != null)
                editor.Draw(gameTime, spriteBatch);
            if (pauseScreen != null)
                pauseScreen.Draw(gameTime, spriteBatch);
        }

        #endregion
    }
}
