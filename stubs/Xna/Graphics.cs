// Stands in for XNA Game Studio 3.1 (which can't be had here): a device that draws no pixels and prints the text drawn on it.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Content;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum Blend { One = 2, SourceAlpha = 5, InverseSourceAlpha = 6 }
    public enum BlendFunction { Add = 1 }
    public enum BufferUsage { WriteOnly = 8 }
    [Flags] public enum ClearOptions { Target = 1, DepthBuffer = 2, Stencil = 4 }
    [Flags] public enum ColorWriteChannels { None = 0, All = 15 }
    public enum CompareFunction { Less = 2, LessEqual = 4, Greater = 5, GreaterEqual = 7, Always = 8 }
    public enum CullMode { None = 1, CullCounterClockwiseFace = 3 }
    public enum DepthFormat { Depth24Stencil8 }
    public enum ImageFileFormat { Jpg = 1 }
    public enum MultiSampleType { None = 0 }
    public enum PrimitiveType { TriangleList = 4, TriangleFan = 6 }
    public enum SaveStateMode { SaveState }
    public enum SpriteBlendMode { None, AlphaBlend }
    public enum SpriteEffects { None = 0 }
    public enum SpriteSortMode { Deferred, Immediate }
    public enum StencilOperation { Keep = 1, Increment = 7, Decrement = 8 }
    public enum SurfaceFormat { Color = 1 }
    public enum TextureUsage { None = 0 }

    public struct Color
    {
        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) : this() { R = r; G = g; B = b; A = a; }
        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }

        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color DarkRed { get { return new Color(139, 0, 0); } }
        public static Color DarkSlateGray { get { return new Color(47, 79, 79); } }
        public static Color LightBlue { get { return new Color(173, 216, 230); } }
        public static Color LightGoldenrodYellow { get { return new Color(250, 250, 210); } }
        public static Color LightPink { get { return new Color(255, 182, 193); } }
        public static Color MediumSpringGreen { get { return new Color(0, 250, 154); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color SaddleBrown { get { return new Color(139, 69, 19); } }
        public static Color SandyBrown { get { return new Color(244, 164, 96); } }
        public static Color Sienna { get { return new Color(160, 82, 45); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }

        static byte ToByte(float value) { return (byte)Math.Round(MathHelper.Clamp(value, 0, 1) * 255); }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public int MultiSampleQuality { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
    }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public float AspectRatio { get { return (float)Width / Height; } }
    }

    public class GraphicsDeviceCapabilities
    {
        /// <summary>
        /// This stub returns a fixed count, while XNA reports the value of the actual graphics
        /// hardware.
        /// </summary>
        public int MaxPrimitiveCount { get { return 1048575; } }
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend AlphaDestinationBlend { get; set; }
        public CompareFunction AlphaFunction { get; set; }
        public Blend AlphaSourceBlend { get; set; }
        public bool AlphaTestEnable { get; set; }
        public BlendFunction BlendFunction { get; set; }
        public ColorWriteChannels ColorWriteChannels { get; set; }
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
        public CompareFunction DepthBufferFunction { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool MultiSampleAntiAlias { get; set; }
        public int ReferenceAlpha { get; set; }
        public int ReferenceStencil { get; set; }
        public Blend SourceBlend { get; set; }
        public bool StencilEnable { get; set; }
        public CompareFunction StencilFunction { get; set; }
        public StencilOperation StencilPass { get; set; }
    }

    /// <summary>
    /// Draws nothing; keeps the strings drawn since the last present and prints them at each present when they changed.
    /// </summary>
    public class GraphicsDevice
    {
        internal int frame;
        internal readonly List<string> drawnStrings = new List<string>();
        List<string> printed = new List<string>();
        readonly RenderTarget[] renderTargets = new RenderTarget[4];

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            PresentationParameters = new PresentationParameters { BackBufferWidth = backBufferWidth, BackBufferHeight = backBufferHeight };
            Viewport = new Viewport { Width = backBufferWidth, Height = backBufferHeight };
            RenderState = new RenderState();
            GraphicsDeviceCapabilities = new GraphicsDeviceCapabilities();
            DepthStencilBuffer = new DepthStencilBuffer(this, backBufferWidth, backBufferHeight, DepthFormat.Depth24Stencil8);
            Vertices = new VertexStreamCollection();
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; private set; }
        public GraphicsDeviceCapabilities GraphicsDeviceCapabilities { get; private set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexStreamCollection Vertices { get; private set; }

        public RenderTarget GetRenderTarget(int renderTargetIndex) { return renderTargets[renderTargetIndex]; }
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget) { renderTargets[renderTargetIndex] = renderTarget; }

        /// <summary>
        /// These overloads clear nothing in this stub, while XNA fills the target, and with the
        /// other overloads the depth and stencil buffers, with the given values.
        /// </summary>
        public void Clear(Color color) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil, Rectangle[] regions) { }

        /// <summary>
        /// This stub draws nothing, while XNA renders the vertices.
        /// </summary>
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }

        /// <summary>
        /// Apart from these two checks, the stub draws nothing, while XNA renders the indexed
        /// primitives.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            if (Indices == null)
                throw new InvalidOperationException("An index buffer must be set on the device before DrawIndexedPrimitives.");
            if (Vertices[0].source == null)
                throw new InvalidOperationException("A vertex buffer must be set on the device (Vertices[0]) before DrawIndexedPrimitives.");
        }

        public void Present()
        {
            if (!drawnStrings.SequenceEqual(printed))
            {
                Console.Out.WriteLine("== frame " + frame + " ==");
                foreach (string text in drawnStrings)
                    Console.Out.WriteLine(text);
                printed = new List<string>(drawnStrings);
            }
            drawnStrings.Clear();
        }
    }

    public class VertexStream
    {
        internal VertexBuffer source;

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride) { source = vb; }
    }

    public class VertexStreamCollection
    {
        readonly VertexStream[] streams = Enumerable.Range(0, 16).Select(i => new VertexStream()).ToArray();

        public VertexStream this[int index] { get { return streams[index]; } }
    }

    public struct VertexElement { }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public const int SizeInBytes = 32;
        public static readonly VertexElement[] VertexElements = new VertexElement[3];
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public class VertexBuffer
    {
        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage) { }

        /// <summary>
        /// This stub discards the data, while XNA copies it into the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct { }
    }

    public class IndexBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage) { SizeInBytes = elementCount * Marshal.SizeOf(indexType); }

        public int SizeInBytes { get; private set; }

        public void SetData<T>(T[] data) where T : struct { }
    }

    public class DepthStencilBuffer
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format) { }
    }

    /// <summary>
    /// Pixels kept in memory, row by row.
    /// </summary>
    public class Texture2D
    {
        internal readonly Color[] pixels;

        internal Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// This stub ignores numberLevels, usage and format, so every texture holds one level of
        /// Color pixels; XNA creates the requested levels and format.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format) : this(graphicsDevice, width, height) { }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// Only Color[] works here, because Array.Copy throws ArrayTypeMismatchException for other
        /// element types; XNA also accepts other structs of matching size, such as uint for a Color
        /// texture.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            CheckSize(data.Length);
            Array.Copy(pixels, data, pixels.Length);
        }

        public void SetData<T>(T[] data) where T : struct
        {
            CheckSize(data.Length);
            Array.Copy(data, pixels, pixels.Length);
        }

        void CheckSize(int length)
        {
            if (length != pixels.Length)
                throw new ArgumentException("The size of the data passed in is too large or too small for this resource.");
        }

        public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ContentManager.PlatformPath(filename)))
            {
                Texture2D texture = new Texture2D(graphicsDevice, bitmap.Width, bitmap.Height);
                int[] argb = new int[texture.pixels.Length];
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                bitmap.UnlockBits(data);
                for (int i = 0; i < argb.Length; i++)
                    texture.pixels[i] = new Color((byte)(argb[i] >> 16), (byte)(argb[i] >> 8), (byte)argb[i], (byte)(argb[i] >> 24));
                return texture;
            }
        }

        /// <summary>
        /// This does nothing in the stub, so the texture stays usable; XNA releases it, and later
        /// use throws ObjectDisposedException.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// The format argument is ignored and JPEG is always written, while XNA saves in the format
        /// asked for.
        /// </summary>
        public void Save(string filename, ImageFileFormat format)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Width, Height, PixelFormat.Format32bppArgb))
            {
                int[] argb = pixels.Select(c => c.A << 24 | c.R << 16 | c.G << 8 | c.B).ToArray();
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(argb, 0, data.Scan0, argb.Length);
                bitmap.UnlockBits(data);
                bitmap.Save(ContentManager.PlatformPath(filename), ImageFormat.Jpeg);
            }
        }
    }

    public abstract class RenderTarget { }

    public class RenderTarget2D : RenderTarget
    {
        readonly Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            texture = new Texture2D(graphicsDevice, width, height);
        }

        public int Width { get { return texture.Width; } }
        public int Height { get { return texture.Height; } }

        /// <summary>
        /// This returns the same in-memory texture every time, and since nothing is drawn it never
        /// holds rendered pixels, unlike XNA, which returns what was rendered into the target.
        /// </summary>
        public Texture2D GetTexture() { return texture; }
    }

    /// <summary>
    /// Measures text from the glyph metrics of the font file.
    /// </summary>
    public class SpriteFont
    {
        readonly Dictionary<char, Vector3> kerning = new Dictionary<char, Vector3>();
        readonly char? defaultCharacter;
        readonly int lineSpacing;
        readonly float spacing;

        internal SpriteFont(Texture2D texture, List<Rectangle> glyphs, List<Rectangle> cropping, List<char> characters, int lineSpacing, float spacing, List<Vector3> kerning, char? defaultCharacter)
        {
            for (int i = 0; i < characters.Count; i++)
                this.kerning[characters[i]] = kerning[i];
            this.lineSpacing = lineSpacing;
            this.spacing = spacing;
            this.defaultCharacter = defaultCharacter;
        }

        public Vector2 MeasureString(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            string[] lines = text.Split('\n');
            float width = 0;
            foreach (string line in lines)
            {
                float lineWidth = 0;
                for (int i = 0; i < line.Length; i++)
                {
                    Vector3 k = Kerning(line[i]);
                    lineWidth += k.X + k.Y + k.Z + (i > 0 ? spacing : 0);
                }
                width = Math.Max(width, lineWidth);
            }
            return new Vector2(width, lines.Length * lineSpacing);
        }

        Vector3 Kerning(char c)
        {
            Vector3 k;
            if (kerning.TryGetValue(c, out k) || (defaultCharacter != null && kerning.TryGetValue(defaultCharacter.Value, out k)))
                return k;
            throw new ArgumentException("The character '" + c + "' is not in the font and the font has no default character.", "text");
        }
    }

    /// <summary>
    /// Checks the Begin/End pairing and the arguments as XNA does; draws nothing but hands the strings to the device.
    /// </summary>
    public class SpriteBatch
    {
        readonly GraphicsDevice device;
        bool begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
            device = graphicsDevice;
        }

        /// <summary>
        /// The blend, sort and state modes are ignored in this stub.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
                throw new InvalidOperationException("Begin cannot be called again until End has been successfully called.");
            begun = true;
        }

        public void End()
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called successfully before End can be called.");
            begun = false;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { CheckDraw(texture); }
        public void Draw(Texture2D texture, Vector2 position, Color color) { CheckDraw(texture); }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { CheckDraw(texture); }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color) { DrawString(spriteFont, text, position, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0); }

        /// <summary>
        /// Unlike XNA, this stub does not check the characters of the text against the font, so a
        /// missing character throws in MeasureString but not here.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            if (spriteFont == null)
                throw new ArgumentNullException("spriteFont");
            if (text == null)
                throw new ArgumentNullException("text");
            CheckBegun();
            device.drawnStrings.Add(text);
        }

        void CheckDraw(Texture2D texture)
        {
            if (texture == null)
                throw new ArgumentNullException("texture");
            CheckBegun();
        }

        void CheckBegun()
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");
        }
    }

    /// <summary>
    /// No shader runs: parameters, techniques and passes are made on first use by name and keep what is set.
    /// </summary>
    public class Effect
    {
        internal Effect()
        {
            Parameters = new EffectParameterCollection();
            Techniques = new EffectTechniqueCollection();
            CurrentTechnique = new EffectTechnique();
        }

        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechniqueCollection Techniques { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin() { }
        public void End() { }
        public void CommitChanges() { }
    }

    public class EffectParameter
    {
        object value;

        internal EffectParameter() { Elements = new EffectParameterCollection(); }

        public EffectParameterCollection Elements { get; private set; }

        public void SetValue(int value) { this.value = value; }
        public void SetValue(float value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Vector4 value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Texture2D value) { this.value = value; }
        public float GetValueSingle() { return value == null ? 0 : Convert.ToSingle(value); }
        public void SetArrayRange(int start, int end) { }
    }

    public class EffectParameterCollection
    {
        readonly Dictionary<object, EffectParameter> parameters = new Dictionary<object, EffectParameter>();

        /// <summary>
        /// An unknown name creates a new parameter in this stub, where XNA returns null.
        /// </summary>
        public EffectParameter this[string name] { get { return Get(name); } }
        public EffectParameter this[int index] { get { return Get(index); } }

        EffectParameter Get(object key)
        {
            EffectParameter parameter;
            if (!parameters.TryGetValue(key, out parameter))
                parameters[key] = parameter = new EffectParameter();
            return parameter;
        }
    }

    public class EffectTechnique
    {
        internal EffectTechnique() { Passes = new EffectPassCollection(); }

        public EffectPassCollection Passes { get; private set; }
    }

    public class EffectTechniqueCollection
    {
        readonly Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();

        /// <summary>
        /// An unknown technique name creates a new technique in this stub, where XNA returns null.
        /// </summary>
        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                if (!techniques.TryGetValue(name, out technique))
                    techniques[name] = technique = new EffectTechnique();
                return technique;
            }
        }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectPassCollection
    {
        readonly Dictionary<string, EffectPass> passes = new Dictionary<string, EffectPass>();

        public EffectPass this[string name]
        {
            get
            {
                EffectPass pass;
                if (!passes.TryGetValue(name, out pass))
                    passes[name] = pass = new EffectPass();
                return pass;
            }
        }
    }
}
