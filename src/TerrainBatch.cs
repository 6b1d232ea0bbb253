/*
 * Groups terrain quads that share one texture into index lists that point into a shared vertex
 * buffer. Quads touched by a light also go into a second, lit list. The calls must come in order:
 * addTerrainRect for every quad, then ready once to upload both lists into index buffers and
 * discard them, then draw each frame. The lists are null after ready, so quads cannot be added
 * later. draw either renders every quad with the base indices, or only the lit quads with up to
 * Runtime.maxLights light positions and powers. The tracked vertex range limits what the device
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie {
    public class TerrainBatch {
        public Texture2D tekstuuri { get; private set; }
        Texture2D nMap;
        List<int> indeksit;
        List<int> indeksitValaistu;
        IndexBuffer iBuffer;
        IndexBuffer iBufferValaistu;
        /// <summary>
        /// Sentinels, so the first quad sets both values; first tracks the lowest start index and
        /// last the highest start index plus 3.
        /// </summary>
        int first = 9999999;
        int last = -999;
        int iCount, iValaistuCount;
        List<Light> valot;
        public TerrainBatch(Texture2D tex) {
            indeksit = new List<int>();
            indeksitValaistu = new List<int>();
            tekstuuri = tex;
            // Normal maps are looked up by the texture object registered in Loaded.normalMaps;
            // without one, draw leaves xNormalMap as it was.
            if (Loaded.normalMaps.ContainsKey(tex))
                nMap = Loaded.normalMaps[tex];
            valot = new List<Light>();
        }

        /// <summary>
        /// Adds two triangles for the quad whose four vertices start at paikka. For paikka 8 this
        /// gives 8,10,11 and 8,9,10.
        /// </summary>
        private void lisaaIndeksit(List<int> indeksit, int paikka) {
            if (paikka > Int32.MaxValue - 6) {
                throw new IndexOutOfRangeException();
            }
            indeksit.Add(paikka);
            indeksit.Add(paikka + 2);
            indeksit.Add(paikka + 3);
            indeksit.Add(paikka);
            indeksit.Add(paikka + 1);
            indeksit.Add(paikka + 2);
        }

        public void addTerrainRect(TerrainRect tr, int paikka) {
            if (paikka < first)
                first = paikka;
            if (paikka + 3 > last)
                last = paikka + 3;
            lisaaIndeksit(indeksit, paikka);
            bool valaiseeko = false;
            foreach (Light v in Runtime.lights) {
                // Once the batch holds maxLights lights, new lights are skipped, but lights
                // already held are still tested.
                if (valot.Count >= Runtime.maxLights && !valot.Contains(v)) { continue; }
                if (v.valaiseeko(tr)) {
                    // A quad's lit indices are added only once, however many lights touch it.
                    if (!valaiseeko) {
                        lisaaIndeksit(indeksitValaistu, paikka);
                    }
                    valaiseeko = true;
                    if (!valot.Contains(v))
                    {
                        valot.Add(v);
                    }

                }
            }
        }

        public void ready() {
            GraphicsDevice gDevice = Runtime.gDevice;
            iBuffer = new IndexBuffer(gDevice, typeof(int), indeksit.Count, BufferUsage.WriteOnly);
            iBuffer.SetData<int>(indeksit.ToArray());
            // These checks only report an error; the batch is still used.
            if (iBuffer.SizeInBytes != indeksit.Count * sizeof(int)) {
                Routines.Error("Terrainbatch: Resulting index buffer size wrong.", false);
            }
            if (indeksit.Count / 3 >= Runtime.gDevice.GraphicsDeviceCapabilities.MaxPrimitiveCount) {
                Routines.Error("Terrainbatch: More indexes than graphics card can handle.", false);
            }
            // The lit buffer exists only when some light touched a quad, which is why draw returns
            // early in the lit pass when valot is empty.
            if (valot.Count > 0) {
                iBufferValaistu = new IndexBuffer(gDevice, typeof(int), indeksitValaistu.Count, BufferUsage.WriteOnly);
                iBufferValaistu.SetData<int>(indeksitValaistu.ToArray());
            }
            iCount = indeksit.Count;
            iValaistuCount = indeksitValaistu.Count;
            // Only the counts are kept after upload.
            indeksit = null;
            indeksitValaistu = null;
        }
        public void draw(Effect fx, bool vainValot) {
            int indeksienMaara;
            if (vainValot) {
                if (valot.Count == 0) {
                    return;
                }
                // Every light slot is written; unused slots are set to zero so values from a
                // previous batch do not carry over.
                for (int i = 0; i < Runtime.maxLights; i++) {
                    if (valot.Count > i) {
                        fx.Parameters["xLightPos"].Elements[i].SetValue(valot[i].position);
                        fx.Parameters["xLightPower"].Elements[i].SetValue(valot[i].power);
                    }
                    else {
                        fx.Parameters["xLightPos"].Elements[i].SetValue(0);
                        fx.Parameters["xLightPower"].Elements[i].SetValue(0.0f);
                    }
                }
                Runtime.gDevice.Indices = iBufferValaistu;
                indeksienMaara = iValaistuCount;
            }
            else {
                Runtime.gDevice.Indices = iBuffer;
                indeksienMaara = iCount;
            }
            fx.Parameters["xTexture"].SetValue(tekstuuri);
            if (nMap != null)
                fx.Parameters["xNormalMap"].SetValue(nMap);
            fx.CommitChanges();
            // The vertex range runs from first to last; quads at 0 and 4 give first 0 and last 7,
            // so 8 vertices. The primitive count is the number of indices divided by 3.
            Runtime.gDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, first, last - first + 1, 0, indeksienMaara / 3);
        }
    }

}
