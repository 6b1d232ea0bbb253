/*
 * A stackable rifle ammo item. Its use method returns false and changes nothing on the player it
 * gets.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class item_rifle_ammo : Item
    {
        public item_rifle_ammo()
        {
            name = "Rifle ammo";
            desc = "Long hunting cartridges meant for moose. \n"
                + "A walking corpse is not much harder to bring down.";
            sprite = Loaded.itemSprites["rifle_ammo"];
            stackable = true;
        }
        public override bool use(Player target)
        {
            return false;
        }
    }
}
