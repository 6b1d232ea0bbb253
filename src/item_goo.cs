/*
 * A stackable healing item. use adds -100 damage to the player, prints a message, deletes one from
 * the player's inventory and always returns true.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class item_goo:Item
    {
        public item_goo() : base()
        {
            name = "Goo";
            stackable = true;
            desc = "A syringe full of weird looking goo. \n Maybe it would be a good idea to inject it into your arm?";
            sprite = Loaded.itemSprites["goo"];
        }

        public override bool use(Player target)
        {
            target.addDamage(-100);
            Runtime.print("You feel better already!");
            target.Inventaario.delete(this, 1);
            return true;
        }
    }
}
