/*
 * Defines a stackable ammo item with its name, description and sprite; using it changes nothing on
 * the player and returns false.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class item_44mm_ammo : Item
    {
        public item_44mm_ammo()
        {
            name = "44mm ammo";
            desc = "Heavy caliber Magnum ammo. These will probably extend your life expectancy,\n"
                + "especially coupled with a decent piece.";
            sprite = Loaded.itemSprites["Magnum_44"];
            stackable = true;
        }
        public override bool use(Player target)
        {
            return false;
        }
    }
}
