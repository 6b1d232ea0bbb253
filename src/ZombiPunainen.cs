/*
 * A PerusZombi built on Loaded.ZombiPunainen that adds nothing of its own.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class ZombiPunainen : PerusZombi
    {

        public ZombiPunainen()
            : base(Loaded.ZombiPunainen)
        { }

    }
}
