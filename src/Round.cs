/*
 * Models a projectile that moves in short sub-steps, stops on walls or zombies, loses damage over
 * time and may explode when removed. Move drives it: each sub-step checks buildings and then
 * zombies, and Destroy sets off the blast for explosive rounds. Draw moves the bullet sprite to
 * the current position.
 */
using System;

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Zombie.weapons;
namespace Zombie {
    public class Round {
        public Vector2 position;
        public float rotation;
        public double damage;
        public float speed;
        protected Vector2 directionVector;
        public int penetrationPower;
        public int explosionSize;
        private DrawableThing luodinKuva;
        public List<int> ignoreList = new List<int>();

        public Round(Vector2 paikka,float rotaatio,double vahinko, int penetraatio, int nopeus, int rajahdus, Texture2D kuva){
            this.rotation = rotaatio;
            this.position = paikka;
            this.penetrationPower = penetraatio;
            this.speed = nopeus;
            this.damage = vahinko;
            this.explosionSize = rajahdus;
            this.luodinKuva = new DrawableThing(kuva, this.position, this.rotation);
            this.directionVector = MathRoutines.getComponentsByRotation(this.rotation);
        }
        public void Destroy() {
            // Only a positive explosion size causes a blast. The radius is fixed at 240 for
            // enemies and 100 for the player, whatever that size is.
            if (explosionSize <= 0) return;
            Runtime.particleSystems.Add(new Zombie.particles.ExplosionParticleSystem(this.position, 1));
            Runtime.ruumiit.Add(new DrawableThing(Loaded.rajahdys1.frame[Loaded.rajahdys1.frame.Length - 1], this.position, this.rotation));
            Runtime.valolisa = 1;
            Runtime.soundBank.PlayCue("pam");
            List<Enemy> roundVictims = Runtime.zGrid.GetZombiesByCircle(position, 240);
            foreach (Enemy victim in roundVictims) {
                if (Routines.clearSight(position, victim.position)) {
                    // Damage falls off linearly: an enemy 90 units away with clear sight takes 240
                    // − 90 = 150.
                    victim.addDamage(240 - (int)MathRoutines.getDistance(victim.position, position));
                }
            }
            if (MathRoutines.circleContainsPoint(Runtime.player.position, 100, this.position) && Routines.clearSight(this.position, Runtime.player.position)) {
                Runtime.player.addDamage(100 - (int)MathRoutines.getDistance(Runtime.player.position, this.position));
            }
        }
        public int stoppingPower() {
            // For example, damage 14 with penetration 1 gives 14 / 7 = 2.
            return (int)(this.damage / (1 + this.penetrationPower * 6));
        }
        public virtual bool Move() {
            if (this.speed > 0) {
                // Travel is split into 15-unit sub-steps so collisions are checked along the whole
                // path. The last partial step snaps exactly to newPosition, which ends the loop.
                // For example, speed 250 over 0.1 s moves one 15-unit step and then one 10-unit
                // step.
                Vector2 newPosition = this.position + directionVector * this.speed * (float)Runtime.elapsedTime;
                while (this.position != newPosition) {
                    if (!MathRoutines.circleContainsPoint(this.position, 15, newPosition)) {
                        this.position += directionVector * 15;
                    } else {
                        this.position = newPosition;
                    }
                    if (this.collidesWithBuildings()) {
                        return false;
                    }
                    // The zombie test runs before the damage test, so a hit is applied even when
                    // the round keeps flying. The round stops here only once its damage is below
                    // 2.
                    if (this.collidesWithZombies() && this.damage < 2) {
                        this.Destroy();
                        return false;
                    }
                }
                // Damage decays by 10 per second of flight, and below 2 the round is removed.
                this.damage -= Runtime.elapsedTime * 10;
                if (this.damage < 2) {
                    this.Destroy(); return false;
                }
                return true;
            } else return !this.collides();
        }
        protected virtual bool collides() {
            return this.collidesWithBuildings() || this.collidesWithZombies();
        }
        protected virtual bool collidesWithBuildings() {
            if (!Routines.PointIsPenetrable(this.position)) {
                Vector2 anim_pos = Routines.getCollisionPointWithTile(this.position, this.rotation);
                // The impact splash sits 10 units back from the hit point along the flight line
                // and faces back the way the round came.
                anim_pos -= MathRoutines.getComponentsByRotation(this.rotation) * 10;
                Runtime.addAnimation(Loaded.paskaroiske1, anim_pos, (float)(this.rotation + Math.PI));
                this.Destroy();
                return true;
            } else {
                return false;
            }
        }
        protected virtual bool collidesWithZombies() {
            Enemy zomb = Runtime.getNearestZombie(position,this);
            //order of evaluations matters
            //damaging this big guy stops the round
            if (zomb.exists) {
                // The hit radius is the length of the zombie's collision-box centre offset.
                if (!MathRoutines.circleContainsPoint(zomb.position, zomb.cBoxCenter.Length(), position)) {
                    return false;
                }
                zomb.isHitWith(this);

                Runtime.particleSystems.Add (new Zombie.particles.BloodParticleSystem(this.position, (int)this.damage, this.rotation + (float)Math.PI));

                return true;
            } else {
                return false;
            }
        }

        public virtual void Draw(Effect fx) {
            this.luodinKuva.setPos(this.position);
            this.luodinKuva.Draw(fx);
        }
    }
}
