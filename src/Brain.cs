using Microsoft.Xna.Framework;

namespace Zombie
{
    /// <summary>
    /// A brain object that is a part of an enemy, and has the logic that defines the behavior of an enemy.
    /// </summary>
    public abstract class Brain
    {
        /// <summary>
        /// Set only by each subclass constructor; every method below dereferences it, so a Brain
        /// needs a non-null enemy before move is called.
        /// </summary>
        protected Enemy myself = null;

        /// <summary>
        /// This method moves the enemy in the desired manner. Can be movements during patrol, following search or following hunt.
        /// </summary>
        public abstract void move();

        /// <summary>
        /// Returns the vector position where the enemy thinks it should be where it is moving currently.
        /// </summary>
        public abstract Vector2 getDestination();

        /// <summary>
        /// The "Hunt" class handles the movements an enemy makes when it is hunting the player and sees him/her.
        /// </summary>
        public class Hunt : Brain
        {
            public Hunt(Enemy iMyself)
            {
                myself = iMyself;
            }

            /// <summary>
            /// The move method calls the enemy's property to see if it is already following path-findings, or if it can directly chase the player 
            /// by using its vision vectors in the enemy's class. The hunt-class makes sure that the enemy runs right after the player. No detours by the
            /// enemy this time, although it is not sure.
            /// </summary>
            public override void move()
            {

                // Sideways unit vector (target direction turned by PiOver2) scaled by the
                // collision box half-extents, e.g. cBoxCenter (8, 8) gives an offset of 16 to each
                // side.
                Vector2 CompKehitys = MathRoutines.getComponentsByRotation(MathRoutines.getRotationByComponents(myself.attackTarget.position - myself.position) + MathHelper.PiOver2) * (myself.cBoxCenter.X + myself.cBoxCenter.Y); // calculate a boundingbox through vision vectors
                // The two points mark the enemy's left and right edges relative to the target.
                Vector2 tamaHexa = myself.position + CompKehitys;
                Vector2 tuoHexa = myself.position - CompKehitys;


                // Sight is tested from both edges so that the whole body, not just the centre, has
                // a free line to the target; if either edge is blocked, the enemy falls back to
                // path-finding.
                if (Routines.clearSight(tuoHexa, myself.attackTarget.position) && Routines.clearSight(tamaHexa, myself.attackTarget.position))
                {

                    // no need for path-finding! chase
                    myself.turnTowards(Runtime.player.position);

                    // clear path-finds
                    myself.wayPoints.Clear();
                    // The current position and the target become the path's end points, with the
                    // queued waypoints already cleared.
                    myself.lastWayPoint = myself.position;
                    myself.nextWayPoint = myself.attackTarget.position;

                    myself.Hunt();

                }
                else
                {
                    myself.moveAlongPath();
                }

                // if need not turn towards, can attack (handled in class Enemy/Zombie)
                if (MathRoutines.circleContainsPoint(myself.position, myself.attackRange, myself.attackTarget.position)
                    && !myself.isBiting) myself.attack(myself.attackTarget);
					
            }

            public override Vector2 getDestination()
            {
                // The target's position at call time, so the destination moves with the target.
                return myself.attackTarget.position;
            }
        }

        /// <summary>
        /// The class Wander handles the movements an enemy makes when it is patrolling the map, looking for raw meat.
        /// </summary>
        public class Wander : Brain
        {
            public Wander(Enemy iMyself)
            {
                myself = iMyself;
            }

            /// <summary>
            /// The move method calls the enemy's properties to see if it is already following path-findings, if it is not stuck and makes up new
            /// path-finding points if need be. This class handles wanderings around the map peacefully if there isn't anyone to disturb too much.
            /// </summary>
            public override void move()
            {
                // After more than half a unit of stuck time, the current waypoint and the queued
                // path are dropped before moving.
                if (myself.secsBeenStuck > 0.5) // you have been stuck for too long, find something else to walk around with
                {
                    myself.nextWayPoint = Vector2.Zero;
                    myself.wayPoints.Clear();
                }
                myself.moveAlongPath();
            }

            /// <summary>
            /// The getDestination method asks the map for a good place to walk to.
            /// </summary>
            /// <returns>Returns a waypoint on the map to walk to.</returns>
            public override Vector2 getDestination() // a random place waaalkin'
            {
                // Asks the map for a point on every call, so the result does not depend on this
                // enemy.
                return Runtime.kartta.findGoodWayPoint();
            }
        }
    }
}
