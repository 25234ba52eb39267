/*
 * Runs a four-option pause menu for a Level. Update moves a wrapping selection index on up or down
 * input. A confirm press calls the level method that matches the selected option, and Escape
 * unpauses at any time. Draw stacks the four labels downward from the viewport centre, one font
 * line apart, with the selected one orange and every label drawn over a black shadow. The
 * selection index is the only state that Update and Draw share, so the highlight always shows the
 * option a confirm would act on.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LevelEditorGame
{
    class PauseScreen
    {
        //
        // Class Fields


        Level level;

        Texture2D background;


        SpriteFont font;


        int selectedOption = 0;

       

        //loads your background and your font for the pause menu
        public PauseScreen(Level level)
        {
            this.level = level;

            background = level.Content.Load<Texture2D>("Overlays/you_died");
            font = level.Content.Load<SpriteFont>("Fonts/CourierNew");
        }


       
        //interactive menu buttons
        public void Update(GameTime gameTime)
        {

            // move the selection down
            if (Game1.ButtonPressed(Buttons.DPadDown) || Game1.ButtonPressed(Buttons.LeftThumbstickDown) || Game1.KeyPressed(Keys.Down))
            {
                // The modulo wraps the index forward: from the last option, 3, it becomes (3 + 1)
                // % 4 = 0.
                selectedOption = (selectedOption + 1) % 4;
            }
            if (Game1.ButtonPressed(Buttons.DPadUp) || Game1.ButtonPressed(Buttons.LeftThumbstickUp) || Game1.KeyPressed(Keys.Up))
            {
                // The decrement happens first, so from 0 the index becomes -1 and is set back to
                // 3. Together with the down-wrap this keeps the index within 0..3, so these inputs
                // never reach the switch's default.
                if (--selectedOption < 0) selectedOption = 3;
            }

            // Escape unpauses whatever option is highlighted, and it is checked separately from
            // the confirm keys.
            if (Game1.KeyPressed(Keys.Escape))
            {
                level.Unpause();
            }


            if (Game1.ButtonPressed(Buttons.A) || Game1.KeyPressed(Keys.Z) || Game1.KeyPressed(Keys.Enter))
            {

                // Each case number matches the optionIndex that Draw passes for the label with
                // that meaning, so the menu order is defined in both places.
                switch (selectedOption)
                {
                    
                    case 0: 
                        level.Unpause();
                        break;
                    case 1:
                        level.RestartLevel();
                        break;
                    case 2:
                        level.SetReturnToTitle();
                        break;
                    case 3:
                        level.SetExitGame();
                        break;
                    default: 
                        throw new Exception("Should Never Happen");
                }
            }

        }

        //displays your pause options
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            
            

            Viewport viewport = spriteBatch.GraphicsDevice.Viewport;
            // The menu's top-left corner starts at the viewport's center, so the menu is not
            // centered.
            Vector2 center = new Vector2(viewport.Width / 2, viewport.Height / 2);
            
            DrawShadowedStringSelection(spriteBatch, font, "Continue", center, 0);
            DrawShadowedStringSelection(spriteBatch, font, "Restart Level", center, 1);
            DrawShadowedStringSelection(spriteBatch, font, "Return to Title", center, 2);
            DrawShadowedStringSelection(spriteBatch, font, "Exit Game", center, 3);
        }



        //the following methods are for writing Strings
        ///////start block //////////

        private void DrawShadowedStringSelection(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, int optionIndex)
        {
            // The line height is the measured height of "-", multiplied by the option's index.
            // Option 2, for example, sits two line heights below the passed position.
            float spacing = font.MeasureString("-").Y * optionIndex;
            Color color = Color.White;
            if(selectedOption.Equals(optionIndex)) color = Color.Orange;
            DrawShadowedString(spriteBatch, font, value, new Vector2(position.X, position.Y + spacing), color);
        }

        //draws a string with a drop shadow
        private void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color)
        {
            // The shadow is drawn first and shifted one pixel right and down, so the coloured text
            // drawn next covers it except at that offset.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        ////////end block ///////////
    }
}
