/*
 * Sets the Colt pistol's fixed stats in its constructor. It has a seven-round magazine, 45 damage
 * per round, penetration 2 and a 2.5 reload, and takes its sprite and tracer image from
 * Loaded.weaponSprites.
 */
namespace Zombie
{
    public class Colt : Weapon
    {
        public Colt()
        {
            fireRate = 0.5;
            damagePerRound = 45;
            bulletSpeed = 800;
            explosion = 0;
            penetrationPower = 2;
            dispersion = 0.25f;
            reloadTime = 2.5;
            shotsInMagazine = 7;
            sprite = Loaded.weaponSprites["colt"];
            name = "Colt";
            desc = "Old .45 pistol. Hits harder than the Glock, \n"
                    + "and shares its ammo with the Thompson.\n";
            laukausAani = "laukaus";
            // Must match an ammo item's name exactly, because Inventory.getAmmoForReload finds
            // ammo by comparing names with Equals.
            ammoType = ".45mm ammo";
            weight = 1.1f;
            value = 250;
            panosKuva = Loaded.weaponSprites["tracer2"];
            reloadSound = "9mm-load";
        }
    }
}
