/*
 * A PerusZombi subtype built with the Loaded.ZombiRuskea resource.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Zombie
{
    class ZombiRuskea : PerusZombi
    {

        public ZombiRuskea()
            : base(Loaded.ZombiRuskea)
        { }

    }
}
