/*
 * A texture cache keyed by asset name under a path prefix, filled on first lookup. An unknown name
 * loads its texture, falling back to an error sprite on ContentLoadException. When a normal-map
 * table was given, a normal map is derived from the name's "-heightmap" asset, or from the texture
 * itself if that asset is missing.
 */
using System.Collections.Generic;
using Zombie.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Windows.Forms;

namespace Zombie
{
    public class TextureDictionary : Dictionary<string, Texture2D>
    {
        private string path;
        private ContentManager Content;
        private Dictionary<Texture2D, Texture2D> normalMaps;

        public TextureDictionary(string iPath, ContentManager iContent)
        {
            this.path = iPath;
            this.Content = iContent;
        }

        public TextureDictionary(string iPath, ContentManager iContent, Dictionary<Texture2D, Texture2D> inormalMaps)
            : this(iPath, iContent)
        {
            this.normalMaps = inormalMaps;
        }
        /// <summary>
        /// This indexer hides the non-virtual Dictionary indexer, so a lookup through a
        /// Dictionary-typed reference skips loading.
        /// </summary>
        public Texture2D this[string index]
        {
            get
            {
                if (this.ContainsKey(index))
                    return base[index];

                Texture2D texture;

                try
                {
                    texture = Routines.loadTexture(path + index);
                }
                catch (ContentLoadException)
                {
                    Routines.Warning("Texturedictionary: Tried to access inexistent asset: " + path + index);
                    texture = Content.Load<Texture2D>(@"sprites\error");
                }

                Texture2D heightMap = null;

                try
                {
                    heightMap = Routines.loadTexture(path + index + "-heightmap");
                }
                catch (ContentLoadException)
                {
                    heightMap = texture;

                }

                // The error sprite is cached under the missing name, so the warning appears only
                // once per name.
                base.Add(index, texture);

                // Textures shared by several names, such as the error sprite, get a normal map
                // only once.
                if (normalMaps != null && texture != null && !normalMaps.ContainsKey(texture))
                {
                    normalMaps.Add(texture, Routines.calculateNormalMap(heightMap));
                }
                return texture;
            }
        }
    }
}
