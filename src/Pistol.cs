/*
 * Pistol weapon whose constructor sets its stats, sprites, sounds and shop data; it reads
 * Loaded.weaponSprites, so that table must already hold these sprites.
 */
namespace Zombie
{
    public class Pistol : Weapon
    {
        public Pistol()
        {
            fireRate = 0.6;
            damagePerRound = 30;
            bulletSpeed = 600;
            explosion = 0;
            penetrationPower = 1;
            dispersion = 0.3f;
            reloadTime = 2;
            shotsInMagazine = 8;
            sprite = Loaded.weaponSprites["pistolero"];
            name = "Glock";
            desc = "9mm pistol. May come in handy, but if you hope to live long \n"
                    + "you'll need to find better zombie-killing tool.\n";
            laukausAani = "laukaus";
            ammoType = "9mm ammo";
            // The f suffix makes this float division, giving 0.625; plain 5 / 8 would be integer
            // 0.
            weight = 5 / 8f;
            value = 150;
            panosKuva = Loaded.weaponSprites["tracer2"];
            reloadSound = "9mm-load";
        }


    }
}
