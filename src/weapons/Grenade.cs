/*
 * A thrown grenade round. It drags a smoke-trail particle system along with it and bounces off
 * walls instead of stopping.
 */
using Microsoft.Xna.Framework;
using Zombie.particles;

namespace Zombie.weapons
{
    class Grenade : Round
    {
        FlyingSmokeParticleSystem savuni;

        public Grenade(Vector2 paikka, float rotaatio)
            : base(paikka, rotaatio, 19, 0, 200, 10, Loaded.weaponSprites["klontti"])
        {
            // The trail is also registered globally, so it outlives the grenade and can fade out
            // after kill.
            savuni = new FlyingSmokeParticleSystem(paikka);
            Runtime.particleSystems.Add(savuni);
        }

        public override bool Move()
        {
            // While base.Move succeeds, the trail follows the grenade. Once it fails, the trail
            // stops emitting.
            if (base.Move())
            {
                savuni.setPos(position);
                savuni.Update();
                return true;
            }

            savuni.kill();
            return false;
        }

        protected override bool collidesWithBuildings()
        {
            if (!Routines.PointIsPenetrable(position))
            {
                int reuna = Routines.getCollidingTileBorder(position, rotation);

                // Border 0 or 2 reverses the vertical component and border 1 or 3 reverses the
                // horizontal one. Rotation is then rebuilt from the new direction.
                if (reuna == 0 || reuna == 2)
                {
                    directionVector.Y = -directionVector.Y;
                }
                else if (reuna == 1 || reuna == 3)
                {
                    directionVector.X = -directionVector.X;
                }

                rotation = MathRoutines.getRotationByComponents(directionVector);
            }

            // Always returns false, so buildings never stop the grenade.
            return false;
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.Effect fx)
        {
            base.Draw(fx);
        }


    }
}
