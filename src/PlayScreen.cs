using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;



namespace LevelEditorGame
{
    /// <summary>
    /// Runs one level at a time, loading numbered level files in order and switching to credits
    /// once the last one has been passed.
    /// </summary>
    class PlayScreen : Screen
    {

        //class fields

        #region Fields

        public const int NUMBER_OF_CUTSCENES = 5;

        Level level;

        /// <summary>
        /// Starts at -1 because LoadNextLevel pre-increments, so the first file tried is level 0.
        /// </summary>
        int levelIndex = -1;


        //houses your overlay
        Texture2D diedOverlay;

        Texture2D diedBySpikesOverlay;

        Texture2D diedByEnemyOverlay;

        Texture2D levelOverlay;

        Texture2D restartPanel;

        Texture2D pixel;


        //boolean to keep track if victorious or not
        bool gameComplete = false;

        #endregion



        //loads your overlays and your music
        public PlayScreen(Game1 game) : base(game)
        {
            diedOverlay = game.Content.Load<Texture2D>("Overlays/you_died");

            diedBySpikesOverlay = game.Content.Load<Texture2D>("Overlays/you_died_spikes");

            diedByEnemyOverlay = game.Content.Load<Texture2D>("Overlays/you_died_enemy");

            restartPanel = game.Content.Load<Texture2D>("Overlays/restart_panel");

            pixel = game.Content.Load<Texture2D>("Overlays/pixel");

            // Set before Play so the music loops for as long as this screen runs.
            MediaPlayer.IsRepeating = true;

            MediaPlayer.Play(game.Content.Load<Song>("Sounds/Music"));
            MediaPlayer.Volume = 0.5f;

            LoadNextLevel();
        }



        public override GameState Update(GameTime gameTime)
        {

            // Input is handled before the update, so a level loaded during input handling is the
            // one updated this frame.
            GameState input = HandleInput();
            
            //Generally update the level based on the current gameTime
            level.Update(gameTime);

            //Checks if the current level is the last level and you are victorious
            if (gameComplete)
            {
                // Checked after level.Update, so the level loaded on wrap-around gets one update
                // before the credits show.
                return GameState.Credits;
            }

            return input;
        }


        //handles input for the different circumstances you are in
        private GameState HandleInput()
        {
            //if level is triggered Return to Title
            if (level.ReturnToTitle)
            {
                // Title and exit requests take priority over every other input this frame.
                return GameState.TitleScreen;
            }
            //if level is triggered to Exit Game
            if (level.ExitGame)
            {
                return GameState.ExitingGame;
            }
            //press C or the B button while dead to restart
            if ((Game1.ButtonPressed(Buttons.B) || Game1.KeyPressed(Keys.C)) && !level.Player.IsAlive)
            {
                // Reloading replaces the level, so the checks below read the fresh level's state.
                ReloadCurrentLevel();
            }
            //checks if the confirm keys or the A button were pressed
            if (Game1.ButtonPressed(Buttons.A) || Game1.KeyPressed(Keys.Z) || Game1.KeyPressed(Keys.Enter))
            {
                if (!level.Player.IsAlive)
                {//if dead...
                    if (level.Player.KilledBySpikes)
                    {//and killed by spikes restart level...
                        // Spike deaths always restart the whole level, while other deaths only
                        // start a new life within it.
                        ReloadCurrentLevel();
                    }
                    else
                    {
                        level.StartNewLife();
                    }
                }
                else if (level.ReachedExit)
                {
                    //player has reached completed level   
                    //advance to next level
                    LoadNextLevel();
                }
            }
            if (level.RestartedLevel)
            {
                ReloadCurrentLevel();
            }

            // None keeps this screen active.
            return GameState.None;
        }


        //draws your level and your overlays
        public override void Draw(GameTime gameTime)
        {
            
            //initializes your paintbrush and draws your level
            spriteBatch.Begin();
            level.Draw(gameTime, spriteBatch);
            
            //draws your overlays
            DrawHud();

            spriteBatch.End();
        }



        //picks the overlay that fits the situation you are in and draws it
        private void DrawHud() {
            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f, titleSafeArea.Y + titleSafeArea.Height / 2.0f);

            Texture2D status = null;

            //reaches the exit? show the level overlay
            if (level.ReachedExit)
            {
                // Falls back to the level's victory cutscene when no overlay exists for this
                // index. The load is retried on every frame the exit stays reached.
                status = level.VictoryCutscene;
                try {
                    levelOverlay = level.Content.Load<Texture2D>("Overlays/level_" + levelIndex);
                    status = levelOverlay;
                } catch {
                    levelOverlay = null;
                }
            }

            //you died?
            if (!level.Player.IsAlive)
            {
                //killed by spikes?
                if (level.Player.KilledBySpikes)
                {
                    // A death overlay replaces any exit overlay chosen above.
                    status = diedBySpikesOverlay;
                }
                //killed by enemy? 
                else if (level.Player.KilledByEnemy)
                {
                    status = diedByEnemyOverlay;
                }
                else
                {//you died
                    status = diedOverlay;
                }
            }

            if (status != null)
            {
                Vector2 statusSize = new Vector2(status.Width, status.Height);
                spriteBatch.Draw(status, center - statusSize / 2, Color.White);
            }

            
            //restart overlay
            if (level.ResetHeld.Ticks > 0)
            {
                // Placed 40 px right of and 80 px above the player's position.
                Vector2 resetPosition = new Vector2(level.Player.Position.X + 40, level.Player.Position.Y - 80);
                Vector2 keyImageSize = new Vector2(restartPanel.Width, restartPanel.Height);
                // timeHeld is the hold time as a fraction of one second, capped at 1, and drives
                // the fade. heldFor is the fraction of four seconds and drives the fill height.
                // After 2 s the alpha is 255 and the fill covers half the panel.
                float timeHeld = (float)level.ResetHeld.Ticks / new TimeSpan(0, 0, 1).Ticks;

                float heldFor = (float)level.ResetHeld.Ticks / new TimeSpan(0, 0, 4).Ticks;

                if (timeHeld > 1f) timeHeld = 1f;

                Color backgroundColor = new Color(255, 255, 255, (int)(255f * timeHeld));
                Color heldColor = new Color(255, 0, 0, (int)(255f * timeHeld));
                // The fill is anchored to the panel's bottom edge and grows upward as heldFor
                // rises.
                Rectangle backgroundRect = new Rectangle((int)resetPosition.X, (int)(resetPosition.Y + keyImageSize.Y - restartPanel.Height * heldFor), restartPanel.Width, (int)(restartPanel.Height * heldFor));

                spriteBatch.Draw(pixel, backgroundRect, heldColor);
                spriteBatch.Draw(restartPanel, resetPosition, backgroundColor);
            }

            
            
        }

        //loader

        private void LoadNextLevel()
        {
            string levelName;
            // Level files must be numbered from 0 without gaps, because the first missing number
            // ends the sequence.
            for (; ; )
            {
                levelName = string.Format("Levels/{0}.txt", ++levelIndex);
                levelName = Path.Combine(AppContext.BaseDirectory, "Content/" + levelName);
                
                if (File.Exists(levelName))
                {
                    break;
                }

                // If level 0 is missing, there is nothing to play.
                if (levelIndex == 0)
                    throw new Exception("No levels found.");

                // After the last level, wrap back to level 0 and flag completion. The loop then
                // loads level 0 again.
                levelIndex = -1;
                gameComplete = true;

            }
            // The old level is disposed before it is replaced.
            if (level != null)
                level.Dispose();

            level = new Level(serviceProvider, levelName);

        }

        private void ReloadCurrentLevel()
        {
            // Step back one so LoadNextLevel's pre-increment lands on the same index again.
            --levelIndex;
            LoadNextLevel();
        }

    }
}
