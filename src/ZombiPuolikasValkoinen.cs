/*
 * Like the other zombies, built on Loaded.ZombiPuolikasValkoinen, but its speed is set to 30.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class ZombiPuolikasValkoinen : PerusZombi
    {

        public ZombiPuolikasValkoinen()
            : base(Loaded.ZombiPuolikasValkoinen)
        {
            speed = 30; // crawls
        }

    }
}
