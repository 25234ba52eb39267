/*
 * Hosts the game at a 1280 by 720 back buffer and runs one screen at a time, starting with an
 * opening splash that leads to the title. Each Update first records the keyboard and player one's
 * gamepad, then asks the current screen for a GameState; any state other than None shuts that
 * screen down and builds the one it names, or exits. The input sits in static fields so other
 * classes can read it and test single-frame presses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace LevelEditorGame
{
    /// <summary>
    /// Runs one screen at a time and switches to the state that the screen's Update returns.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;

        /// <summary>
        /// Update and Draw go only to this screen.
        /// </summary>
        Screen screen;

        // Input of player one on this frame and the one before, for the Pressed checks.
        static KeyboardState keyboardState;
        static KeyboardState previousKeyboardState;
        static GamePadState gamePadState;
        static GamePadState previousGamePadState;

        public static KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        public static GamePadState GamePadState
        {
            get { return gamePadState; }
        }

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            screen = new FullScreenSplash(this, "SplashScreens/Opening", Content.Load<SoundEffect>("Sounds/Opening"), GameState.TitleScreen);
        }

        /// <summary>
        /// True only on the frame the key goes down.
        /// </summary>
        public static bool KeyPressed(Keys key)
        {
            // Example: with Enter held for two frames, this is true on the first and false on the
            // second, because the previous state then shows it down.
            return keyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// True only on the frame the button of player one goes down.
        /// </summary>
        public static bool ButtonPressed(Buttons button)
        {
            return gamePadState.IsButtonDown(button) && previousGamePadState.IsButtonUp(button);
        }

        protected override void Update(GameTime gameTime)
        {
            // The old states must be copied before the new ones are read, or both would hold this
            // frame and no press would ever register.
            previousKeyboardState = keyboardState;
            previousGamePadState = gamePadState;
            keyboardState = Keyboard.GetState();
            gamePadState = GamePad.GetState(PlayerIndex.One);

            GameState state = screen.Update(gameTime);
            if (state != GameState.None)
            {
                // The old screen is shut down before its replacement is built.
                screen.Shutdown();
                switch (state)
                {
                    case GameState.TitleScreen:
                        screen = new TitleScreen(this, "SplashScreens/Title");
                        break;
                    case GameState.PlayGame:
                        screen = new PlayScreen(this);
                        break;
                    case GameState.Credits:
                        // The credits show for five seconds, then lead back to the title.
                        screen = new FullScreenSplash(this, "SplashScreens/Credits", TimeSpan.FromSeconds(5), GameState.TitleScreen);
                        break;
                    case GameState.ExitingGame:
                        Exit();
                        break;
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            screen.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
