/*
 * A PerusZombi built on Loaded.ZombiMusta that adds nothing of its own.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class ZombiMusta : PerusZombi
    {

        public ZombiMusta()
            : base(Loaded.ZombiMusta)
        { }

    }
}
