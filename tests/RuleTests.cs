/*
 * Checks the pure game rules without playing a level: choosing a tile's sheet cell from its
 * matching neighbours, stepping animation frames, and the circle and rectangle overlap helpers.
 * Textures are created blank at the needed sizes on the game's graphics device; only their sizes
 * and identities matter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace LevelEditorGame.Tests
{
    [Collection("Game")]
    public class RuleTests
    {
        [Fact]
        public void TileIndexIsTheCellOfTheMatchingNeighbours()
        {
            using (Driver driver = new Driver())
            {
                GraphicsDevice device = driver.Game.GraphicsDevice;
                Texture2D sheet = new Texture2D(device, 160, 160);
                Texture2D other = new Texture2D(device, 160, 160);
                Texture2D single = new Texture2D(device, 40, 40);

                // Neighbour bits are up 1, left 2, down 4 and right 8; the sum picks the cell in a
                // four-column sheet, so up alone gives cell 1, (1,0).
                Assert.Equal(new Vector2(0, 0), Index(sheet, null, null, null, null));
                Assert.Equal(new Vector2(1, 0), Index(sheet, sheet, null, null, null));
                // Left and down: 110 in binary, 6.
                Assert.Equal(new Vector2(2, 1), Index(sheet, null, sheet, sheet, null));
                // All four neighbours give 15, the last cell, (3,3).
                Assert.Equal(new Vector2(3, 3), Index(sheet, sheet, sheet, sheet, sheet));
                // Only a neighbour with the same texture counts: here only the right one matches,
                // giving 8, that is column 0, row 2.
                Assert.Equal(new Vector2(0, 2), Index(sheet, other, other, null, sheet));
                // A 40 by 40 texture gives (0,0) even with all four neighbours matching.
                Assert.Equal(new Vector2(0, 0), Index(single, single, single, single, single));

                // A one-by-two map: corner[0,1] is the down neighbour, and the other three fall
                // outside the array without error, so the index is 4, (0,1).
                Tile[,] corner = { { new Tile(sheet, TileCollision.Impassable), new Tile(sheet, TileCollision.Impassable) } };
                corner[0, 0].setTileIndex(corner, 0, 0);
                Assert.Equal(new Vector2(0, 1), corner[0, 0].TileIndex);
            }
        }

        /// <summary>
        /// The index of a centre tile in a 3x3 map with the given up, left, down and right
        /// neighbours.
        /// </summary>
        static Vector2 Index(Texture2D centre, Texture2D up, Texture2D left, Texture2D down, Texture2D right)
        {
            // Indexing is [x, y], so [1,0] is above the centre and [0,1] left of it; the corner
            // cells stay null and are never read.
            Tile[,] map = new Tile[3, 3];
            map[1, 1] = new Tile(centre, TileCollision.Impassable);
            map[1, 0] = new Tile(up, TileCollision.Impassable);
            map[0, 1] = new Tile(left, TileCollision.Impassable);
            map[1, 2] = new Tile(down, TileCollision.Impassable);
            map[2, 1] = new Tile(right, TileCollision.Impassable);
            map[1, 1].setTileIndex(map, 1, 1);
            return map[1, 1].TileIndex;
        }

        [Fact]
        public void AnimationPlayerStepsFramesLoopingOrStoppingAtTheLast()
        {
            using (Driver driver = new Driver())
            {
                Texture2D strip = new Texture2D(driver.Game.GraphicsDevice, 120, 40);
                SpriteBatch spriteBatch = new SpriteBatch(driver.Game.GraphicsDevice);
                Animation looping = new Animation(strip, 0.1f, true);
                Animation once = new Animation(strip, 0.1f, false);
                // A 120 by 40 strip gives three frames.
                Assert.Equal(3, looping.FrameCount);

                AnimationPlayer player = new AnimationPlayer();
                player.PlayAnimation(looping);
                spriteBatch.Begin();
                // 0.25 s at 0.1 s a frame is two whole steps, frame 2.
                Draw(ref player, spriteBatch, 0.25);
                Assert.Equal(2, player.FrameIndex);
                // Replaying the animation that is already playing keeps the current frame, and the
                // next 0.1 s wraps from 2 back to 0.
                player.PlayAnimation(looping);
                Assert.Equal(2, player.FrameIndex);
                Draw(ref player, spriteBatch, 0.1);
                Assert.Equal(0, player.FrameIndex);

                player.PlayAnimation(once);
                Assert.Equal(0, player.FrameIndex);
                // 0.55 s would be five steps, but a non-looping animation stops at its last frame,
                // 2.
                Draw(ref player, spriteBatch, 0.55);
                Assert.Equal(2, player.FrameIndex);
                spriteBatch.End();
            }
        }

        static void Draw(ref AnimationPlayer player, SpriteBatch spriteBatch, double seconds)
        {
            // Total time is zero and only the elapsed time is given, so each call advances the
            // animation by exactly the given seconds.
            player.Draw(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds)), spriteBatch, Vector2.Zero, SpriteEffects.None);
        }

        [Fact]
        public void CircleIntersectsRectangle()
        {
            Rectangle box = new Rectangle(0, 0, 40, 40);
            // The box's right edge is x = 40: a centre at 50 is 10 away, inside the radius 13,
            // while at 53 it is exactly 13, which does not count.
            Assert.True(new Circle(new Vector2(50, 20), 13).Intersects(box));
            Assert.True(new Circle(new Vector2(20, 20), 13).Intersects(box));
            Assert.False(new Circle(new Vector2(53, 20), 13).Intersects(box));
            // The nearest point is the corner (40,40), about 14.1 away, beyond 13.
            Assert.False(new Circle(new Vector2(50, 50), 13).Intersects(box));
        }

        [Fact]
        public void IntersectionDepthPointsOutOfTheOtherRectangle()
        {
            Rectangle a = new Rectangle(0, 0, 40, 40);
            // Centres 20,20 and 50,25 are 30 and 5 apart against half-sizes summing to 40, so the
            // overlap is 10 and 35, signed to push a left and up, away from the other box.
            Assert.Equal(new Vector2(-10, -35), a.GetIntersectionDepth(new Rectangle(30, 5, 40, 40)));
            Assert.Equal(new Vector2(10, 5), a.GetIntersectionDepth(new Rectangle(-30, -35, 40, 40)));
            // Boxes that only share an edge give zero depth.
            Assert.Equal(Vector2.Zero, a.GetIntersectionDepth(new Rectangle(40, 0, 40, 40)));
        }
    }
}
