/*
 * Defines the plain zombie, built from any animation set: 100 hp, a bite of 10, speed 60, range
 * 40, worth 100 points.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class PerusZombi : Enemy
    {

        public PerusZombi(Loaded.EnemyAnimationSet set)
            : base(set)
        {
            hp = 100;
            attackPower = 10;
            speed = 60;
            attackRange = 40;
            worth = 100;
        }

    }
}
