/*
 * Plays level 0 and level 1 through Driver, checking the loaded tile map, movement and collision,
 * pickups, the three ways to die and what confirming does after each, and the move from one level
 * to the next and finally to the credits splash. Positions are bottom-centre pixels on 40-pixel
 * tiles: tile (x, y) corresponds to x * 40 + 20, y * 40 + 40, so the start (2,16) is 100, 680.
 * Tests place the player directly with Player.Reset and then let the game run.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LevelEditorGame.Tests
{
    /// <summary>
    /// Level 0 as PlayScreen loads it: start (2,16), blocks at (8..9, 15..16), pickups 'a' at
    /// (8,14) and 'b' at (17,13), platform (14..19, 14), monster (15,16), spikes (23,16), exit
    /// (30,16). Level 1: a pit at (11..16, 17), platform (24..27, 15), exit (26,14).
    /// </summary>
    [Collection("Game")]
    public class PlayTests
    {
        [Fact]
        public void LevelFileLoadsTilesStartPickUpsAndEnemies()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                // 32 by 18 tiles of 40 pixels fill 1280 by 720.
                Assert.Equal(32, level.Width);
                Assert.Equal(18, level.Height);
                Assert.Equal(new Vector2(100, 680), level.Player.Position);
                Assert.Equal(TileCollision.Impassable, level.GetCollision(8, 16));
                Assert.Equal(TileCollision.Platform, level.GetCollision(14, 14));
                // The exit is passable yet has a tile, while the monster's cell (15,16) has none.
                Assert.Equal(TileCollision.Passable, level.GetCollision(30, 16));
                Assert.True(level.TileExists(new Vector2(30, 16)));
                Assert.False(level.TileExists(new Vector2(15, 16)));
                Assert.Equal(2, ((IList)Driver.Field(level, "pickUps")).Count);
                Assert.Equal(2, ((IList)Driver.Field(level, "enemies")).Count);
                // The block's right and down neighbours match: 1100 in binary is cell 12.
                Assert.Equal(new Vector2(0, 3), ((Tile[,])Driver.Field(level, "tiles"))[8, 15].TileIndex);
            }
        }

        [Fact]
        public void PlayerWalksJumpsAndIsStoppedByWallsAndPlatforms()
        {
            using (Driver driver = Driver.Playing())
            {
                Player player = driver.Level.Player;
                driver.Hold(Keys.Right);
                driver.Run(2);
                // The block at column 8 starts at x = 320, so the player's centre stops 12 to 13
                // pixels short of it, about half the player's width.
                Assert.InRange(player.Position.X, 320 - 13, 320 - 12);
                Assert.Equal(680, player.Position.Y);
                // Facing right draws the sprite flipped.
                Assert.Equal(SpriteEffects.FlipHorizontally, player.Flip);

                driver.Hold(Keys.Space);
                driver.Run(0.25);
                Assert.True(player.Position.Y < 600);
                driver.Hold(Keys.Right);
                driver.Run(0.25);
                driver.Hold();
                driver.Run(1);
                // After the jump the player rests on top of the block's upper row, 15 * 40 = 600.
                Assert.Equal(600, player.Position.Y);

                // Up through the platform from below, then held by it from above.
                player.Reset(new Vector2(740, 680));
                driver.Hold(Keys.Space);
                driver.Run(0.1);
                driver.Hold();
                driver.Run(1.5);
                Assert.Equal(new Vector2(740, 560), player.Position);
            }
        }

        [Fact]
        public void TouchingAPickUpMovesItIntoTheInventory()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                level.Player.Reset(new Vector2(340, 600));
                driver.Hold();
                Assert.Single(level.Inventory);
                Assert.Single((IList)Driver.Field(level, "pickUps"));
            }
        }

        [Fact]
        public void MonsterSpikesAndFallKillAndConfirmGoesOn()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                // 560 is the left edge of column 14, one tile before the monster at (15,16).
                level.Player.Reset(new Vector2(560, 680));
                driver.Hold(Keys.Right);
                driver.Run(0.5);
                Assert.False(level.Player.IsAlive);
                Assert.True(level.Player.KilledByEnemy);
                Assert.False(level.Player.KilledBySpikes);
                driver.Press(Keys.Enter);
                // A death by the monster keeps the same Level object and puts the player back at
                // the start.
                Assert.Same(level, driver.Level);
                Assert.True(level.Player.IsAlive);
                Assert.Equal(new Vector2(100, 680), level.Player.Position);

                // 880 = 22 * 40 is just left of the spikes at column 23.
                level.Player.Reset(new Vector2(880, 680));
                driver.Hold(Keys.Right);
                driver.Run(0.5);
                Assert.True(level.Player.KilledBySpikes);
                Assert.False(level.Player.KilledByEnemy);
                driver.Press(Keys.Enter);
                // Unlike the monster, a death on the spikes is followed by a new Level.
                Assert.NotSame(level, driver.Level);
                Assert.True(driver.Level.Player.IsAlive);

                // Level 1's pit spans columns 11 to 16; 540 = 13 * 40 + 20 is over it, so the
                // player falls.
                ReachExitAndConfirm(driver, new Vector2(1220, 680));
                level = driver.Level;
                level.Player.Reset(new Vector2(540, 680));
                driver.Hold();
                driver.Run(1);
                Assert.False(level.Player.IsAlive);
                // A fall sets neither death flag, and confirming keeps the same Level, as with the
                // monster.
                Assert.False(level.Player.KilledByEnemy || level.Player.KilledBySpikes);
                driver.Press(Keys.Enter);
                Assert.Same(level, driver.Level);
                Assert.True(level.Player.IsAlive);
            }
        }

        [Fact]
        public void ExitLoadsTheNextLevelAndAfterTheLastTheCredits()
        {
            using (Driver driver = Driver.Playing())
            {
                ReachExitAndConfirm(driver, new Vector2(1220, 680));
                // levelIndex is a private field of the play screen, read by name.
                Assert.Equal(1, Driver.Field(driver.Screen, "levelIndex"));
                ReachExitAndConfirm(driver, new Vector2(1060, 600));
                // Level 1 is the last, so its exit leads to the credits splash.
                Assert.IsType<FullScreenSplash>(driver.Screen);
            }
        }

        /// <summary>
        /// Puts the player on the exit; once reached, the player takes no input, and confirming
        /// moves on.
        /// </summary>
        static void ReachExitAndConfirm(Driver driver, Vector2 exit)
        {
            Level level = driver.Level;
            level.Player.Reset(exit);
            driver.Hold();
            Assert.True(level.ReachedExit);
            driver.Hold(Keys.Left);
            driver.Run(0.5);
            // Once the exit is reached, holding Left for half a second leaves the player exactly
            // on the exit.
            Assert.Equal(exit, level.Player.Position);
            driver.Press(Keys.Enter);
        }
    }
}
