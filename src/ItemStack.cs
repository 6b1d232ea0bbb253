/*
 * Pairs an item with a count and converts to and from the text form "item string % count". The
 * string constructor reverses toString by splitting on '%', so an item's own string must not
 * contain '%'.
 */
using System;

namespace Zombie
{
    public class ItemStack
    {
        Item myItem;
        public int count { get; set; }

        public bool isEmpty()
        {
            return count <= 0;
        }
        public float weight()
        {
            return myItem.weight * count;
        }
        public Item getItem()
        {
            return myItem;
        }
        public ItemStack(Item i, int maara)
        {
            myItem = i;
            count = maara;
        }
        /// <summary>
        /// No bounds check is made here; a negative amount lowers the count.
        /// </summary>
        public void add(int maara)
        {
            count = count + maara;
        }
        /// <summary>
        /// Removes at most the current count and returns how many were taken: with count 3,
        /// remove(5) returns 3 and leaves 0; zero or a negative amount removes nothing.
        /// </summary>
        public int remove(int maara)
        {
            int poistettu = 0;
            while (maara > 0 && count > 0)
            {
                count--;
                maara--;
                poistettu++;
            }
            return poistettu;
        }
        public String toString()
        {
            return myItem.toString() + "%" + count;
        }
        public ItemStack(String loadString)
        {
            myItem = ItemFactory.StringToItem(loadString.Split('%')[0]);
            count = Int32.Parse(loadString.Split('%')[1]);
        }
    }
}
