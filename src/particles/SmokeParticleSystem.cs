/*
 * A default smoke emitter that runs for 10 seconds.
 */
using Microsoft.Xna.Framework;

namespace Zombie.particles
{
    public class SmokeParticleSystem : ParticleSystem
    {
        public SmokeParticleSystem(Vector2 pos)
            : base(pos)
        {
            lifeTime = 10;
        }

    }
}
