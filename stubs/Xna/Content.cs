// Stands in for XNA Game Studio 3.1 (which can't be had here): loads textures, fonts and effects from uncompressed XNB files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// ContentManager.Load resolves RootDirectory and the asset name under
    /// StorageContainer.TitleLocation, parses each .xnb file once, caches the result by full path
    /// and checks the object against the requested type. ReadXnb checks the header and reads the
    /// type reader names; ReadObject then picks a reader by a 1-based index, calling itself for the
    /// parts of a sprite font. Unlike XNA, compressed files and shared resources are rejected, and
    /// only textures, effects, sprite fonts and three list types can be read.
    /// </summary>
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
        public ContentLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Reads RootDirectory/name.xnb (a relative RootDirectory is under the title's folder) once per asset
    /// and hands out the same object after that.
    /// </summary>
    public class ContentManager
    {
        const string readerPrefix = "Microsoft.Xna.Framework.Content.";
        const string xnaTypeSuffix = ", Microsoft.Xna.Framework, Version=3.1.0.0, Culture=neutral, PublicKeyToken=6d5c3888ef60e27d]]";
        readonly Game game;
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        internal ContentManager(Game game)
        {
            this.game = game;
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            string file = Path.GetFullPath(PlatformPath(Path.Combine(StorageContainer.TitleLocation, RootDirectory, assetName + ".xnb")));
            object asset;
            if (!loaded.TryGetValue(file, out asset))
            {
                if (!File.Exists(file))
                    throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
                try
                {
                    asset = ReadXnb(File.ReadAllBytes(file));
                }
                catch (Exception e) when (!(e is ContentLoadException))
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message, e);
                }
                loaded[file] = asset;
            }
            if (!(asset is T))
                throw new ContentLoadException("Error loading \"" + assetName + "\". File contains " + asset.GetType() + " but trying to load as " + typeof(T) + ".");
            return (T)asset;
        }

        /// <summary>
        /// Turns both \ and / into the separator of the platform.
        /// </summary>
        internal static string PlatformPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        object ReadXnb(byte[] bytes)
        {
            BinaryReader input = new BinaryReader(new MemoryStream(bytes));
            if (Encoding.ASCII.GetString(input.ReadBytes(4)) != "XNBw" || input.ReadByte() != 4 || input.ReadByte() != 0)
                throw new ContentLoadException("Not an uncompressed XNA 3.1 XNB file.");
            if (input.ReadUInt32() != bytes.Length)
                throw new ContentLoadException("The XNB file size is wrong.");
            string[] readers = new string[Read7BitInt(input)];
            for (int i = 0; i < readers.Length; i++)
            {
                readers[i] = input.ReadString();
                input.ReadInt32();
            }
            if (Read7BitInt(input) != 0)
                throw new ContentLoadException("Shared resources are not supported.");
            object asset = ReadObject(input, readers);
            if (asset == null)
                throw new ContentLoadException("The XNB file holds no asset.");
            return asset;
        }

        static int Read7BitInt(BinaryReader input)
        {
            int value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = input.ReadByte();
                value |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                    return value;
            }
        }

        T Read<T>(BinaryReader input, string[] readers)
        {
            object value = ReadObject(input, readers);
            if (!(value is T))
                throw new ContentLoadException("Expected " + typeof(T) + " in the XNB file.");
            return (T)value;
        }

        object ReadObject(BinaryReader input, string[] readers)
        {
            int index = Read7BitInt(input);
            if (index == 0)
                return null;
            if (index > readers.Length)
                throw new ContentLoadException("Bad type reader index " + index + ".");
            switch (readers[index - 1])
            {
                case readerPrefix + "Texture2DReader":
                    return ReadTexture(input);
                case readerPrefix + "EffectReader":
                    // The effect code is skipped and an empty Effect is returned, whereas XNA
                    // builds the effect from that code.
                    input.ReadBytes(input.ReadInt32());
                    return new Effect();
                case readerPrefix + "SpriteFontReader":
                    return new SpriteFont(Read<Texture2D>(input, readers), Read<List<Rectangle>>(input, readers), Read<List<Rectangle>>(input, readers),
                        Read<List<char>>(input, readers), input.ReadInt32(), input.ReadSingle(), Read<List<Vector3>>(input, readers),
                        input.ReadBoolean() ? input.ReadChar() : (char?)null);
                case readerPrefix + "ListReader`1[[Microsoft.Xna.Framework.Rectangle" + xnaTypeSuffix:
                    return ReadList(input, () => new Rectangle(input.ReadInt32(), input.ReadInt32(), input.ReadInt32(), input.ReadInt32()));
                case readerPrefix + "ListReader`1[[System.Char, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]":
                    return ReadList(input, input.ReadChar);
                case readerPrefix + "ListReader`1[[Microsoft.Xna.Framework.Vector3" + xnaTypeSuffix:
                    return ReadList(input, () => new Vector3(input.ReadSingle(), input.ReadSingle(), input.ReadSingle()));
                default:
                    throw new ContentLoadException("Unknown type reader " + readers[index - 1] + ".");
            }
        }

        static List<T> ReadList<T>(BinaryReader input, Func<T> readElement)
        {
            int count = input.ReadInt32();
            List<T> list = new List<T>(count);
            for (int i = 0; i < count; i++)
                list.Add(readElement());
            return list;
        }

        Texture2D ReadTexture(BinaryReader input)
        {
            if (input.ReadInt32() != (int)SurfaceFormat.Color)
                throw new ContentLoadException("Only textures of SurfaceFormat.Color are supported.");
            Texture2D texture = new Texture2D(game.GraphicsDevice, (int)input.ReadUInt32(), (int)input.ReadUInt32());
            uint levels = input.ReadUInt32();
            for (uint level = 0; level < levels; level++)
            {
                byte[] data = input.ReadBytes((int)input.ReadUInt32());
                // Only the top mip level is kept, while XNA loads every level into the texture.
                if (level > 0)
                    continue;
                if (data.Length != texture.pixels.Length * 4)
                    throw new ContentLoadException("The texture's pixel data has the wrong size.");
                for (int i = 0; i < texture.pixels.Length; i++)
                    texture.pixels[i] = new Color(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
            }
            return texture;
        }
    }
}
