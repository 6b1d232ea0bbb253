// Stands in for XNA Game Studio 3.1 (which can't be had here): the game loop, its clock and the maths types.
using System;
using System.Globalization;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Game.Run creates the device, resets keyboard and mouse, and calls Initialize. Then, for each
    /// line read from standard input, it sets that line as the held keys, advances the clock one
    /// step and calls Update, Draw and Present. It stops at end of input or after Exit. Time never
    /// follows the wall clock: each frame adds TargetElapsedTime, or 1/60 s when IsFixedTimeStep is
    /// off, so 60 lines at the default come to about one second. PlayerIndex has only One, where
    /// XNA has four.
    /// </summary>
    public enum PlayerIndex { One = 0 }

    /// <summary>
    /// Runs frame after frame, one line of standard input a frame, on a counted clock.
    /// </summary>
    public class Game : IDisposable
    {
        static readonly TimeSpan sixtiethOfASecond = TimeSpan.FromTicks(166667);
        internal GraphicsDeviceManager graphicsManager;
        bool exitRequested;

        public Game()
        {
            Content = new ContentManager(this);
            IsFixedTimeStep = true;
            TargetElapsedTime = sixtiethOfASecond;
        }

        public ContentManager Content { get; set; }
        public GraphicsDevice GraphicsDevice { get { return graphicsManager.GraphicsDevice; } }
        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }

        public void Run()
        {
            exitRequested = false;
            graphicsManager.CreateDevice();
            Keyboard.Reset();
            Mouse.Reset(GraphicsDevice);
            Initialize();
            GameTime time = new GameTime();
            int frame = 0;
            string line;
            while (!exitRequested && (line = Console.In.ReadLine()) != null)
            {
                GraphicsDevice.frame = ++frame;
                Keyboard.SetLine(line);
                time.ElapsedGameTime = IsFixedTimeStep ? TargetElapsedTime : sixtiethOfASecond;
                time.TotalRealTime += time.ElapsedGameTime;
                Update(time);
                Draw(time);
                GraphicsDevice.Present();
            }
        }

        public void Exit() { exitRequested = true; }
        public void Dispose() { }
        protected virtual void Initialize() { LoadContent(); }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; internal set; }
        public TimeSpan TotalRealTime { get; internal set; }
    }

    public class GraphicsDeviceManager
    {
        bool fullScreen;

        public GraphicsDeviceManager(Game game)
        {
            game.graphicsManager = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool PreferMultiSampling { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }

        internal void CreateDevice() { GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight); }
        /// <summary>
        /// This only flips a private flag and no display mode changes, unlike XNA, which switches
        /// the window to or from full screen.
        /// </summary>
        public void ToggleFullScreen() { fullScreen = !fullScreen; }

        /// <summary>
        /// This copies the preferred size into the back buffer and viewport and reads neither
        /// PreferMultiSampling nor SynchronizeWithVerticalRetrace, whereas XNA resets the device
        /// with all these settings.
        /// </summary>
        public void ApplyChanges()
        {
            GraphicsDevice.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
            GraphicsDevice.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
            GraphicsDevice.Viewport = new Viewport { Width = PreferredBackBufferWidth, Height = PreferredBackBufferHeight };
        }
    }

    public static class MathHelper
    {
        public const float PiOver2 = (float)(Math.PI / 2);

        public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180); }
        public static float ToDegrees(float radians) { return (float)(radians * 180 / Math.PI); }
        public static float Clamp(float value, float min, float max) { return value > max ? max : value < min ? min : value; }
    }

    public struct Point
    {
        public int X, Y;

        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public int Left { get { return X; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
        public Point Center { get { return new Point(X + Width / 2, Y + Height / 2); } }
    }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public void Normalize() { this = Normalize(this); }
        public static Vector2 Normalize(Vector2 value) { return value / value.Length(); }
        public static float Distance(Vector2 value1, Vector2 value2) { return (value1 - value2).Length(); }
        public static float Dot(Vector2 value1, Vector2 value2) { return value1.X * value2.X + value1.Y * value2.Y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
        public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() + Y.GetHashCode(); }
        public override string ToString() { return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1}}}", X, Y); }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public static Vector3 Normalize(Vector3 value) { return value / value.Length(); }
        /// <summary>
        /// Dot and Cross are internal here, while XNA makes them public, so game code cannot call
        /// them.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator /(Vector3 a, float s) { return new Vector3(a.X / s, a.Y / s, a.Z / s); }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
        public static Vector4 operator *(Vector4 a, float s) { return new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s); }
    }

    /// <summary>
    /// Row vectors times matrices, right-handed, as XNA has it.
    /// </summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity { get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; } }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix
            {
                M11 = x.X, M12 = y.X, M13 = z.X,
                M21 = x.Y, M22 = y.Y, M23 = z.Y,
                M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, cameraPosition), M42 = -Vector3.Dot(y, cameraPosition), M43 = -Vector3.Dot(z, cameraPosition), M44 = 1
            };
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfView / 2));
            return new Matrix
            {
                M11 = yScale / aspectRatio,
                M22 = yScale,
                M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance), M34 = -1,
                M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance)
            };
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return new Matrix
            {
                M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41,
                M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42,
                M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43,
                M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44,
                M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41,
                M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42,
                M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43,
                M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44,
                M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41,
                M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42,
                M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43,
                M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44,
                M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41,
                M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42,
                M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43,
                M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44
            };
        }
    }
}
