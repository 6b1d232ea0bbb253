/*
 * Defines a melee enemy with fixed stats and a facing-based hit check, plus a placeable mine
 * weapon. Handman.didIHit switches to the special animation before testing range and angle, and
 * animationDone hands control back to the move animation when that special animation ends,
 * clearing isBiting so another attack can start. Mine places a round through Runtime.addRound only
 * when the player's inventory reports ammo for it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    class Handman : Enemy{
        public Handman()
            : base(Loaded.Handman)
        {
            hp = 400;
            attackPower = 30;
            speed = 90;
            attackRange = 50;
            worth = 800;
        }

        internal override bool didIHit()
        {
            isBiting = true;
            currentAnimation = new Animation(Loaded.Handman.special, this);
            SwitchImage(Loaded.Handman.special.frame[0]);

            // A hit needs two things: the target within this enemy's center X plus 30 plus the
            // target's center X of its position, and the angle between this enemy's rotation and
            // the direction to the target, reduced by simplifyRotation, under 0.4 radians (about
            // 23 degrees) to either side.
            if (MathRoutines.circleContainsPoint(position, center.X + 30 + attackTarget.center.X, attackTarget.position) &&
                System.Math.Abs(MathRoutines.simplifyRotation(rotation - MathRoutines.getRotationByComponents(attackTarget.position - position))) < 0.4f)
            {
                return true;
            }

            return false;
        }

        public override void animationDone()
        {
            // Compares frame array references to tell the special animation from the rest; any
            // other finished animation goes to the base handling.
            if (currentAnimation.frame == Loaded.Handman.special.frame)
            {
                currentAnimation = moveAnim;
                SwitchImage(moveAnim.frame[0]);
                isBiting = false;
            }
            else
                base.animationDone();
        }

    }


    public class Mine : Weapon{
        

        public Mine()
        {
            this.fireRate = 1;
            this.damagePerRound = 20;
            this.explosion = 10;
            this.bulletSpeed = 0;
            this.penetrationPower = 0;
            this.dispersion = 0;
            this.reloadTime = 0;
            this.shotsInMagazine = 1;
            this.shotsInThisMag = 0;
            this.sprite = Loaded.weaponSprites["miina"];
            this.laukausAani = "";
            this.name = "Mine";
            this.desc = "Easy to set up and very deadly, these devices make \na potent weapon against undeads, who dont even mind if the camouflage isnt perfected.\nYou better remember where you put these, though...";
            this.ammoType = "Mine";
            this.weight = 5;
            this.value = 50;
            this.stackable = true;
            this.panosKuva = Loaded.weaponSprites["miinamaassa"];
        }

        public override void Shoot(Vector2 gunbarrelPos, float rotaatio)
        {
            // No magazine is kept: each shot asks the inventory for ammo, and the round has speed
            // 0, so it stays where it is placed.
            if (Runtime.player.Inventaario.getAmmoForReload(this) > 0)
            {
                Runtime.addRound(gunbarrelPos, rotaatio, this.damagePerRound, this.penetrationPower, this.bulletSpeed, this.explosion, panosKuva);
            }

        }

        /// <summary>
        /// Reloading does nothing, and getAmmo and isEmpty return fixed values, so the inventory
        /// check in Shoot is the only gate on firing.
        /// </summary>
        public override void beginReload() { }
        public override int getAmmo() { return 1; }
        public override bool isEmpty() { return false; }

    }
}
