/*
 * Spawns enemies at named insertion points on the test map and checks their hunting, wandering,
 * dying, scoring and special attacks across waits. Tuo adds an enemy of a given type at a point
 * and returns it from the end of Runtime.zombies. Between waits, the tests read enemy state such
 * as nextWayPoint, wayPoints, position, currentAnimation and tekstuuri. Peli.Kaanna turns the
 * player so that a held or pressed Space fires toward a target.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Zombie.Tests
{
    /// <summary>Enemies on the test map: the player stands at (125, 275), a wall runs down x = 200..249 beside him.</summary>
    public class VihollisTests
    {
        /// <summary>
        /// The enemy is taken from the end of Runtime.zombies, so this holds only while addZombie
        /// appends.
        /// </summary>
        static Enemy Tuo(string tyyppi, string paikka)
        {
            Runtime.addZombie(tyyppi, Runtime.kartta.getInsertionPoint(paikka));
            return Runtime.zombies[Runtime.zombies.Count - 1];
        }

        [Fact]
        public void AScriptedZombieHuntsThePlayerItSeesAndBitesHimButNotThroughAWall()
        {
            Enemy nakee = null, seinanTakana = null;
            Vector2 alku = Vector2.Zero;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.runScript("spawni.zsf"); // spawnTo ZombiValkoinen etela z1
                // The ita point lies behind the wall, so this zombie cannot see the player.
                seinanTakana = Tuo("ZombiMusta", "ita");
                alku = seinanTakana.position;
            }).Odota(3).Tee(() =>
            {
                nakee = (Enemy)Runtime.userObjects["z1"];
                Assert.Equal(Runtime.player.position, nakee.nextWayPoint); // hunting him straight
                // The wall blocks its view, so its waypoint is something other than the player's
                // position.
                Assert.NotEqual(Runtime.player.position, seinanTakana.nextWayPoint);
            });
            peli.Odota(150).Tee(() =>
            {
                Assert.True(Runtime.player.hp < 100, "bitten");
                // Being within 60 of the player shows that the seeing zombie came up close, where
                // it could bite.
                Assert.True(MathRoutines.getDistance(nakee.position, Runtime.player.position) < 60);
                Assert.NotEqual(alku, seinanTakana.position); // the other one wanders
            });
            peli.Aja();
        }

        [Fact]
        public void EveryTypeOfTheEnemyTableSpawnsWalksAndDiesIntoACorpse()
        {
            string[] tyypit = { "ZombiValkoinen", "ZombiPunainen", "ZombiRuskea", "ZombiMusta", "ZombiPuolikasValkoinen",
                "ZombiPuolikasMusta", "Kommando", "Handman", "Boner" };
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                foreach (string tyyppi in tyypit)
                    Tuo(tyyppi, "kaukana");
            }).Odota(30).Tee(() =>
            {
                // EnemyToString maps each enemy back to its type name, so the names must equal
                // tyypit in spawn order.
                Assert.Equal(tyypit, Runtime.zombies.ConvertAll(z => ItemFactory.EnemyToString(z)));
                // Each enemy moved off the spawn point during the wait.
                Assert.All(Runtime.zombies, z => Assert.NotEqual(Runtime.kartta.getInsertionPoint("kaukana"), z.position));
                // 10000 damage kills each type; the next checks expect all nine gone and nine new
                // corpses in ruumiit.
                foreach (Enemy z in Runtime.zombies)
                    z.addDamage(10000);
            }).Odota(30).Tee(() =>
            {
                Assert.Empty(Runtime.zombies);
                Assert.Equal(tyypit.Length, Runtime.ruumiit.Count);
            });
            peli.Aja();
        }

        [Fact]
        public void ShotDeadAZombieGivesItsWorthLeavesACorpseAndLeavesTheGrid()
        {
            Enemy zombi = null;
            int pisteet = 0, ruumiita = 0;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                AK ak = new AK();
                ak.shotsInThisMag = 30;
                Runtime.player.Inventaario.add(ak);
                // MathHelper.PiOver2 * 2 is pi radians, a half turn, which aims the burst at the
                // zombie spawned at etela.
                Peli.Kaanna(MathHelper.PiOver2 * 2);
                zombi = Tuo("ZombiValkoinen", "etela");
            }).Odota(1).Paina("Tab").Tee(() =>
            {
                // Score and corpse count are read just before firing, so the differences checked
                // later come from this kill.
                pisteet = Runtime.player.score;
                ruumiita = Runtime.ruumiit.Count;
            });
            peli.Pida("Space", 60).Odota(20).Tee(() =>
            {
                Assert.False(zombi.exists);
                Assert.DoesNotContain(zombi, Runtime.zombies);
                // A 500 radius around its last position would still find the zombie if it were
                // left in zGrid.
                Assert.DoesNotContain(zombi, Runtime.zGrid.GetZombiesByCircle(zombi.position, 500));
                Assert.Equal(ruumiita + 1, Runtime.ruumiit.Count);
                Assert.InRange(Runtime.player.score - pisteet, 100, 140); // its worth, and the seconds that passed
            });
            peli.Aja();
        }

        [Fact]
        public void AShotsNoiseDrawsAWandererToIt()
        {
            Enemy zombi = null;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                // Eight rounds in the current weapon's magazine let the single Space press fire.
                Runtime.player.weapons[0].shotsInThisMag = 8;
                zombi = Tuo("ZombiMusta", "ita"); // behind the wall, out of sight
            }).Odota(2).Tee(() =>
            {
                Vector2[] polku = zombi.wayPoints.ToArray();
                // With no path queued, nextWayPoint is its target.
                Vector2 maali = polku.Length > 0 ? polku[polku.Length - 1] : zombi.nextWayPoint;
                Assert.True(MathRoutines.getDistance(maali, Runtime.player.position) > 150, "wanders off toward the far point");
            }).Paina("Space").Tee(() =>
            {
                Vector2[] polku = zombi.wayPoints.ToArray();
                // After one shot, its path ends within 50 of the player, the place the noise came
                // from.
                Assert.True(MathRoutines.getDistance(polku[polku.Length - 1], Runtime.player.position) < 50, "walks to the shot");
            });
            peli.Aja();
        }

        [Fact]
        public void HandmanPausesAfterItsBiteAndBonersTentacleHurts()
        {
            Enemy kasimies = null, luumies = null;
            bool pysahtyi = false;
            int hp = 0;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.godMode = false;
                kasimies = Tuo("Handman", "etela");
            });
            // Checks after each of up to 100 single steps. On the first step where Handman shows
            // its special frame, it records hp and kills Handman so no later bite changes the
            // value.
            for (int i = 0; i < 100; i++)
                peli.Odota(1).Tee(() =>
                {
                    if (!pysahtyi && kasimies.currentAnimation.frame == Loaded.Handman.special.frame)
                    {
                        pysahtyi = true;
                        hp = Runtime.player.hp;
                        kasimies.addDamage(1000);
                    }
                });
            peli.Tee(() =>
            {
                Assert.True(pysahtyi, "Handman paused after the bite");
                // 70 is 30 below the starting 100.
                Assert.Equal(70, hp);
                // The player gets back full hp and the standard spot before Boner is spawned, so
                // its damage is measured from a known start.
                Runtime.player.hp = 100;
                Runtime.player.setPos(new Vector2(125, 275));
                luumies = Tuo("Boner", "etela");
                hp = Runtime.player.hp;
            }).Odota(240).Tee(() =>
            {
                // At least 30 more hp lost over the wait shows that the tentacle hit.
                Assert.True(Runtime.player.hp <= hp - 30, "the tentacle bit");
            });
            peli.Aja();
        }

        [Fact]
        public void KommandoJumpsAsideWhenShotTowards()
        {
            Enemy kommando = null;
            Vector2 ennen = Vector2.Zero;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.player.weapons[0].shotsInThisMag = 8;
                Runtime.player.setPos(new Vector2(150, 300));
                kommando = Tuo("Kommando", "etela");
            }).Odota(1).Tee(() =>
            {
                ennen = kommando.position;
                // The angle of the vector from the player to the Kommando aims the shot straight
                // at it.
                Peli.Kaanna(MathRoutines.getRotationByComponents(kommando.position - Runtime.player.position));
            }).Pida("Space", 1).Tee(() =>
            {
                // One held step of Space is enough to switch its texture to one of its muitakuvia
                // images.
                Assert.Contains(kommando.tekstuuri, Loaded.Kommando.muitakuvia.Values);
            }).Odota(10).Tee(() =>
            {
                // Ten steps later it has moved 40 to 60 sideways in X from where it stood.
                Assert.InRange(Math.Abs(kommando.position.X - ennen.X), 40, 60);
            });
            peli.Aja();
        }
    }
}
