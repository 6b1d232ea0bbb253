/*
 * Short blood spray: it emits for 0.2 seconds, with particles thrown around a given direction.
 */
using Microsoft.Xna.Framework;

namespace Zombie.particles
{
    public class BloodParticleSystem : ParticleSystem
    {
        float size, dir;
        public BloodParticleSystem(Vector2 pos, float psize, float pdir)
            : base(pos)
        {
            addRate = 0.05;
            lifeTime = 0.2;
            size = psize;
            dir = pdir;
        }

        protected override Particle NewParticle()
        {
            // The angle lies within ±0.5 radians of dir and the speed is random from 0 to 100. The
            // negated velocity is passed as the final argument.
            Vector2 suunta = MathRoutines.getComponentsByRotation(dir + (float)(Runtime.noppa.NextDouble() - 0.5)) * (float)Runtime.noppa.NextDouble() * 100;
            return new Particle(Loaded.miscSprites["veri"], 1, ((float)Runtime.noppa.NextDouble() - 0.5f) * 10, pos, suunta, -suunta / 1f);
        }
    }
}
