/*
 * Defines carryable items: a herb that heals and blurs the player's vision when used, and three
 * ammunition items whose use does nothing and returns false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



namespace Zombie{
    public class item_green_herb : Item{

        public item_green_herb()
        {
            this.name = "Green herbs";
            this.desc = "Healing herbs, smoking these will \nmake you feel fine and dandy in no time!";
            this.sprite = Loaded.itemSprites["green_herb"];
            this.stackable = true;
        }

        public override bool use(Player target)
        {
            // A negative damage value heals the player by 50.
            target.addDamage(-50);
            // Both vision effects decay over time in Runtime.UpdateEffects; at that rate the added
            // 0.05 wave takes about 50 seconds to wear off.
            target.visionBlur += 80;
            target.visionWave += 0.05f;

            // Takes one herb off the stack so the used item leaves the inventory.
            target.Inventaario.delete(this, 1);

            Runtime.print("You feel happy and a bit better.");

            // True tells the caller the item was used; the ammo items return false because they
            // are consumed by weapons, not used directly.
            return true;
        }
    }

    public class item_shotgun_ammo : Item{

        public item_shotgun_ammo()
        {
            this.name = "Shotgun shells";
            this.desc = "Nice round cylinders filled with lead slugs. Definitely a classic and classy way to tame the dead. \n";
            this.sprite = Loaded.itemSprites["Shells"];
            this.stackable = true;
        }

        public override bool use(Player target)
        {
            return false;
        }

    }

    public class item_AK_ammo : Item
    {
        public item_AK_ammo()
        {
            this.name = "7.62mm ammo";
            this.desc = "As a soviet design from late World War II, these cartridges are readily available\neverywhere in the world, even during these dark times.\n";
            this.sprite = Loaded.itemSprites["762"];
            this.stackable = true;
        }

        public override bool use(Player target)
        {
            return false;
        }
    }

    public class item_9mm_ammo : Item{
        public item_9mm_ammo()
        {
            this.name = "9mm ammo";
            this.desc = "Beats all the pills on the market as a painkiller. \n";
            this.sprite = Loaded.itemSprites["762"];
            this.stackable = true;
        }

        public override bool use(Player target)
        {
            return false;
        }
    }
}
