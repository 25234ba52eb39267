/*
 * Exercises the in-level editor, the pause menu and the hold-to-restart key through Driver, which
 * starts play on level 0 and feeds it key input and elapsed time. Each test reads the level's
 * public members and, where needed, private fields by name through Driver.Field, so renaming
 * "editor" or "pauseScreen" in Level breaks these tests.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LevelEditorGame.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so every class marked "Game" takes its
    /// turn with the game.
    /// </summary>
    [Collection("Game")]
    public class EditTests
    {
        /// <summary>
        /// Level 0's pickups: 'a' is ".#." over "###", 'b' is "~~~~".
        /// </summary>
        [Fact]
        public void EditModeCyclesMovesAndPlacesThePickUps()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                // 340 = 8 * 40 + 20 and 600 = 15 * 40, so the player stands inside pickup 'a' at
                // (8,14) and collects it; 700, 560 does the same for 'b' at (17,13).
                level.Player.Reset(new Vector2(340, 600));
                driver.Hold();
                level.Player.Reset(new Vector2(700, 560));
                driver.Hold();
                Assert.Equal(2, level.Inventory.Count);

                driver.Press(Keys.E);
                Editor editor = (Editor)Driver.Field(level, "editor");
                // One tile ahead of the player, who faces right, and one above.
                Assert.Equal(new Vector2(18, 13), editor.Position);
                // While the editor is open, arrow keys move the cursor and not the player, whose
                // position is unchanged afterwards.
                driver.Hold(Keys.Right);
                driver.Hold(Keys.Right);
                Assert.Equal(new Vector2(700, 560), level.Player.Position);

                // With two pickups, two presses in the same direction return to the starting
                // index, so only the single A changes it, and the two A presses after it cancel
                // out.
                driver.Press(Keys.S, Keys.S, Keys.A);
                Assert.Equal(1, level.pickUpIndex);
                driver.Press(Keys.A, Keys.A);
                Assert.Equal(1, level.pickUpIndex);

                for (int i = 0; i < 40; ++i)
                    driver.Press(Keys.Left, Keys.Up);
                // Forty steps clamp the cursor at the top-left corner.
                Assert.Equal(Vector2.Zero, editor.Position);
                for (int i = 0; i < 40; ++i)
                    driver.Press(Keys.Right, Keys.Down);
                // Index 1 is 'b', four tiles wide and one high, so the cursor stops where the
                // piece still fits: 28 + 4 = 32 columns and 17 + 1 = 18 rows.
                Assert.Equal(new Vector2(32 - 4, 18 - 1), editor.Position);

                // The floor is taken: nothing is placed.
                driver.Press(Keys.Z);
                Assert.Equal(2, level.Inventory.Count);

                // Six up and three left moves from (28,17) put the cursor at (25,11), so 'b'
                // covers columns 25 to 28 of row 11, both ends checked below.
                driver.Press(Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Left, Keys.Left, Keys.Left);
                driver.Press(Keys.Z);
                Assert.Single(level.Inventory);
                // Placing uses up 'b', and the index falls back to 0 with one pickup left.
                Assert.Equal(0, level.pickUpIndex);
                Assert.Equal(TileCollision.Platform, level.GetCollision(25, 11));
                Assert.Equal(TileCollision.Platform, level.GetCollision(28, 11));

                driver.Press(Keys.E);
                Assert.Null(Driver.Field(level, "editor"));
                // 1020 = 25 * 40 + 20 is above the new platform; the player lands on its top edge
                // at 11 * 40 = 440.
                level.Player.Reset(new Vector2(1020, 400));
                driver.Hold();
                driver.Run(1);
                Assert.Equal(new Vector2(1020, 440), level.Player.Position);
            }
        }

        [Fact]
        public void PauseMenuOptions()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                // Opening the pause screen stops the player: holding Right leaves the start
                // position (100,680) unchanged.
                driver.Press(Keys.Escape);
                Assert.NotNull(Driver.Field(level, "pauseScreen"));
                driver.Hold(Keys.Right);
                driver.Hold(Keys.Right);
                Assert.Equal(new Vector2(100, 680), level.Player.Position);
                driver.Press(Keys.Escape);
                Assert.Null(Driver.Field(level, "pauseScreen"));

                // The menu's first option closes the pause screen.
                driver.Press(Keys.Escape, Keys.Enter);
                Assert.Null(Driver.Field(level, "pauseScreen"));

                // The second option replaces the Level with a new one.
                driver.Press(Keys.Escape, Keys.Down, Keys.Enter);
                Assert.NotSame(level, driver.Level);

                // The third option returns to the title screen.
                driver.Press(Keys.Escape, Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<TitleScreen>(driver.Screen);

                // Up from Continue wraps to Exit Game.
                driver.Press(Keys.Enter, Keys.Escape, Keys.Up);
                driver.Hold(Keys.Enter);
                driver.Hold();
                Assert.True(driver.Exited);
            }
        }

        [Fact]
        public void HoldingRForFourSecondsRestartsTheLevel()
        {
            using (Driver driver = Driver.Playing())
            {
                Level level = driver.Level;
                // 3.8 s of holding is below the four-second threshold; releasing resets the held
                // time to zero, so the next attempt starts from nothing.
                driver.Hold(Keys.R);
                driver.Run(3.8);
                Assert.False(level.RestartedLevel);
                driver.Hold();
                Assert.Equal(TimeSpan.Zero, level.ResetHeld);

                driver.Hold(Keys.R);
                // The restart flag is set on the old level, and the new Level is in place only
                // after one more input step.
                driver.Run(4);
                Assert.True(level.RestartedLevel);
                driver.Hold();
                Assert.NotSame(level, driver.Level);
            }
        }
    }
}
