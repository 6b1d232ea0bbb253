/*
 * A six-round weapon with a laser sight. Its constructor only fills the inherited Weapon stats,
 * sprite, sounds and texts, so all firing behaviour comes from Weapon.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie
{
	public class Revolver: Weapon
	{		
		public Revolver ()
		{
		    fireRate = 0.5;
            damagePerRound = 120.0;
            bulletSpeed = 1000;
            explosion = 0;
            penetrationPower = 10;
            dispersion = 0.32f;
            reloadTime = 5.5;
            shotsInMagazine = 6;
            // The sprite is looked up at construction, so Loaded.weaponSprites must already hold
            // "revolver".
            sprite = Loaded.weaponSprites["revolver"];
            laukausAani = "revolver";
            name = "Revolver";
            desc = "A very large pistol that probably can make a very large hole wherever shot at. \nEven carrying one makes you feel like a big man.";
            ammoType = "44mm ammo";
            reloadSound = "ruger-load";
            weight = 2.5f;
            value = 400;
            hasLaserSight = true;
		}
    }
}
