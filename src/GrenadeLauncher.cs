/*
 * Sets a grenade-firing weapon's stats, and instead of the base weapon's rounds it spawns one
 * grenade projectile per shot with a random angular spread.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Graphics;

namespace Zombie {
    public class GrenadeLauncher : Weapon {

        public GrenadeLauncher() {
            this.fireRate = 0.3;
            this.damagePerRound = 14;
            this.bulletSpeed = 250;
            this.explosion = 100;
            this.penetrationPower = 1;
            this.dispersion = 0.3f;
            this.reloadTime = 8;
            this.shotsInMagazine = 8;
            this.sprite = Loaded.weaponSprites["grenade_launcher"];
            this.laukausAani = "laukaus";
            this.desc = "A HUGE weapon with 8 grenade-launching barrels.";
            this.name = "Grenade launcher";
            this.ammoType = "Grenades";
            this.reloadSound = "ak-load";
            this.weight = 5.7f;
            this.value = 1200;
        }
        /// <summary>
        /// This runs after Weapon.Shoot has set gunFlash to 60, so the flash ends at 15. The offset
        /// is (random in [0,1) − 0.5) × 0.3, between −0.15 and +0.15 radians.
        /// </summary>
        protected override void AddRounds(Vector2 gunbarrelPos, float rotaatio){
            Runtime.gunFlash = 15;
            Runtime.laakit.Add(new weapons.Grenade(gunbarrelPos, rotaatio + (((float)Runtime.noppa.NextDouble()) - 0.5f) * this.dispersion));
        }
    }
}
