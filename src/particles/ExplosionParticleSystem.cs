/*
 * Explosion effect. It emits fast fire particles for half a second and, alongside them, spawns
 * slower smoke particles. The smoke is kept in its own list, which this class updates and draws
 * itself. The system reports that it should die only after both lists are empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.particles
{
    public class ExplosionParticleSystem : ParticleSystem
    {
        float size;
        protected List<Particle> savupartikkelit = new List<Particle>();

        public ExplosionParticleSystem(Vector2 pos, float psize)
            : base(pos)
        {
            // The emission interval shrinks with the square of the size: psize 1 gives 0.005 s and
            // psize 2 gives 0.00125 s. The base Update adds at most one particle per call, though,
            // so the real rate is capped at one per frame.
            addRate = 0.005f / (psize * psize);
            lifeTime = 0.5;
            size = psize;
        }

        public override bool shouldDie()
        {
            // Waits for the smoke list too, so the lingering smoke is not dropped once the fire is
            // gone.
            return shouldStop() && partikkelit.Count == 0 && savupartikkelit.Count == 0;
        }

        protected override Particle NewParticle()
        {
            Vector2 suunta = MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 250;
            // The particle starts within 20*size of the centre and flies outward at up to 250 in a
            // random direction.
            Particle p = new Particle(Loaded.miscSprites["blam"], 0.5f, ((float)Runtime.noppa.NextDouble() - 0.5f) * 10, pos + MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 20 * size, suunta, -suunta / 0.5f);
            // Smoke particles are created only as a side effect of some fire emissions.
            if (Routines.arvoBoolean(20))
            {
                savupartikkelit.Add(NewSmokeParticle());
            }

            return p;
        }

        protected virtual Particle NewSmokeParticle()
        {
            return new Particle(Loaded.miscSprites["savu"], 5, ((float)Runtime.noppa.NextDouble() - 1) * 1f, pos + MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 60, MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 20 * size, new Vector2(0.3f, 0.3f));
        }

        public override void Draw(Effect fx)
        {
            // The smoke is drawn before the fire particles from base.Draw.
            for (int i = savupartikkelit.Count - 1; i >= 0; --i)
            {
                savupartikkelit[i].Draw(fx);
            }

            base.Draw(fx);
        }

        public override void Update()
        {
            // Expired smoke is collected first and then removed, because removing from the list
            // inside the foreach would break the enumeration.
            List<Particle> dead = new List<Particle>();
            foreach (Particle p in savupartikkelit)
            {
                p.Update();
                if (p.IsTooOld())
                {
                    dead.Add(p);
                }
            }

            foreach (Particle p in dead)
            {
                savupartikkelit.Remove(p);
            }

            base.Update();
        }
    }
}
