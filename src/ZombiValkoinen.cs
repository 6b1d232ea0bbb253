/*
 * A PerusZombi built on Loaded.ZombiValkoinen that adds nothing of its own.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class ZombiValkoinen : PerusZombi
    {

        public ZombiValkoinen()
            : base(Loaded.ZombiValkoinen)
        { }

    }
}
