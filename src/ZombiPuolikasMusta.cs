/*
 * A PerusZombi built on Loaded.ZombiPuolikasMusta whose speed is set to 30.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class ZombiPuolikasMusta : PerusZombi
    {

        public ZombiPuolikasMusta()
            : base(Loaded.ZombiPuolikasMusta)
        {
            speed = 30; // crawls
        }

    }
}
