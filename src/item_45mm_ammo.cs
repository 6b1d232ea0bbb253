/*
 * A stackable ammo item. Its use method returns false and changes nothing on the player.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class item_45mm_ammo : Item
    {
        public item_45mm_ammo()
        {
            name = ".45mm ammo";
            desc = "Fat and slow pistol rounds from the old days.\n"
                + "Fits the Thompson and the Colt.";
            sprite = Loaded.itemSprites["45mm"];
            stackable = true;
        }
        public override bool use(Player target)
        {
            return false;
        }
    }
}
