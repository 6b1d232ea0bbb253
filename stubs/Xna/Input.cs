// Stands in for XNA Game Studio 3.1 (which can't be had here): keyboard from standard input, a resting mouse, no game pad.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Keyboard.SetLine, called each frame by Game.Run, splits the line on spaces and matches each
    /// word to a Keys name regardless of case, so "left SPACE" holds Left and Space. Each unknown
    /// word goes to standard error once per Run. Keys and Buttons list only a few of XNA's values,
    /// and the mouse never reports a pressed button or a wheel change.
    /// </summary>
    public enum Keys
    {
        Tab = 9, Enter = 13, Escape = 27, Space = 32, Left = 37, Up = 38, Right = 39, Down = 40,
        A = 65, D = 68, E = 69, F = 70, H = 72, I = 73, R = 82, S = 83, W = 87,
        F1 = 112, F2 = 113, LeftShift = 160
    }

    [Flags]
    public enum Buttons
    {
        Back = 32, A = 4096, B = 8192, X = 16384,
        LeftThumbstickLeft = 2097152, LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912, LeftThumbstickRight = 1073741824
    }

    public enum ButtonState { Released = 0, Pressed = 1 }

    public struct KeyboardState
    {
        readonly Keys[] pressed;

        internal KeyboardState(Keys[] keys) { pressed = keys; }

        public bool IsKeyDown(Keys key) { return pressed != null && Array.IndexOf(pressed, key) >= 0; }
    }

    /// <summary>
    /// The keys held in a frame are the names on that frame's line of standard input.
    /// </summary>
    public static class Keyboard
    {
        static Keys[] held = new Keys[0];
        static HashSet<string> reported = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static KeyboardState GetState() { return new KeyboardState(held); }

        internal static void Reset()
        {
            held = new Keys[0];
            reported.Clear();
        }

        internal static void SetLine(string line)
        {
            List<Keys> keys = new List<Keys>();
            foreach (string name in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string known = Array.Find(Enum.GetNames(typeof(Keys)), n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (known != null)
                    keys.Add((Keys)Enum.Parse(typeof(Keys), known));
                else if (reported.Add(name))
                    Console.Error.WriteLine("Keyboard: unknown key '" + name + "' ignored");
            }
            held = keys.ToArray();
        }
    }

    public struct MouseState
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public ButtonState LeftButton { get { return ButtonState.Released; } }
        public ButtonState RightButton { get { return ButtonState.Released; } }
        public ButtonState MiddleButton { get { return ButtonState.Released; } }
        public int ScrollWheelValue { get { return 0; } }
    }

    /// <summary>
    /// The cursor rests where SetPosition put it, or mid-window until then.
    /// </summary>
    public static class Mouse
    {
        static GraphicsDevice device;
        static Point? position;

        public static MouseState GetState()
        {
            if (position != null)
                return new MouseState { X = position.Value.X, Y = position.Value.Y };
            if (device == null)
                return new MouseState();
            return new MouseState { X = device.PresentationParameters.BackBufferWidth / 2, Y = device.PresentationParameters.BackBufferHeight / 2 };
        }

        public static void SetPosition(int x, int y) { position = new Point(x, y); }

        internal static void Reset(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            position = null;
        }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get { return Vector2.Zero; } }
        public Vector2 Right { get { return Vector2.Zero; } }
    }

    public struct GamePadTriggers
    {
        public float Right { get { return 0; } }
    }

    public struct GamePadButtons
    {
        public ButtonState LeftShoulder { get { return ButtonState.Released; } }
        public ButtonState RightShoulder { get { return ButtonState.Released; } }
    }

    /// <summary>
    /// No game pad is connected: nothing pressed, sticks and triggers at rest.
    /// </summary>
    public struct GamePadState
    {
        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
        public GamePadTriggers Triggers { get { return new GamePadTriggers(); } }
        public GamePadButtons Buttons { get { return new GamePadButtons(); } }

        public bool IsButtonDown(Buttons button) { return false; }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(); }
    }
}
