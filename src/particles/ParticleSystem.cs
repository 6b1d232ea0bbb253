/*
 * Base emitter. Update adds particles on a timer, ages the system, updates each particle and
 * removes expired ones. shouldStop and shouldDie tell the owner when emission has ended and when
 * the system is empty. Subclasses customise NewParticle, the timing fields and the stop rules.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.particles
{
    public class ParticleSystem
    {
        protected List<Particle> partikkelit = new List<Particle>();
        /// <summary>
        /// Cap on live particles. Emission is skipped while 100 exist.
        /// </summary>
        private int maxPartikkeliMaaraJokaSaadaanPiirtaa = 100;

        protected Vector2 pos;
        protected double addRate = 1, lifeTime; //addRate: how long until next is added
        private double lived, time_since_add;

        public Vector2 getPos()
        {
            return pos;
        }

        public ParticleSystem(Vector2 pos)
        {
            this.pos = pos;
            lifeTime = 50;
        }

        protected virtual Particle NewParticle()
        {
            return new Particle(Loaded.miscSprites["savu"], 10, ((float)Runtime.noppa.NextDouble() - 0.5f) * 1, pos, MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 10, new Vector2(0.3f, 0.3f));
        }

        public virtual bool shouldDie()
        {
            return shouldStop() && partikkelit.Count == 0;
        }

        public virtual bool shouldStop()
        {
            return lived > lifeTime;
        }

        public virtual void Update()
        {
            time_since_add += Runtime.elapsedTime;

            // Only one particle is added per call. The timer resets to zero instead of subtracting
            // addRate, so any remainder is lost. With addRate 0.1 and 0.016 s frames, the timer
            // reaches 0.112 on every 7th call.
            if (addRate <= time_since_add && !shouldStop())
            {
                // The timer resets even when the cap blocks the add, so particles do not burst out
                // once space frees.
                time_since_add = 0;
                if (partikkelit.Count < maxPartikkeliMaaraJokaSaadaanPiirtaa)
                {
                    partikkelit.Add(NewParticle());
                }
            }

            lived += Runtime.elapsedTime;

            List<Particle> dead = new List<Particle>();
            foreach (Particle p in partikkelit)
            {
                p.Update();
                if (p.IsTooOld())
                {
                    dead.Add(p);
                }
            }

            // Removal happens after the loop, because the list cannot change during the foreach.
            foreach (Particle p in dead)
            {
                partikkelit.Remove(p);
            }
        }

        public virtual void Draw(Effect fx)
        {
            // Particles are drawn newest-first, so the oldest end up drawn last.
            for (int i = partikkelit.Count - 1; i >= 0; --i)
            {
                partikkelit[i].Draw(fx);
            }
        }


    }
}
