/*
 * Smoke trail that an owner moves every frame. kill stops emission, and the existing puffs are
 * left to expire.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie.particles
{
    public class FlyingSmokeParticleSystem : ParticleSystem
    {
        public FlyingSmokeParticleSystem(Vector2 pos)
            : base(pos)
        {
            lifeTime = 100;
            addRate = 0.1;
        }

        protected override Particle NewParticle()
        {
            Particle p = new Particle(Loaded.miscSprites["savu"], 5, ((float)Runtime.noppa.NextDouble() - 0.5f) * 1, pos, MathRoutines.getComponentsByRotation((float)Runtime.noppa.NextDouble() * (float)Math.PI * 2) * (float)Runtime.noppa.NextDouble() * 30, new Vector2(0.3f, 0.3f));
            p.setSizeMultiplier(0.6f);
            return p;
        }

        public void setPos(Vector2 newPos)
        {
            pos = newPos;
        }

        public void kill()
        {
            // With lifeTime at 0, shouldStop becomes true as soon as any time has elapsed, so no
            // new particles spawn. shouldDie follows once the last particle expires.
            lifeTime = 0;
        }

    }
}
