/*
 * Holds one level cell's texture and collision type. For a texture wider than one cell, it picks
 * which 40 by 40 frame of a 4 by 4 sheet to draw, based on which of the four neighbours have the
 * same texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LevelEditorGame
{
    struct Tile
    {
        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
            TileIndex = Vector2.Zero;
            
        }

        /// <summary>
        /// Reads tileMap[x, y] but stores the result in the instance it is called on, so it must be
        /// called on that array element itself. Each matching neighbour sets one binary digit
        /// written as a decimal number: up 1, left 10, down 100, right 1000. Empty or out-of-range
        /// neighbours add nothing.
        /// </summary>
        public void setTileIndex(Tile[,] tileMap, int x, int y)
        {
            Tile tile = tileMap[x,y];
            if (tile.Texture !=null && tile.Texture.Width > Tile.Width) // when sprites are too big, they need smaller sprite sets that match up for different cases, restricted to only set for DrawIndexes
            {
                int index = 0;
                if (y-1 >= 0 && tileMap[x,y-1].Texture != null)
                {
                    if (tile.Texture.Equals(tileMap[x,y-1].Texture))
                    { 
                        index +=1;
                    }
                }

                if (x-1 >= 0 && tileMap[x-1,y].Texture != null)
                {
                    if (tile.Texture.Equals(tileMap[x-1,y].Texture))
                    { 
                        index +=10;
                    }
                }
                    
                if (y+1 < tileMap.GetLength(1) && tileMap[x, y+1].Texture != null)
                {
                    if (tile.Texture.Equals(tileMap[x, y+1].Texture))
                    {
                        index += 100;
                    }
                }

                if (x+1 < tileMap.GetLength(0) && tileMap[x+1, y].Texture != null)
                {
                    if (tile.Texture.Equals(tileMap[x+1, y].Texture))
                    {
                        index += 1000;
                    }
                }

                // Example: matching up and right gives 1001, which read as binary is 9. That makes
                // column 9 % 4 = 1 and row (9 - 1) / 4 = 2, and DrawIndex turns this into a source
                // rectangle at (40, 80).
                int indexD = ToDecimal(index.ToString());
                int col = indexD % 4;
                int row = (indexD - col)/4;
                TileIndex = new Vector2(col,row);
            }
        }

        public static int ToDecimal(string bin) 
        {
          return (int)System.Convert.ToInt64(bin, 2);
        } 

        public static readonly Vector2 Size = new Vector2(Width, Height);

        public Texture2D Texture;

        public TileCollision Collision;

        public Rectangle DrawIndex
        {
            get
            {
                return new Rectangle(((int)TileIndex.X) * Tile.Width, ((int)TileIndex.Y) * Tile.Height, Tile.Width, Tile.Height);
            }
        }

        public Vector2 TileIndex;

        public const int Width = 40;

        public const int Height = 40;
    }
}
