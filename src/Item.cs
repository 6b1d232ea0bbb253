/*
 * Base inventory item holding a sprite, name, description, weight and value. use reports failure
 * unless a subclass overrides it, and toString gives the name.
 */
using System;
using Microsoft.Xna.Framework.Graphics;


namespace Zombie {
    public class Item {
        public Texture2D sprite { get; internal set; }
        public bool stackable { get; internal set; }

        internal string name;
        internal string desc;
        public float weight { get; internal set; }
        public int value { get; internal set; }

        public Item() {
            this.name = "";
            this.desc = "";
            this.weight = 0;
        }

        public virtual bool use(Player target) {
            //attempts to use the target object. failing to do so, returns false.
            return false;
        }

        /// <summary>
        /// Items match on name and description only, and null never matches. The length test
        /// rejects early before the full string comparison.
        /// </summary>
        public bool Equals(Item toinen) {
            if (toinen == null) return false;
            if (!toinen.name.Equals(this.name))
                return false;
            if (toinen.desc.Length != this.desc.Length)
                return false;
            if (!toinen.desc.Equals(this.desc))
                return false;
            return true;
        }
        public virtual string toString() {
            return this.name;
        }
    }
}
