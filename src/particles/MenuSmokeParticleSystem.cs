/*
 * Menu background smoke. It emits within an angle range, never stops and is drawn through a
 * SpriteBatch instead of an Effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.particles
{
    public class MenuSmokeParticleSystem : ParticleSystem
    {
        private float minAngle, maxAngle;

        public MenuSmokeParticleSystem(Vector2 pos, float minimumAngle, float maximumAngle)
            : base(pos)
        {
            lifeTime = 100;
            addRate = 0.5;
            minAngle = minimumAngle;
            maxAngle = maximumAngle;

            // Five particles are pre-filled so that smoke is visible on the first frame, rather
            // than only after addRate elapses.
            for (int i = 0; i < 5; ++i)
            {
                partikkelit.Add(NewParticle());
            }
        }

        protected override Particle NewParticle()
        {
            // Each particle's angle is uniform between minAngle and maxAngle, and its speed is up
            // to 10.
            Vector2 suunta = MathRoutines.getComponentsByRotation(minAngle + (float)Runtime.noppa.NextDouble() * (maxAngle - minAngle)) * (float)Runtime.noppa.NextDouble() * 10;

            return new Particle(Loaded.miscSprites["savu"], 30, ((float)Runtime.noppa.NextDouble() - 0.5f) * 1, pos, suunta, new Vector2(-1f, -1f));
        }

        /// <summary>
        /// Always false, so the base shouldDie can never become true and emission never ends.
        /// </summary>
        public override bool shouldStop()
        {
            return false;
        }

        public void Draw(SpriteBatch batsi)
        {
            for (int i = partikkelit.Count - 1; i >= 0; --i)
            {
                partikkelit[i].DrawWithSpriteBatch(batsi);
            }
        }

    }
}
