using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LevelEditorGame.Tests
{
    /// <summary>
    /// Runs the real Game1 frame by frame under Xvfb, holding keys through MonoGame's own
    /// keyboard list.
    /// </summary>
    class Driver : IDisposable
    {
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public readonly Game1 Game = new Game1();
        public bool Exited;
        TimeSpan total = TimeSpan.Zero;

        public Driver()
        {
            Game.Exiting += (sender, args) => Exited = true;
            Hold();
        }

        /// <summary>
        /// A game moved on from its opening splash and the title to level 0.
        /// </summary>
        public static Driver Playing()
        {
            Driver driver = new Driver();
            driver.Press(Keys.Enter, Keys.Enter);
            Assert.IsType<PlayScreen>(driver.Screen);
            return driver;
        }

        /// <summary>
        /// Runs one frame with exactly these keys down.
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
            Game.RunOneFrame();
        }

        /// <summary>
        /// Presses and releases each key in turn, a frame each.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Hold();
            }
        }

        /// <summary>
        /// Updates the level alone for the given time in steps of 1/60 s, with the keys that the
        /// last frame held.
        /// </summary>
        public void Run(double seconds)
        {
            TimeSpan step = TimeSpan.FromSeconds(1 / 60.0);
            for (double t = 0; t < seconds; t += step.TotalSeconds)
            {
                total += step;
                Level.Update(new GameTime(total, step));
            }
        }

        public object Screen
        {
            get { return Field(Game, "screen"); }
        }

        public Level Level
        {
            get { return (Level)Field(Screen, "level"); }
        }

        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                    return field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
