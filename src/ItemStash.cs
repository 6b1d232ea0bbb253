/*
 * Places an inventory on the map at a pixel position, with a Trigger of its own, and registers the
 * Trigger in Runtime.trigut. If a stash already sits at exactly the same position, the new items
 * go to that stash and this object creates no Trigger and keeps no inventory.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Zombie{
    public class ItemStash : DrawableThing
    {
        private Trigger myTrigger;

        public Inventory inventaario { get; private set; }

        public ItemStash(Inventory i, Vector2 paikka) : base(Loaded.itemStash, paikka, 0) 
        {
            // Positions must match exactly; the first match takes the items, and the constructor
            // returns before any Trigger is made.
            foreach(ItemStash tmp in Runtime.stashit)
            {
                if (tmp.position == paikka)
                {
                    if (tmp.inventaario != null)
                    {
                        tmp.inventaario.add(i);
                        return;
                    }
                    else
                    {
                        tmp.inventaario = i;
                        return;
                    }
                }
            }

            inventaario = i;
            myTrigger = new Trigger((int)paikka.X, (int)paikka.Y, this);
            Runtime.trigut.Add(myTrigger);
        }

        public void destroy()
        {
            Runtime.stashit.Remove(this);
            Runtime.trigut.Remove(myTrigger);
            // Also clears the pending key-press trigger when it is this stash's trigger.
            if (Runtime.onKeyPress == myTrigger)
                Runtime.onKeyPress = null;
        }

        public string toString()
        {
            // Fields are joined with '£': the inventory text first, then X and Y.
            return inventaario.toString() + "£" + position.X + "£" + position.Y;
        }


        public Trigger getTrigger()
        {
            return myTrigger;
        }
    }
}
