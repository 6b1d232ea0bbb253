/*
 * Base firearm item that holds ballistic stats, magazine count and reload timing. Shoot spends one
 * round and lets AddRounds spawn projectiles, which subclasses may replace. beginReload tops the
 * magazine up at once and starts a timer that checkReload ends after reloadTime. toString writes
 * the name and loaded count for ItemFactory to read back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie {
    public abstract class Weapon:Item {
        public double damagePerRound;
        public float dispersion;
        public int shotsInMagazine;
        public int shotsInThisMag;
        public int penetrationPower;
        public int explosion;
        public int bulletSpeed;
        public string ammoType;
        public bool reloading;
        public double reload_started;
        public double reloadTime;
        public double fireRate;
        public double last_fired;
        public bool hasLaserSight;
        public bool isAutomatic;
        public double loudness = 200;
        internal string laukausAani;
        internal string reloadSound;
        protected Texture2D panosKuva = Loaded.weaponSprites["tracer"];

        /// <summary>
        /// Fire rate and the reloading flag are not checked here; with an empty magazine nothing
        /// happens.
        /// </summary>
        public virtual void Shoot(Vector2 gunbarrelPos, float rotaatio) {
            if (this.shotsInThisMag > 0) {
                this.shotsInThisMag--;
                Runtime.gunFlash = 60;
                this.AddRounds(gunbarrelPos, rotaatio);
                if (this.laukausAani != "") {
                    Runtime.soundBank.PlayCue(this.laukausAani);
                }
                Runtime.makeAINoise(gunbarrelPos,this.loudness);
            }
        }
        protected virtual void AddRounds(Vector2 gunbarrelPos, float rotaatio) {
            // Spread is (random in [0,1) − 0.5) × dispersion, so a dispersion of 0.3 gives up to
            // ±0.15 radians.
            Runtime.addRound(gunbarrelPos, rotaatio + (((float)Runtime.noppa.NextDouble()) - 0.5f) * this.dispersion,
                    this.damagePerRound, this.penetrationPower, this.bulletSpeed, this.explosion,panosKuva);
        }

        public virtual void beginReload() {
            if (Runtime.unlimitedAmmo) {
                this.shotsInThisMag = this.shotsInMagazine;
            } else {
                // Rounds are added to whatever is left in the magazine before the delay starts;
                // the delay only sets the reloading flag.
                this.shotsInThisMag += Runtime.player.Inventaario.getAmmoForReload(this);
            }
            if (this.shotsInThisMag > 0) {
                this.reloading = true;
                this.reload_started = Runtime.elapsedTotalTime;
                if (this.reloadSound != null) {
                    Runtime.soundBank.PlayCue(this.reloadSound);
                }
            } else {
                Runtime.print("No ammo!");
            }
        }

        public void checkReload() {
            if (!this.reloading) return;
            // For example, reloadTime 8 started at total time 100 ends on the first check after
            // 108.
            if (Runtime.elapsedTotalTime > this.reloadTime + this.reload_started) {
                this.endReload();
            }
        }

        public void endReload() {
            this.reloading = false;
        }

        public virtual bool isEmpty() {
            return this.shotsInThisMag <= 0;
        }
        public override string toString() {
            return this.name + '$' + this.shotsInThisMag;
        }

        public virtual int getAmmo() {
            return this.shotsInThisMag;
        }
    }
}
