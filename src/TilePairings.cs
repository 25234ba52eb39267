/*
 * Maps single characters in tile and pickup grids to loaded textures for blocks, the platform, the
 * exit, monsters, spikes and a shared pickup sprite.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections;

namespace LevelEditorGame
{
    class TilePairings
    {
        /// <summary>
        /// Keys are boxed chars, so lookups must pass a char; a string key with the same letter
        /// would not match.
        /// </summary>
        Hashtable tilePairings = new Hashtable();
        public TilePairings(ContentManager content)
        {
            tilePairings.Add('X', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Tiles/Exit"));
            tilePairings.Add('#', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Tiles/BlockA0"));
            tilePairings.Add('-', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Tiles/Platform"));

            tilePairings.Add('A', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/MonsterA/Idle"));
            tilePairings.Add('B', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/MonsterB/Idle"));
            tilePairings.Add('C', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/MonsterC/Idle"));
            tilePairings.Add('D', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/MonsterD/Idle"));
            tilePairings.Add('E', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/Spikes/Idle"));
            tilePairings.Add('F', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/Spikes2/Idle"));
            tilePairings.Add('~', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Tiles/BlockB0"));
            tilePairings.Add(':', content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Tiles/BlockB0"));

            // Adds char codes 97 through 121 ('a' to 'y'), all sharing the pickup sprite.
            // Hashtable.Add throws on a duplicate key, so these must not overlap the entries
            // above.
            for (var i = 97; i < 122; i++)
            {
                tilePairings.Add((char)i, content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Sprites/PickUp"));
            }
        }

        public Microsoft.Xna.Framework.Graphics.Texture2D texture(char tileType)
        {
            // The Hashtable indexer returns null for an unmapped character, which Editor.Draw
            // treats as nothing to draw.
            return (Microsoft.Xna.Framework.Graphics.Texture2D)tilePairings[tileType];
        }
    }
}
