/*
 * Collects terrain quads, then packs all their vertices into one vertex buffer and sorts the quads
 * into a grid of map blocks, with one TerrainBatch per texture in each block. Quads are queued
 * with addToQueue and fixed by prepareBatches, and only then can they be drawn. draw walks the
 * blocks within piirtoSade of the camera, and each batch draws from the shared buffer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    /// <summary>
    /// Maaston nelikulmiot yhdessä verteksipuskurissa, piirretään blokeittain ja tekstuureittain.
    /// </summary>
    public class TerrainRectIList : IDrawable
    {
        /// <summary>
        /// Kuinka monta blokkia kameran katsepisteen blokin ympäriltä piirretään: näkymä ulottuu
        /// zoomtasolla 1 noin 450 px katsepisteestä, ja iso nelikulmio voi alkaa blokkia kauempaa.
        /// </summary>
        private const int piirtoSade = 2;

        private List<TerrainRect> jono = new List<TerrainRect>();
        private VertexBuffer puskuri;
        private Dictionary<Texture2D, TerrainBatch>[,] blokit;
        private int blokkiKoko;
        private int blokkejaX, blokkejaY;

        public TerrainRectIList(int widthTiles, int heightTiles, int blockTiles)
        {
            blokkiKoko = blockTiles * Runtime.tileSize;
            // One extra block covers a partial last block: 100 tiles in blocks of 16 give 6 + 1 =
            // 7 blocks.
            blokkejaX = widthTiles / blockTiles + 1;
            blokkejaY = heightTiles / blockTiles + 1;
        }

        public void addToQueue(TerrainRect rect)
        {
            jono.Add(rect);
        }

        /// <summary>
        /// Jonon verteksit puskuriin ja nelikulmiot ensimmäisen kulmansa blokin tekstuurikohtaisiin erin.
        /// </summary>
        public void prepareBatches()
        {
            // An empty queue leaves the previous buffer and blocks as they were. Otherwise both
            // are replaced and hold only the quads queued since the last call.
            if (jono.Count == 0)
                return;

            VertexPositionNormalTexture[] verteksit = new VertexPositionNormalTexture[jono.Count * 4];
            // Quad i takes vertices i*4 to i*4+3, which is the offset handed to its batch below.
            for (int i = 0; i < jono.Count; i++)
                Array.Copy(jono[i].verteksit, 0, verteksit, i * 4, 4);
            puskuri = new VertexBuffer(Runtime.gDevice, typeof(VertexPositionNormalTexture), verteksit.Length, BufferUsage.WriteOnly);
            puskuri.SetData<VertexPositionNormalTexture>(verteksit);

            blokit = new Dictionary<Texture2D, TerrainBatch>[blokkejaX, blokkejaY];
            for (int x = 0; x < blokkejaX; x++)
                for (int y = 0; y < blokkejaY; y++)
                    blokit[x, y] = new Dictionary<Texture2D, TerrainBatch>();

            for (int i = 0; i < jono.Count; i++)
            {
                // Only the first corner chooses the block, with X negated back to map pixels: with
                // blocks of 512 px, a corner at X = -700 goes to block 1.
                Vector3 kulma = jono[i].verteksit[0].Position;
                // kartan ulkopuolella olevat (lehdet) reunablokkeihin
                int bx = rajaa((int)Math.Floor(-kulma.X / blokkiKoko), blokkejaX);
                int by = rajaa((int)Math.Floor(kulma.Y / blokkiKoko), blokkejaY);

                TerrainBatch batch;
                if (!blokit[bx, by].TryGetValue(jono[i].tekstuuri, out batch))
                {
                    batch = new TerrainBatch(jono[i].tekstuuri);
                    blokit[bx, by].Add(jono[i].tekstuuri, batch);
                }
                batch.addTerrainRect(jono[i], i * 4);
            }

            // ready runs only after every quad has been added to its batch.
            foreach (Dictionary<Texture2D, TerrainBatch> blokki in blokit)
                foreach (TerrainBatch batch in blokki.Values)
                    batch.ready();

            jono.Clear();
        }

        private static int rajaa(int indeksi, int maara)
        {
            return Math.Min(Math.Max(indeksi, 0), maara - 1);
        }

        public void draw(Effect fx, bool onlyLights)
        {
            if (puskuri == null)
                return;

            // One buffer serves every batch, so it is bound once before the loops.
            Runtime.gDevice.Vertices[0].SetSource(puskuri, 0, VertexPositionNormalTexture.SizeInBytes);

            // blokit kartan pikselikoordinaateista (verteksien X on peilattu)
            int cx = (int)Math.Floor(Runtime.cam.lookAt.X / blokkiKoko);
            int cy = (int)Math.Floor(Runtime.cam.lookAt.Y / blokkiKoko);
            // At most 5 x 5 blocks are drawn, clamped to the grid: lookAt (1300, 200) with 512 px
            // blocks gives cx 2 and cy 0, so x runs 0..4 and y runs 0..2.
            for (int x = Math.Max(cx - piirtoSade, 0); x <= Math.Min(cx + piirtoSade, blokkejaX - 1); x++)
            {
                for (int y = Math.Max(cy - piirtoSade, 0); y <= Math.Min(cy + piirtoSade, blokkejaY - 1); y++)
                {
                    foreach (TerrainBatch batch in blokit[x, y].Values)
                        batch.draw(fx, onlyLights);
                }
            }
        }
    }
}
