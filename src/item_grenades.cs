/*
 * Grenade launcher ammo that stacks. Its use method returns false and leaves the player unchanged.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class item_grenades : Item
    {
        public item_grenades()
        {
            name = "Grenades";
            desc = "Rounds for the grenade launcher. \n"
                + "Keep them away from open flames, and from yourself.";
            sprite = Loaded.itemSprites["grenades"];
            stackable = true;
        }
        public override bool use(Player target)
        {
            return false;
        }
    }
}
