/*
 * Keeps a map light whose power sets its reach at power * 100 px. valaiseeko tells whether any
 * corner vertex of a TerrainRect lies within that reach in X and Y. A flickering light
 * random-walks its power each update, clamped to within flicker percent of the power it started
 * with.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    /// <summary>
    /// Kartan valo; paikka maailman koordinaateissa (X peilattu).
    /// </summary>
    public class Light
    {
        public Vector3 position;
        public float power;
        private float alkuperainenTeho;
        private int flicker;

        public Light(Vector3 position, float power, int flicker)
        {
            this.position = position;
            this.power = power;
            this.alkuperainenTeho = power;
            this.flicker = flicker;
        }

        /// <summary>
        /// Onko jokin nelikulmion kulma power * 100 px:n päässä valosta.
        /// </summary>
        public bool valaiseeko(TerrainRect r)
        {
            float sade = power * 100;
            foreach (VertexPositionNormalTexture v in r.verteksit)
            {
                float dx = v.Position.X - position.X;
                float dy = v.Position.Y - position.Y;
                // Compares squared distances, so no square root is taken; e.g. power 1.5 reaches
                // 150 px.
                if (dx * dx + dy * dy <= sade * sade)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lepattava valo vaeltaa satunnaisesti enintään flicker % alkuperäisen tehonsa ympärillä.
        /// </summary>
        public void update(TimeSpan elapsed)
        {
            if (flicker <= 0)
                return;
            float vaihtelu = alkuperainenTeho * flicker / 100f;
            // A random step of up to half the range * 20 per second, e.g. power 2 with flicker 10
            // gives range 0.2 and at most 0.033 per 1/60 s frame.
            power += (float)(Runtime.noppa.NextDouble() - 0.5) * vaihtelu * 20 * (float)elapsed.TotalSeconds;
            // In that example power stays within 1.8 to 2.2.
            power = Math.Min(Math.Max(power, alkuperainenTeho - vaihtelu), alkuperainenTeho + vaihtelu);
        }
    }
}
