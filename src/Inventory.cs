/*
 * Keeps a list of ItemStacks with an optional weight limit. Adding merges a stackable item into an
 * existing equal stack, and removals drop stacks that become empty. The contents are written to
 * and read from a ';'-separated string that starts with the limit. Every change to the contents
 * calls changed(), which tells the player to refresh his weapons when this is his inventory.
 */
using System;
using System.Collections.Generic;

namespace Zombie
{
    public class Inventory
    {
        /// <summary>
        /// Separates the limit from the stack strings, so a stack's own string must not contain it.
        /// </summary>
        private const char erotin = ';';

        List<ItemStack> tavarat;
        int maxWeight; // 0 = no limit

        public Inventory(int maxWeight)
        {
            tavarat = new List<ItemStack>();
            this.maxWeight = maxWeight;
        }

        /// <summary>
        /// Reads back what toString() wrote: the weight limit, then the stacks.
        /// </summary>
        public Inventory(String loadString)
            : this(0)
        {
            // E.g. "20;<stack>;<stack>" gives limit 20 and two stacks; empty pieces, such as after
            // a trailing separator, are skipped.
            string[] palat = loadString.Split(erotin);
            maxWeight = Int32.Parse(palat[0]);
            for (int i = 1; i < palat.Length; i++)
            {
                if (palat[i].Length > 0)
                    add(new ItemStack(palat[i]));
            }
        }

        public String toString()
        {
            // An empty inventory gives just the limit, e.g. "0".
            string palautus = maxWeight.ToString();
            foreach (ItemStack s in tavarat)
            {
                palautus += erotin + s.toString();
            }
            return palautus;
        }

        public void add(Item i)
        {
            add(new ItemStack(i, 1));
        }

        public void add(ItemStack pino)
        {
            ItemStack samanlainen = findStack(pino.getItem());
            // Only stackable items merge; an equal item that is not stackable gets a stack of its
            // own.
            if (pino.getItem().stackable && samanlainen != null)
                samanlainen.add(pino.count);
            else
                tavarat.Add(pino);
            changed();
        }

        public void add(Inventory toinen)
        {
            foreach (ItemStack s in toinen.getList())
            {
                add(s);
            }
        }

        public void delete(Item i, int count)
        {
            ItemStack pino = findStack(i);
            // Deleting an item that is not held does nothing.
            if (pino == null)
                return;
            pino.remove(count);
            if (pino.isEmpty())
                tavarat.Remove(pino);
            changed();
        }

        /// <summary>
        /// Takes the ammo the weapon's magazine lacks and returns how many it got.
        /// </summary>
        public int getAmmoForReload(Weapon w)
        {
            // E.g. a 7-round Colt with 2 left needs 5. From stacks of 3 and 10 of its ammo it
            // takes 3, drops the emptied stack, then takes 2 from the next.
            int tarve = w.shotsInMagazine - w.shotsInThisMag;
            int saatu = 0;
            for (int i = 0; i < tavarat.Count && saatu < tarve; i++)
            {
                if (tavarat[i].getItem().name.Equals(w.ammoType))
                {
                    saatu += tavarat[i].remove(tarve - saatu);
                    if (tavarat[i].isEmpty())
                    {
                        tavarat.RemoveAt(i);
                        // After RemoveAt the next stack shifts into index i, so i is stepped back
                        // to avoid skipping it.
                        i--;
                    }
                }
            }
            if (saatu > 0)
                changed();
            return saatu;
        }

        public List<Weapon> getWeapons()
        {
            List<Weapon> aseet = new List<Weapon>();
            foreach (ItemStack s in tavarat)
            {
                if (s.getItem() is Weapon)
                    aseet.Add((Weapon)s.getItem());
            }
            return aseet;
        }

        public List<ItemStack> getList()
        {
            // Returns the live list; changes made through it do not call changed().
            return tavarat;
        }

        public int Count()
        {
            return tavarat.Count;
        }

        public bool canTake(ItemStack pino)
        {
            if (maxWeight == 0)
                return true;

            // The new stack's weight is counted too, e.g. limit 20 with 18 carried refuses a 2.5
            // stack.
            float paino = pino.weight();
            foreach (ItemStack s in tavarat)
            {
                paino += s.weight();
            }
            if (paino > maxWeight)
                return false;

            // a stackable weapon (mines) joins its stack, anything else is one more weapon
            if (pino.getItem() is Weapon && !(pino.getItem().stackable && findStack(pino.getItem()) != null))
                return getWeapons().Count < 4;

            return true;
        }

        public void moveItem(ItemStack pino, Inventory kohde)
        {
            // Removed and flagged here before the target adds it, and the target may merge it into
            // one of its own stacks.
            tavarat.Remove(pino);
            changed();
            kohde.add(pino);
        }

        private ItemStack findStack(Item i)
        {
            foreach (ItemStack s in tavarat)
            {
                if (s.getItem().Equals(i))
                    return s;
            }
            return null;
        }

        /// <summary>
        /// The player's weapon list follows his inventory.
        /// </summary>
        private void changed()
        {
            // Only the player's own inventory raises the flag; the null check covers times when
            // there is no player.
            if (Runtime.player != null && this == Runtime.player.Inventaario)
                Runtime.player.plzUpdateUrWpns = true;
        }
    }
}
