/*
 * Plays the test campaign's map, where a wall stands at x = 200 to the player's right. Each test
 * queues frames of held or pressed keys, with Tee checks between frames, and Aja then plays them
 * all in one game run. Positions and rotations are read before and after the key frames so that
 * distances and angles can be compared.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Zombie.Tests
{
    /// <summary>Moving, walls, shooting, reloading, weapons, the laser sight and the HUD, on the test map.</summary>
    public class PelaaminenTests
    {
        [Fact]
        public void PlayerStopsAtAWallAndSlidesAlongIt()
        {
            Vector2 alku = Vector2.Zero, seinalla = Vector2.Zero;
            // Read before any key frame, so alku is the spawn position.
            Peli peli = new Peli().Kampanja("testi").Tee(() => alku = Runtime.player.position);
            // Forty frames of D push the player right until the wall stops him.
            peli.Pida("D", 40).Tee(() => seinalla = Runtime.player.position);
            // W with D keeps pushing into the wall while moving up, which is what the slide needs.
            peli.Pida("W D", 20);
            peli.Tee(() =>
            {
                Assert.InRange(seinalla.X, 180, 200 - 15); // the wall starts at x = 200, the player is 16 px wide each way
                Assert.Equal(alku.Y, seinalla.Y);
                // X must stay, to one decimal, where the wall stopped it, so the diagonal doesn't
                // push through.
                Assert.Equal(seinalla.X, Runtime.player.position.X, 1);
                Assert.True(Runtime.player.position.Y < seinalla.Y - 30, "slid up along the wall");
            });
            // Turning 1.5/30 radians a frame from 0 gives 10 * 0.05 = 0.5 after ten frames of
            // Right.
            peli.Pida("Right", 10).Tee(() => Assert.Equal(10 * 1.5f / 30, Runtime.player.rotation, 3));
            peli.Aja();
        }

        [Fact]
        public void ShotsSpendTheMagazineReloadTakesAmmoAndABulletStopsAtTheWall()
        {
            // By Kaanna's convention, where 0 is up, PiOver2 faces +X, toward the wall.
            Peli peli = new Peli().Kampanja("testi").Tee(() => Peli.Kaanna(MathHelper.PiOver2));
            peli.Odota(2).Tee(() => Assert.Contains("R to reload", peli.Naytolla));
            peli.Paina("R").Tee(() =>
            {
                // Eight rounds loaded and 192 left; after one shot the next reload leaves 191, so
                // a reload takes only the rounds the magazine lacks.
                Assert.Equal(8, Runtime.player.weapons[0].shotsInThisMag);
                Assert.Equal(192, Maara("9mm ammo"));
            }).Odota(1).Tee(() => Assert.Contains("Reloading...", peli.Naytolla)).Odota(60);
            // Sixty frames are waited out before firing; the shot takes one round and leaves a
            // single bullet in flight.
            peli.Paina("Space").Tee(() =>
            {
                Assert.Equal(7, Runtime.player.weapons[0].shotsInThisMag);
                Assert.Single(Runtime.laakit);
            }).Odota(2).Tee(() =>
            {
                Assert.Contains("x7", peli.Naytolla);
                // Two frames are enough for the bullet to reach the wall and be removed.
                Assert.Empty(Runtime.laakit);
                // The hit is found as the first animation that has started.
                DrawableAnimation roiske = Runtime.anims.Find(a => a.started());
                Assert.InRange(roiske.position.X, 185, 200); // the splash is drawn where it hit the wall
            });
            peli.Paina("R").Tee(() => Assert.Equal(191, Maara("9mm ammo")));
            peli.Aja();
        }

        [Fact]
        public void TabSwitchesWeaponsAndTheLaserSightStopsAtTheWall()
        {
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                // The AK is added before the first frame, so Tab has a second weapon to switch to.
                Runtime.player.Inventaario.add(new AK());
                Peli.Kaanna(MathHelper.PiOver2);
            }).Odota(1);
            peli.Paina("Tab").Tee(() => Assert.IsType<AK>(Runtime.player.weapons[Runtime.player.selectedWeapon]));
            peli.Pida("LeftShift", 3).Tee(() =>
            {
                Assert.True(Runtime.player.lSight.isOn());
                // The negated X of the first vertex must lie within one pixel of 200, the wall's
                // x.
                Assert.InRange(-Runtime.player.lSight.verteksit[0].Position.X, 199, 201);
            });
            // One frame after LeftShift is released the sight is off, so it shows only while the
            // key is held.
            peli.Odota(1).Tee(() => Assert.False(Runtime.player.lSight.isOn()));
            peli.Paina("F").Tee(() => Assert.False(Runtime.player.isFLon));
            peli.Paina("Tab").Tee(() => Assert.IsType<Pistol>(Runtime.player.weapons[Runtime.player.selectedWeapon]));
            peli.Aja();
        }

        [Fact]
        public void AGrenadeBouncesOffTheWallAlongX()
        {
            Round kranaatti = null;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.player.Inventaario.add(new GrenadeLauncher());
                Runtime.player.Inventaario.add(new ItemStack(new item_grenades(), 8));
                Peli.Kaanna(MathHelper.PiOver2);
            }).Odota(1).Paina("Tab", "R").Odota(250);
            // The round is kept by reference right after the shot, so it can still be read thirty
            // frames later.
            peli.Paina("Space").Tee(() => kranaatti = Runtime.laakit[0]).Odota(30).Tee(() =>
            {
                // The heading as a vector: a negative X shows the bounce flipped X, while Y stays
                // near 0, as it was fired along +X.
                Vector2 suunta = MathRoutines.getComponentsByRotation(kranaatti.rotation);
                Assert.True(suunta.X < 0, "it came back from the wall");
                Assert.True(kranaatti.position.X < 200);
                Assert.True(Math.Abs(suunta.Y) < 0.2f, "the Y direction was kept");
            });
            peli.Aja();
        }

        [Fact]
        public void MessagesOnScreenGoAfterTheirTime()
        {
            // The message is on screen two frames after printing and gone 250 frames later.
            Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.print("Hello there")).Odota(2);
            peli.Tee(() => Assert.Contains("Hello there", peli.Naytolla)).Odota(250);
            peli.Tee(() => Assert.DoesNotContain("Hello there", peli.Naytolla));
            peli.Aja();
        }

        /// <summary>
        /// Returns the count of the first inventory stack whose item has the given name.
        /// </summary>
        static int Maara(string nimi)
        {
            return Runtime.player.Inventaario.getList().Find(s => s.getItem().name == nimi).count;
        }
    }
}
