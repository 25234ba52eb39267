/*
 * Full-screen game states, each drawn with its own SpriteBatch. The abstract Screen builds the
 * batch from the game's graphics device service, and its Update returns GameState.None by default.
 * FullScreenSplash stretches one texture over the viewport and returns a preset next state after a
 * timeout, a progression press or the end of a sound. TitleScreen draws the same background,
 * animates a swaying robot built from separately rotated parts and runs a three-option menu whose
 * choice becomes the returned state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace LevelEditorGame
{
    /// <summary>
    /// Generic splash screen
    /// </summary>
    public abstract class Screen
    {
        protected SpriteBatch spriteBatch;
        protected IServiceProvider serviceProvider = null;
        Game game = null;

        protected GraphicsDevice GraphicsDevice
        {
            get { return game.GraphicsDevice; }
        }

        public Screen(Game game)
        {
            this.game = game;
            this.serviceProvider = game.Services;
            if (game != null)
            {
                IGraphicsDeviceService graphicsService = (IGraphicsDeviceService)game.Services.GetService(typeof(IGraphicsDeviceService));

                this.spriteBatch = new SpriteBatch(graphicsService.GraphicsDevice);
            }
        }

        public abstract void Draw(GameTime gameTime);
      
        public virtual GameState Update(GameTime gameTime)
        {            
            return GameState.None;
        }

        public virtual void Shutdown()
        {
            // Setting the field to null after disposal makes a second Shutdown call do nothing.
            if (spriteBatch != null)
            {
                spriteBatch.Dispose();
                spriteBatch = null;
            }
        }
    }    

    public class FullScreenSplash : Screen
    {
        private Texture2D texture;
        /// <summary>
        /// -1 means the deadline is not set yet; Update sets it on its first call.
        /// </summary>
        private double endTime = -1;
        /// <summary>
        /// Zero turns off the time limit, as in the audio and texture-only constructors.
        /// </summary>
        private double timeout = 0; // timeout in seconds
        private GameState nextState = GameState.None;
        private Microsoft.Xna.Framework.Audio.SoundEffectInstance cue = null;

       /// <summary>
       /// Leaves nextState at None, so the base Update never moves on from this screen by itself.
       /// </summary>
       protected FullScreenSplash(Game game, string textureName)
            : base(game)
        {
            this.texture = game.Content.Load<Texture2D>(textureName);
        }

        public FullScreenSplash(Game game, string textureName, TimeSpan timeoutSpan, GameState nextState)
            : base(game)
        {
            this.texture = game.Content.Load<Texture2D>(textureName);
            this.timeout = timeoutSpan.TotalSeconds;
            this.nextState = nextState;
        }

        public FullScreenSplash(Game game, string textureName, SoundEffect audioCue, GameState nextState)
            : base(game)
        {
            this.texture = game.Content.Load<Texture2D>(textureName);
            // The sound starts at construction. The instance is kept so Update can detect when
            // playback stops.
            this.cue = audioCue.CreateInstance();
            this.cue.Play();
            this.nextState = nextState;
        }

        public override GameState Update(GameTime gameTime)
        {
            if (endTime < 0)
            {
                // The deadline counts from the first Update, not from construction. With a 3
                // second timeout and a first Update at 10.0 seconds of game time, endTime is 13.0.
                endTime = gameTime.TotalGameTime.TotalSeconds + timeout;
            }
            // Any one of these ends the screen: the deadline passing when a timeout was given, a
            // progression press, or the audio cue stopping when a cue exists.
            if (nextState != GameState.None && ((timeout != 0 && gameTime.TotalGameTime.TotalSeconds > endTime) || progressionButtonPressed() || cue != null && cue.State == SoundState.Stopped))
            {               
                return nextState;
            }
            return base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {       
            // Opaque blending ignores the texture's alpha, and the destination rectangle stretches
            // the texture over the whole viewport.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(texture, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
            spriteBatch.End();
        }

        protected bool progressionButtonPressed()
        {
            return Game1.ButtonPressed(Buttons.A) || Game1.ButtonPressed(Buttons.Start) || Game1.KeyPressed(Keys.Z) || Game1.KeyPressed(Keys.Enter);
        }
    }

    public class TitleScreen : FullScreenSplash
    {
        private int selectedOption = 0;
        private BodyPart body;
        private BodyPart larm;
        private BodyPart rarm;
        private BodyPart head;
        private SpriteFont hudFont;
        /// <summary>
        /// Radians added to or taken from rotationIndex on each Update call, not scaled by elapsed
        /// time.
        /// </summary>
        private static float JIG_SPEED = 0.07f;
        private float rotationIndex = 0;
        private bool rotatingRight = true;

        public TitleScreen(Game1 game, string textureName) : base(game, textureName)
        {
            // repeat song
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(game.Content.Load<Song>("Sounds/TitleScreenMusic"));
            MediaPlayer.Volume = 0.5f;

            // create body parts
            body = new BodyPart(game.Content, "body", new Vector2(0,75), new Vector2(80,0));
            // Each part's first vector is its offset from the shared robot center, and the second
            // is its rotation pivot within its own texture.
            larm = new BodyPart(game.Content, "larm", new Vector2(40,85), new Vector2(21,15));
            rarm = new BodyPart(game.Content, "rarm", new Vector2(-46,85), new Vector2(16,8));
            head = new BodyPart(game.Content, "head", new Vector2(5,82), new Vector2(69,91));

            // set font
            hudFont = game.Content.Load<SpriteFont>("Fonts/CourierNew");

            selectedOption = 0;
        }

        private class BodyPart
        {
            private Texture2D texture;
            public Texture2D Texture
            {
                get { return texture; }
            }

            private Vector2 pivotPoint;
            public Vector2 PivotPoint
            {
                get { return pivotPoint; }
            }

            private Vector2 position;
            public Vector2 Position
            {
                get { return position; }
            }

            public BodyPart(ContentManager content, string textureName, Vector2 position, Vector2 pivotPoint)
            {
                this.texture = content.Load<Texture2D>("SplashScreens/BigRobot/" + textureName);
                this.position = position;
                this.pivotPoint = pivotPoint;
            }
        }

        public override GameState Update(GameTime gameTime)
        {
            if (!rotatingRight)
            {
                rotationIndex += JIG_SPEED;
            }
            else if (rotatingRight)
            {
                rotationIndex -= JIG_SPEED;
            }

            // Direction flips only once the angle has passed plus or minus π/4, so the swing
            // overshoots. Falling from 0 in steps of 0.07, the angle reaches -0.84 after twelve
            // calls before turning back.
            if (rotationIndex > MathHelper.Pi / 4)
            {
                rotatingRight = !rotatingRight;
            }
            else if (rotationIndex < -MathHelper.Pi / 4)
            {
                rotatingRight = !rotatingRight;
            }

            if (Game1.ButtonPressed(Buttons.DPadDown) || Game1.ButtonPressed(Buttons.LeftThumbstickDown) || Game1.KeyPressed(Keys.Down))
            {
                // Down and up wrap around the three options, so up from 0 selects 2 and down from
                // 2 selects 0.
                selectedOption = (selectedOption + 1) % 3;
            }

            if (Game1.ButtonPressed(Buttons.DPadUp) || Game1.ButtonPressed(Buttons.LeftThumbstickUp) || Game1.KeyPressed(Keys.Up))
            {
                if ((selectedOption -= 1) < 0) selectedOption = 2;
            }

            // There is no timeout here. Only a progression press leaves this screen: option 0 maps
            // to playing, 1 to credits and anything else to exiting.
            if (progressionButtonPressed())
            {
                switch (selectedOption)
                {
                    case 0:
                        return GameState.PlayGame;
                    case 1:
                        return GameState.Credits;
                    default:
                        return GameState.ExitingGame;
                }
            }

            return GameState.None;
        }

        public override void Draw(GameTime gameTime)
        {
            // The background is drawn and its batch ended first, then the robot and menu go in a
            // second Begin/End pair.
            base.Draw(gameTime);
            spriteBatch.Begin();

            // The whole robot slides sideways by 40 pixels per radian of angle, the arms turn in
            // opposite directions and the head turns a third as far.
            Vector2 center = new Vector2(1000 + rotationIndex * 40, 400);
            this.DrawBodyPart(rarm, center, -rotationIndex);
            this.DrawBodyPart(body, center, 0);
            this.DrawBodyPart(head, center, rotationIndex / 3);
            this.DrawBodyPart(larm, center, rotationIndex);
            Vector2 optionPosition = new Vector2(850, 400);
            this.DrawRightJustifiedShadowedString(hudFont, "Play Game", optionPosition, 0);
            this.DrawRightJustifiedShadowedString(hudFont, "Credits", optionPosition, 1);
            this.DrawRightJustifiedShadowedString(hudFont, "Quit Game", optionPosition, 2);

            spriteBatch.End();
        }

        private void DrawBodyPart(BodyPart bp, Vector2 position, float rotation)
        {
            // Rotation is about the pivot point, which as the origin is also the point placed at
            // part offset plus center.
            spriteBatch.Draw(
                bp.Texture, 
                new Rectangle((int)(bp.Position.X + position.X), (int)(bp.Position.Y + position.Y), bp.Texture.Width, bp.Texture.Height), 
                null, 
                Color.White, 
                rotation,
                bp.PivotPoint,
                SpriteEffects.None, 
                0);
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // The black copy, one pixel down and right, is drawn first so the coloured text covers
            // it and leaves a drop shadow.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        private void DrawRightJustifiedShadowedString(SpriteFont font, string value, Vector2 position, int optionIndex)
        {
            // Rows are spaced by the height of one measured character, so option 2 sits two text
            // lines below optionPosition.
            float y = hudFont.MeasureString("-").Y * optionIndex;
            Color color = Color.White;
            if (selectedOption.Equals(optionIndex))
                color = Color.Orange;
            this.DrawShadowedString(font, value, new Vector2(position.X - font.MeasureString(value).X, position.Y + y), color);
        }
    }
}
