/*
 * Defines an enemy that attacks by extending a Luut toward a target. The target must be within 180
 * units, in clear sight, and nearly straight ahead. While the Luut holds a target, the enemy skips
 * its own movement and only updates the Luut, which is drawn over it. The Luut grows at 120 units
 * per second until its tip is within 30 units of the target, hits an impenetrable point, or passes
 * 220 units. Once it has caught the target, it pulls the target back and deals 30 damage at most
 * every 2 seconds until line of sight breaks.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie
{
    class Boner : Enemy
    {
        Luut luut;
        public Boner()
            : base(Loaded.Boner)
        {
            hp = 400;
            attackPower = 30;
            speed = 40f;
            attackRange = 200f;
            luut = new Luut(this);
            worth = 1200;
        }
        public override void Move()
        {
            // A non-null Luut target means the attack is in progress, so the enemy stays put while
            // the Luut advances or pulls.
            if (!luut.canFire()) { luut.update(); return; }
            base.Move();
        }
        internal override void attack(Character target)
        {
            // A new attack cannot start while the Luut is busy.
            if (!luut.canFire()) { return; }
            setPos(position);
            if (MathRoutines.circleContainsPoint(position, 180, target.position) && Routines.clearSight(position, target.position))
            {
                Vector2 ori = MathRoutines.getComponentsByRotation(rotation);
                Vector2 tadir = target.position - position;
                tadir.Normalize();
                // If ori is a unit vector, a dot product above 0.95 means the target lies within
                // about 18 degrees of the facing direction.
                if (Vector2.Dot(ori, tadir) > 0.95f)
                {
                    base.attack(target);
                    isBiting = true;
                    // shootAt casts the target to Player, so only players can be caught.
                    luut.shootAt(target);
                }
            }
        }
        public override void Draw(Effect fx)
        {
            base.Draw(fx);
            if (!luut.canFire())
            {
                luut.Draw(fx);
            }
        }
    }
    class Luut : DrawableThing
    {
        Vector2 lonkero;
        Boner ownager;
        Player Target;
        double last_damage;
        internal bool onOte;
        public Luut(Boner owner)
            : base(Loaded.veikon_luut, owner.position, owner.rotation)
        {
            ownager = owner;
            lonkero = Vector2.Zero;
            // The anchor is at the middle of the texture's top edge, 5 pixels down; centerAngle is
            // that vector's angle, used to place the quad corners.
            center.X = this.tekstuuri.Width / 2;
            center.Y = 5;
            centerAngle = MathRoutines.getRotationByComponents(center);
        }
        public bool canFire()
        {
            return Target == null;
        }
        private void UpdateTargetPosition()
        {
            // The owner and the Luut both turn to face the target, and the Luut's base sits 5
            // units ahead of the owner.
            ownager.rotation = this.rotation = MathRoutines.getRotationByComponents(Target.position - ownager.position);
            this.position = ownager.position + MathRoutines.getComponentsByRotation(ownager.rotation) * 5;
            ownager.setPos(ownager.position);
        }
        public void shootAt(Character trgt)
        {
            Target = (Player)trgt;
            UpdateTargetPosition();
            update_vertices();
        }
        public void update()
        {

            // The step scales with frame time at 120 units per second; a 1/60 s frame gives 2
            // units.
            Vector2 increment = MathRoutines.getComponentsByRotation(this.rotation) * (float)(Runtime.elapsedTime * 120);
            if (onOte)
            {
                UpdateTargetPosition();
                // After the catch, the target is dragged back toward the owner at 0.8 of the
                // growth speed.
                Target.Move(increment * -0.8f);
                lonkero = Target.position - this.position;
                // The tip must be within 30 units, and 2 seconds must pass between hits.
                if (lonkero.Length() < 30 && Runtime.elapsedTotalTime - last_damage > 2)
                {
                    Target.addDamage(30);
                    last_damage = Runtime.elapsedTotalTime;
                }
                if (!Routines.clearSight(this.position, Target.position)) { disengage(); }
            }
            else
            {
                lonkero = lonkero + increment;
                // The catch check uses the tip position, which is the base plus the current
                // offset.
                if (MathRoutines.circleContainsPoint(position + lonkero, 30, Target.position)) { onOte = true; }
                // The Luut gives up when its tip enters an impenetrable point or reaches beyond
                // 220 units.
                if (!Routines.PointIsPenetrable(position + lonkero) || lonkero.Length() > 220)
                {
                    disengage();
                }
            }
            update_vertices();
        }
        private void disengage()
        {
            // Clearing Target makes canFire true again, and the owner returns to its walk
            // animation and first walk frame.
            Target = null;
            onOte = false;
            lonkero = Vector2.Zero;
            ownager.isBiting = false;
            ownager.currentAnimation = ownager.moveAnim;
            ownager.SwitchImage(ownager.moveAnim.frame[0]);
        }
        private void update_vertices()
        {
            // Builds a quad from the base to the tip: vertices 0 and 1 sit at the tip and vertices
            // 2 and 3 at the base, each offset by the anchor length at the facing angle plus or
            // minus centerAngle.
            Vector2 pos = this.position + lonkero;
            float ray = this.center.Length();
            Vector2 topLeft = MathRoutines.getComponentsByRotation(this.rotation + this.centerAngle) * ray;
            Vector2 topRight = MathRoutines.getComponentsByRotation(this.rotation - this.centerAngle) * ray;
            verteksit[0].Position = Routines.toV3(pos - topLeft);
            verteksit[1].Position = Routines.toV3(pos - topRight);

            verteksit[2].Position = Routines.toV3(this.position + topLeft);
            verteksit[3].Position = Routines.toV3(this.position + topRight);
        }
    }
}
