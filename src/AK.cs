/*
 * Configures an automatic rifle by setting inherited weapon fields in the constructor: one shot
 * per 0.2 fire-rate units, 50 damage, a 30-round magazine, a laser sight, and the sprite stored
 * under the "AK" key.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class AK : Weapon
    {
        public AK()
            : base()
        {
            fireRate = 0.2;
            damagePerRound = 50;
            bulletSpeed = 1000;
            explosion = 0;
            penetrationPower = 10;
            dispersion = 0.12f;
            reloadTime = 8;
            shotsInMagazine = 30;
            // Reading Loaded.weaponSprites triggers Loaded's static constructor on first access,
            // so the key must exist in the weapons sprite folder.
            sprite = Loaded.weaponSprites["AK"];
            laukausAani = "laukaus";
            name = "AK";
            ammoType = "7.62mm ammo";
            desc = "Rugged assault rifle made in Soviet Russia. \nUses 7.62mm rounds. \nSomeone has seen fit to attach a laser sight on this one.";
            weight = 4.3f;
            value = 300;
            isAutomatic = true;
            hasLaserSight = true;
            reloadSound = "petra-load";
        }

    }
}
