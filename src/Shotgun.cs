/*
 * Configures a pump-action shotgun and overrides AddRounds. Each shot spawns 30 rounds with random
 * spread and speed instead of one, trading range for close-range damage.
 */
using Microsoft.Xna.Framework;



namespace Zombie
{
    public class Shotgun : Weapon
    {
        public Shotgun()
            : base()
        {
            fireRate = 1.6;
            damagePerRound = 10;
            explosion = 0;
            bulletSpeed = 1000;
            penetrationPower = 1;
            dispersion = 0.4f;
            reloadTime = 12;
            shotsInMagazine = 6;

            sprite = Loaded.weaponSprites["shotgun"];
            laukausAani = "shotgun";
            name = "Shotgun";
            desc = "Pump-action shotgun. Inefficient on longer distances, \nbut the only correct choice when somebody is about to bite your head off.";
            ammoType = "Shotgun shells";
            weight = 4.0f;
            value = 400;

            // A separate tracer sprite is passed to every pellet this gun spawns.
            panosKuva = Loaded.weaponSprites["tracer2"];

            reloadSound = "shotgun-load";
        }
        protected override void AddRounds(Vector2 gunbarrelPos, float rotaatio)
        {
            // Sets the shared muzzle-flash value before the pellets are created.
            Runtime.gunFlash = 100;
            for (int i = 0; i < 30; i++)
            {
                // Each pellet's angle is offset uniformly within ±dispersion/2, which is ±0.2
                // radians. Each pellet's speed falls between 1000 and just under 2000.
                Runtime.addRound(gunbarrelPos, rotaatio + (float)(Runtime.noppa.NextDouble() - 0.5f) * dispersion, damagePerRound, penetrationPower, bulletSpeed + (int)(Runtime.noppa.NextDouble() * 1000), explosion, panosKuva);
            }

        }
    }
}
