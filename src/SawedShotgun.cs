/*
 * A sawed-off shotgun weapon. Its constructor sets the stats, sprites and sounds. Each shot spawns
 * a spread of pellets.
 */
using Microsoft.Xna.Framework;
namespace Zombie
{
    class SawedShotgun : Weapon
    {
        public SawedShotgun()
            : base()
        {
            fireRate = 0.6;
            damagePerRound = 14;
            bulletSpeed = 600;
            explosion = 0;
            penetrationPower = 1;
            dispersion = 0.6f;
            reloadTime = 5f;
            shotsInMagazine = 2;

            sprite = Loaded.weaponSprites["sawed"];
            name = "Sawed-Off Shotgun";
            laukausAani = "shotgun2";
            desc = "More compact version of traditional hunting shotgun, easy to hide under jacket. \nNot that anyone here cares if you're carrying one... \nCan quickly discharge both barrels when needed.";
            ammoType = "Shotgun shells";
            weight = 0.625f;
            value = 150;
            panosKuva = Loaded.weaponSprites["tracer2"];
            reloadSound = "tuplat-load";

        }

        /// <summary>
        /// One trigger pull creates 30 rounds. Each round's heading is offset by up to
        /// ±dispersion/2, or ±0.3 radians. Each round's speed is bulletSpeed plus a random 0–1000,
        /// so one shot covers speeds of 600 to 1600.
        /// </summary>
        protected override void AddRounds(Vector2 gunbarrelPos,  float rotaatio)
        {
            Runtime.gunFlash = 100;

            for (int i = 0; i < 30; ++i)
            {
                Runtime.addRound(gunbarrelPos, rotaatio + ((float)Runtime.noppa.NextDouble() - 0.5f) * dispersion, damagePerRound, penetrationPower, bulletSpeed + (int)(Runtime.noppa.NextDouble() * 1000), explosion, panosKuva);
            }
        }
    }
}
