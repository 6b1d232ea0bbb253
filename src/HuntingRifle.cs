/*
 * Sets the hunting rifle's stats: five rounds, 150 damage, penetration 20, a 10-second reload and
 * a laser sight. It is slow, but far stronger per shot than the Colt.
 */
namespace Zombie
{
    public class HuntingRifle : Weapon
    {
        public HuntingRifle()
        {
            fireRate = 1.5;
            damagePerRound = 150;
            bulletSpeed = 1500;
            explosion = 0;
            penetrationPower = 20;
            dispersion = 0.05f;
            reloadTime = 10;
            shotsInMagazine = 5;
            sprite = Loaded.weaponSprites["huntingrifle"];
            name = "Hunting rifle";
            desc = "Bolt-action rifle with a laser sight. Slow to fire, but one shot \n"
                    + "goes through more than one rotten head. Uses rifle ammo.\n";
            laukausAani = "revolver";
            // Inventory.getAmmoForReload looks for an item with exactly this name.
            ammoType = "Rifle ammo";
            weight = 4.5f;
            value = 500;
            hasLaserSight = true;
            reloadSound = "petra-load";
        }
    }
}
