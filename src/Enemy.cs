/*
 * Runs a zombie-like Character that a Brain steers each frame. Move() first turns a Hunt brain
 * back into Wander once huntEnds has passed, then lets the brain move and counts time spent
 * without moving. Hunt(int), CheckView and isShotTowards switch to hunting, and moveAlongPath
 * walks a waypoint stack filled by PathFinder. attack() only starts the bite animation; the
 * damage, the corpse and the return to walking are handled in animationDone when a non-looping
 * animation ends. Every position change goes through setPos, which keeps Runtime.zGrid current.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class Enemy : Character
    {
        public int attackPower { get; set; }
        public float speed { get; set; }
        public float attackRange { get; set; }
        public int worth { get; set; }
        public bool isBiting { get; set; }

        public Animation currentAnimation { get; set; }
        public Animation moveAnim { get; set; }
        public Character attackTarget { get; set; }

        public Stack<Vector2> wayPoints { get; set; }
        public Vector2 lastWayPoint { get; set; }
        public Vector2 nextWayPoint { get; set; }
        public double secsBeenStuck { get; set; }

        protected Loaded.EnemyAnimationSet set;
        protected Brain brain;
        /// <summary>
        /// Runtime.elapsedTotalTime at which hunting stops; Hunt(int) only ever raises it.
        /// </summary>
        private double huntEnds;

        public Enemy(Loaded.EnemyAnimationSet set)
            : base(set.walk.frame[0], Vector2.Zero)
        {
            this.set = set;
            moveAnim = new Animation(set.walk, this);
            currentAnimation = moveAnim;
            brain = new Brain.Wander(this);
            // The player is the default target; attack() can replace it.
            attackTarget = Runtime.player;
            wayPoints = new Stack<Vector2>();
        }

        /// <summary>
        /// Moves the enemy as its brain wants and keeps count of the time it has been stuck.
        /// </summary>
        public virtual void Move()
        {
            if (brain is Brain.Hunt && Runtime.elapsedTotalTime > huntEnds) // lost the player, back to wandering
            {
                brain = new Brain.Wander(this);
                // Zeroing nextWayPoint makes moveAlongPath treat the enemy as having no waypoint,
                // so it pops or fetches a fresh one on its next call.
                wayPoints.Clear();
                nextWayPoint = Vector2.Zero;
            }

            Vector2 ennen = position;
            brain.move();

            // Uses exact comparison, so a step refused by Move(Vector2) adds a frame's
            // elapsedTime, and any movement at all resets the count.
            if (position == ennen)
                secsBeenStuck += Runtime.elapsedTime;
            else
                secsBeenStuck = 0;
        }

        /// <summary>
        /// Moves the enemy, but not into walls.
        /// </summary>
        public override void Move(Vector2 moveVec)
        {
            if (Routines.PointIsPenetrable(position + moveVec))
                setPos(position + moveVec);
        }

        /// <summary>
        /// One step forward, not into walls.
        /// </summary>
        public void Hunt()
        {
            // One frame's step along the facing, e.g. speed 60 over 1/60 s moves 1 px.
            Move(MathRoutines.getComponentsByRotation(rotation) * speed * (float)Runtime.elapsedTime);
        }

        /// <summary>
        /// Hunts the player for the given time, even if it doesn't see him.
        /// </summary>
        public void Hunt(int seconds)
        {
            if (!(brain is Brain.Hunt))
            {
                brain = new Brain.Hunt(this);
                wayPoints.Clear();
                nextWayPoint = Vector2.Zero;
            }
            // Math.Max keeps a shorter request from cutting a hunt short, e.g. with huntEnds 10 at
            // time 7, Hunt(2) keeps 10 and Hunt(5) gives 12.
            huntEnds = Math.Max(huntEnds, Runtime.elapsedTotalTime + seconds);
        }

        public void moveAlongPath()
        {
            // A waypoint counts as reached within max(5, one step) of it, e.g. speed 60 at 1/60 s
            // gives 5 px, so a step longer than 5 px still registers arrival.
            if (nextWayPoint == Vector2.Zero
                || MathRoutines.circleContainsPoint(nextWayPoint, Math.Max(5, speed * Runtime.elapsedTime), position))
            {
                if (wayPoints.Count == 0)
                    wayPoints = PathFinder.GetPath(Runtime.kartta, position, brain.getDestination());
                lastWayPoint = position;
                nextWayPoint = wayPoints.Pop();
            }
            turnTowards(nextWayPoint);
            Hunt();
        }

        public void turnTowards(Vector2 target)
        {
            rotation = MathRoutines.getRotationByComponents(target - position);
            // Runs setPos again so the new rotation is applied and the zGrid entry refreshed.
            setPos(position);
        }

        internal virtual void attack(Character target)
        {
            attackTarget = target;
            currentAnimation = new Animation(set.attack, this);
            isBiting = true;
        }

        internal virtual bool didIHit()
        {
            // Hits when the target is within attackRange plus both cBoxCenter.X values, e.g. 40 +
            // 16 + 16 = 72 px.
            return MathRoutines.circleContainsPoint(position, attackRange + cBoxCenter.X + attackTarget.cBoxCenter.X, attackTarget.position);
        }

        /// <summary>
        /// Called when a non-looping animation ends: the end of a bite or of dying.
        /// </summary>
        public virtual void animationDone()
        {
            if (hp <= 0)
            {
                // Leaves a corpse drawn with the death animation's last frame, at the same place
                // and rotation.
                Runtime.ruumiit.Add(new DrawableThing(currentAnimation.frame[currentAnimation.frame.Length - 1], position, rotation));
                exists = false;
                return;
            }

            Animation loppunut = currentAnimation;
            if (didIHit())
                attackTarget.addDamage(attackPower);

            if (currentAnimation == loppunut) // didIHit may have started another animation
            {
                // Resumes walking from the first walk frame.
                currentAnimation = moveAnim;
                SwitchImage(moveAnim.frame[0]);
                isBiting = false;
            }
        }

        /// <summary>
        /// Starts hunting if the player is in sight.
        /// </summary>
        public void CheckView()
        {
            if (Routines.clearSight(position, attackTarget.position))
                Hunt(5);
        }

        public void hearNoise(Vector2 source, double loudness)
        {
            // A hunting enemy ignores noise; any other enemy walks a path toward the source.
            if (brain is Brain.Hunt)
                return;
            wayPoints = PathFinder.GetPath(Runtime.kartta, position, source);
            lastWayPoint = position;
            nextWayPoint = wayPoints.Pop();
        }

        public virtual void isShotTowards()
        {
            Hunt(5);
        }

        public virtual void updateAnimation()
        {
            currentAnimation.UpdateSprite();
            SwitchImage(currentAnimation.GetSprite());
        }

        public override void addDamage(int amount)
        {
            // Damage after death is ignored, so the score for a kill is added only once.
            if (hp <= 0)
                return;
            hp -= amount;
            if (hp <= 0)
            {
                // A random death animation; when it ends, animationDone sees hp <= 0 and leaves
                // the corpse.
                currentAnimation = new Animation(set.die[Runtime.noppa.Next(set.die.Count)], this);
                Runtime.player.score += worth;
            }
        }

        public override void setPos(Vector2 newPos)
        {
            base.setPos(newPos);
            // Runtime.zGrid is kept in step with every position change.
            Runtime.zGrid.update(this);
        }
    }
}
