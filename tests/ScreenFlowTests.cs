/*
 * Walks the screens outside play: the opening splash, the title menu and its options, including
 * the timed return from the second option and quitting. Each of the two Driver instances starts a
 * fresh game.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LevelEditorGame.Tests
{
    [Collection("Game")]
    public class ScreenFlowTests
    {
        [Fact]
        public void OpeningSplashLeadsToTitleWhoseOptionsLeadOn()
        {
            using (Driver driver = new Driver())
            {
                Assert.IsType<FullScreenSplash>(driver.Screen);
                driver.Press(Keys.Enter);
                Assert.IsType<TitleScreen>(driver.Screen);

                driver.Press(Keys.Down, Keys.Enter);
                // The second title option shows a splash that returns to the title by itself; the
                // loop waits up to ten seconds of real time for that.
                Assert.IsType<FullScreenSplash>(driver.Screen);
                DateTime end = DateTime.Now.AddSeconds(10);
                while (!(driver.Screen is TitleScreen) && DateTime.Now < end)
                    driver.Hold();
                Assert.IsType<TitleScreen>(driver.Screen);

                // Up from Play Game wraps to Quit Game, down from Quit Game back to Play Game.
                driver.Press(Keys.Up, Keys.Down, Keys.Enter);
                Assert.IsType<PlayScreen>(driver.Screen);
            }
            using (Driver driver = new Driver())
            {
                // Up from the first title option selects Quit Game, and confirming it ends the
                // game.
                driver.Press(Keys.Enter, Keys.Up);
                driver.Hold(Keys.Enter);
                Assert.True(driver.Exited);
            }
        }
    }
}
