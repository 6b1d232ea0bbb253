/*
 * Builds one textured quad of four vertices for the terrain: a horizontal piece at some height, a
 * vertical wall between two map points, or a trash or leaf sprite laid flat. Each path goes
 * through the private constructor, then sets positions and normals, then texture coordinates, all
 * in the corner order 0, 1, 2, 3. TerrainRectIList later copies the vertices and groups the quads
 * by texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Zombie.map;

namespace Zombie
{
    /// <summary>
    /// Maaston nelikulmio: maa, katto tai seinä. Kulmat maailman koordinaateissa (X peilattu).
    /// </summary>
    public class TerrainRect
    {
        /// <summary>
        /// There are always four vertices in corner order; TerrainRectIList copies them as a block
        /// of four and reads vertex 0 to choose the draw block.
        /// </summary>
        public VertexPositionNormalTexture[] verteksit;
        public Texture2D tekstuuri { get; private set; }

        private TerrainRect(Texture2D tex)
        {
            tekstuuri = tex;
            verteksit = new VertexPositionNormalTexture[4];
        }

        /// <summary>
        /// Vaakasuora nelikulmio korkeudella height.Z, tekstuuri toistuu pikselikokonsa mukaan.
        /// </summary>
        public TerrainRect(Vector2 c0, Vector2 c1, Vector2 c2, Vector2 c3, Vector3 height, Texture2D tex)
            : this(tex)
        {
            asetaKulmat(c0, c1, c2, c3, height.Z);
            // u and v count texture repeats along the c0-c1 and c0-c3 edges, so an edge 256 px
            // long on a 64 px wide texture gives u = 4. tex must not be null here, because its
            // size is read.
            float u = Vector2.Distance(c0, c1) / tex.Width;
            float v = Vector2.Distance(c0, c3) / tex.Height;
            asetaTekstuuriKoordinaatit(u, v);
        }

        /// <summary>
        /// Pystysuora seinä a:sta b:hen maasta korkeuteen height.Z, normaalin puolelta katsoen a on vasemmalla.
        /// Tekstuuri toistuu seinän suuntaan.
        /// </summary>
        public TerrainRect(Vector2 a, Vector2 b, Vector3 normal, Vector3 height, Texture2D tex)
            : this(tex)
        {
            // Vertices 0 and 1 are the top edge from a to b, and vertices 2 and 3 are the ground
            // edge from b back to a, so v = 0 falls on the top of the wall.
            Vector3 ylos = new Vector3(0, 0, height.Z);
            verteksit[0].Position = Routines.toV3(a) + ylos;
            verteksit[1].Position = Routines.toV3(b) + ylos;
            verteksit[2].Position = Routines.toV3(b);
            verteksit[3].Position = Routines.toV3(a);
            for (int i = 0; i < 4; i++)
                verteksit[i].Normal = normal;
            // The texture repeats along the wall by its pixel width but spans the full height
            // once, however tall the wall is.
            asetaTekstuuriKoordinaatit(Vector2.Distance(a, b) / tex.Width, 1);
        }

        /// <summary>
        /// Roska paikallaan, kulmassaan ja korkeudellaan, tekstuuri kerran venytettynä.
        /// </summary>
        public static TerrainRect Sala(Trash t)
        {
            // The half extents are half the texture size, so the quad keeps the texture's own
            // pixel size around the trash position.
            Vector2[] kulmat = Routines.getCornerPoints(t.rotation, t.position,
                new Vector2(t.texture.Width / 2f, t.texture.Height / 2f));
            return Sala(kulmat[0], kulmat[1], kulmat[2], kulmat[3], new Vector3(0, 0, t.height), t.texture);
        }

        /// <summary>
        /// Lehti, kooltaan yksi columns x rows -kuvaarkin ruutu; Map siirtää tekstuurikoordinaatit ruutuun.
        /// </summary>
        public static TerrainRect Sala(Leaf l, float columns, float rows)
        {
            // The half extents come from one sheet cell: a 256 x 128 texture with 4 columns and 2
            // rows gives 32 x 32.
            Vector2[] kulmat = Routines.getCornerPoints(l.rotation, l.position,
                new Vector2(l.texture.Width / columns / 2f, l.texture.Height / rows / 2f));
            return Sala(kulmat[0], kulmat[1], kulmat[2], kulmat[3], new Vector3(0, 0, l.height), l.texture);
        }

        /// <summary>
        /// Vaakasuora nelikulmio, tekstuuri kerran venytettynä (0..1).
        /// </summary>
        public static TerrainRect Sala(Vector2 c0, Vector2 c1, Vector2 c2, Vector2 c3, Vector3 height, Texture2D tex)
        {
            // No texture size is read here, so the coordinates run 0..1 whatever the size of the
            // quad.
            TerrainRect rect = new TerrainRect(tex);
            rect.asetaKulmat(c0, c1, c2, c3, height.Z);
            rect.asetaTekstuuriKoordinaatit(1, 1);
            return rect;
        }

        private void asetaKulmat(Vector2 c0, Vector2 c1, Vector2 c2, Vector2 c3, float korkeus)
        {
            Vector3 ylos = new Vector3(0, 0, korkeus);
            verteksit[0].Position = Routines.toV3(c0) + ylos;
            verteksit[1].Position = Routines.toV3(c1) + ylos;
            verteksit[2].Position = Routines.toV3(c2) + ylos;
            verteksit[3].Position = Routines.toV3(c3) + ylos;
            // Every horizontal quad faces straight up the Z axis.
            for (int i = 0; i < 4; i++)
                verteksit[i].Normal = new Vector3(0, 0, 1);
        }

        private void asetaTekstuuriKoordinaatit(float u, float v)
        {
            verteksit[0].TextureCoordinate = new Vector2(0, 0);
            verteksit[1].TextureCoordinate = new Vector2(u, 0);
            verteksit[2].TextureCoordinate = new Vector2(u, v);
            verteksit[3].TextureCoordinate = new Vector2(0, v);
        }
    }
}
