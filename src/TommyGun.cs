/*
 * An automatic weapon with a 50-round magazine, low damage per round and a high rate of fire. Its
 * constructor only sets inherited Weapon fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie
{
    public class TommyGun : Weapon
    {
        public TommyGun()
        {
            fireRate = 0.1;
            damagePerRound = 30.0;
            bulletSpeed = 1000;
            explosion = 0;
            penetrationPower = 1;
            dispersion = 0.4f;
            reloadTime = 5.0;
            shotsInMagazine = 50;
            // Loaded.weaponSprites must already hold "tommygun" when this weapon is constructed.
            sprite = Loaded.weaponSprites["tommygun"];
            laukausAani = "laukaus";
            name = "Thompson";
            desc = "This weapon is obviously not the most modern one. \nCertain shortcomings, namely inaccuracy and heavy weight, it makes up in stunning rate of fire . \nUses .45mm ammo.";
            ammoType = ".45mm ammo";
            weight = 5f;
            value = 230;
            isAutomatic = true;
            reloadSound = "ak-load";
        }
    }
}
