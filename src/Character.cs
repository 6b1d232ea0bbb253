/*
 * Characters that can be hit by rounds. isHitWith ties damage, knockback and round weakening
 * together: it passes the damage to the overridable addDamage, pushes the character along the
 * round's heading, and then weakens the round or destroys it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    public class Character : DrawableThing
    {
        internal Vector2 cBoxCenter;

        public int hp { get; set; }
        public bool exists { get; set; }

        public Character(Texture2D kuva, Vector2 paikka)
            : base(kuva, paikka, 0)
        {
            cBoxCenter = new Vector2(15, 15);
            exists = true;
        }

        public virtual void addDamage(int amount)
        {

        }

        public virtual void Move(Vector2 moveVec)
        {
            setPos(position + moveVec);
        }

        public void isHitWith(Round r)
        {
            addDamage((int)r.damage);
            Move(MathRoutines.getComponentsByRotation(r.rotation) * r.stoppingPower());
            // The round's damage is divided by 100, multiplied by penetrationPower and truncated
            // to an integer. The round is destroyed below 2, and its ignore list keeps it from
            // hitting this character again.
            r.damage = (int)(r.damage / 100 * r.penetrationPower);
            if (r.damage < 2)
            {
                r.Destroy();
            }
            r.ignoreList.Add(GetHashCode());
        }
    }
}
