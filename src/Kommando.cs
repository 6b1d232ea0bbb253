/*
 * Runs an Enemy that sneaks at speed 40 with its special animation while wandering and runs at
 * speed 110 with the walk animation while hunting. When shot at, it starts hunting and, if it is
 * alive, not biting and off cooldown, dodges 50 px sideways over a quarter second, at most once
 * every 1.5 seconds. During a dodge, Move and updateAnimation bypass the base behaviour.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class Kommando : Enemy
    {
        Animation juoksu;
        Animation hiipiminen;
        /// <summary>
        /// Dodge velocity in px per second; hyppyLoppuu is when the dodge ends, seuraavaHyppy the
        /// earliest next dodge.
        /// </summary>
        Vector2 hyppy;
        double hyppyLoppuu;
        double seuraavaHyppy;

        public Kommando()
            : base(Loaded.Kommando)
        {
            hp = 250;
            attackPower = 25;
            speed = 40;
            attackRange = 40;
            worth = 1000;
            // The base walk animation is kept as the run animation before the sneak replaces it.
            juoksu = moveAnim;
            hiipiminen = new Animation(Loaded.Kommando.special, this);
            moveAnim = hiipiminen;
            currentAnimation = moveAnim;
        }

        public override void Move()
        {
            if (Runtime.elapsedTotalTime < hyppyLoppuu) // in the middle of a dodge
            {
                // During a dodge the brain and the stuck counter are skipped, but Move(Vector2)
                // still refuses walls.
                Move(hyppy * (float)Runtime.elapsedTime);
                return;
            }

            base.Move();

            // sneaks when wandering, runs when hunting
            Animation oikea = brain is Brain.Hunt ? juoksu : hiipiminen;
            if (moveAnim != oikea)
            {
                // The current animation is swapped only while walking, so a bite or death
                // animation is not cut off.
                if (currentAnimation == moveAnim)
                    currentAnimation = oikea;
                moveAnim = oikea;
                speed = oikea == juoksu ? 110 : 40;
            }
        }

        /// <summary>
        /// Jumps aside, if there is room, and starts hunting.
        /// </summary>
        public override void isShotTowards()
        {
            // Runs first, so every shot toward it starts a 5-second hunt even when no dodge
            // follows.
            base.isShotTowards();
            if (hp <= 0 || isBiting || Runtime.elapsedTotalTime < seuraavaHyppy)
                return;

            bool vasen = Runtime.noppa.Next(2) == 0;
            Vector2 sivu = MathRoutines.getComponentsByRotation(rotation + (vasen ? -MathHelper.PiOver2 : MathHelper.PiOver2));
            // Only the point 50 px to the side is checked, first on the chosen side and then on
            // the other; if both are walls there is no dodge.
            if (!Routines.PointIsPenetrable(position + sivu * 50))
            {
                vasen = !vasen;
                sivu = -sivu;
                if (!Routines.PointIsPenetrable(position + sivu * 50))
                    return;
            }

            hyppy = sivu * 200; // 50 px in a quarter of a second
            hyppyLoppuu = Runtime.elapsedTotalTime + 0.25;
            // The cooldown counts from the start of the dodge, so the next one can begin 1.25 s
            // after this one ends.
            seuraavaHyppy = Runtime.elapsedTotalTime + 1.5;
            SwitchImage(Loaded.Kommando.muitakuvia[vasen ? "dodge_left" : "dodge_right"]);
        }

        public override void updateAnimation()
        {
            if (hp > 0 && Runtime.elapsedTotalTime < hyppyLoppuu) // keeps the dodge picture
                return;
            base.updateAnimation();
        }
    }
}
