/*
 * Checks the inventory screen, stashes and map triggers by sending key presses through Peli on the
 * test campaign, then asserting on Runtime and on the text on screen. Nimet lists an inventory's
 * item names in order, so whole inventories compare as arrays. The player starts with Green herbs,
 * a Glock and 9mm ammo, shown by the first three names in the last check of the weight test. The
 * row each Down, Left or Right reaches depends on that order, so changing the starting inventory
 * moves every cursor step.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    /// <summary>The inventory screen, stashes and triggers, on the test map.</summary>
    public class TavaraTests
    {
        static List<string> Nimet(Inventory inventaario)
        {
            return inventaario.getList().ConvertAll(s => s.getItem().name);
        }

        [Fact]
        public void InventoryScreenUsesDropsAndTakesAndTheWeaponListFollows()
        {
            Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.player.addDamage(60));
            peli.Paina("I").Tee(() => Assert.IsType<TradeScreen>(Peli.Paallimmainen));
            // E uses the row under the cursor, which at first is the herbs. 100 - 60 leaves 40 hp,
            // and the check for 90 shows the herbs added 50.
            peli.Paina("E").Odota(1).Tee(() =>
            {
                Assert.Equal(90, Runtime.player.hp);
                Assert.Contains("Green herbs used.", peli.Naytolla);
                Assert.Equal(new[] { "Glock", "9mm ammo" }, Nimet(Runtime.player.Inventaario));
            });
            // With the herbs gone, Down lands on the ammo, and using it is refused with a message
            // instead of removing it.
            peli.Paina("Down", "E").Odota(1).Tee(() => Assert.Contains("9mm ammo cannot be used like that.", peli.Naytolla));
            // Space drops the Glock into a new stash, the last in stashit. The emptied weapons
            // list shows that weapons follows the inventory.
            peli.Paina("Up", "Space", "Escape").Odota(1).Tee(() =>
            {
                Assert.Empty(Runtime.player.weapons);
                Assert.Equal(new[] { "Glock" }, Nimet(Runtime.stashit[Runtime.stashit.Count - 1].inventaario));
            });
            // Left moves to the stash side, and taking the Glock back makes a Pistol object the
            // first weapon again.
            peli.Paina("I", "Left", "Space", "Escape").Odota(1).Tee(() => Assert.IsType<Pistol>(Runtime.player.weapons[0]));
            peli.Aja();
        }

        [Fact]
        public void TheWeightLimitAndFourWeaponsAtATime()
        {
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.player.Inventaario.add(new AK());
                Runtime.player.Inventaario.add(new Shotgun());
                Runtime.player.Inventaario.add(new Revolver());
                Runtime.stashit.Add(new ItemStash(Routines.parseInventory(new[] { "Mine%25", " Colt%1" }), Runtime.player.position));
            }).Odota(1);
            // Space on the first stash row tries to take the 25 mines and is refused.
            peli.Paina("I", "Space").Odota(1).Tee(() =>
            {
                Assert.Contains("You can't carry that!", peli.Naytolla); // 25 mines weigh 125
                Assert.DoesNotContain("Mine", Nimet(Runtime.player.Inventaario));
            });
            // The Colt would be a fifth weapon after the Glock, AK, Shotgun and Revolver, so it is
            // refused.
            peli.Paina("Down", "Space").Odota(1).Tee(() =>
            {
                Assert.Contains("(max 4 weapons at a time, try dropping one)", peli.Naytolla);
                Assert.DoesNotContain("Colt", Nimet(Runtime.player.Inventaario));
            });
            // Right switches to the player's list, and five Downs reach the sixth row, the
            // Revolver, which Space drops. Left and Space then take the Colt, which now fits as
            // the fourth weapon.
            peli.Paina("Right", "Down", "Down", "Down", "Down", "Down", "Space", "Left", "Space").Tee(() =>
            {
                Assert.Equal(new[] { "Green herbs", "Glock", "9mm ammo", "AK", "Shotgun", "Colt" }, Nimet(Runtime.player.Inventaario));
            });
            peli.Aja();
        }

        [Fact]
        public void AStashPromptsForTheActionKeyAndGoesWhenEmptied()
        {
            ItemStash kassi = null;
            // Holding S walks the player onto stash 0's trigger, and the wait gives the trigger
            // check time to post its prompt.
            Peli peli = new Peli().Kampanja("testi").Tee(() => kassi = Runtime.stashit[0]).Pida("S", 25).Odota(16);
            peli.Tee(() => Assert.Contains("Search the stash (E)", peli.Naytolla));
            peli.Paina("E").Tee(() => Assert.Contains("On ground:", peli.Naytolla));
            // Two Spaces take the stash's items. Once it is empty, Escape closes the screen, the
            // stash and its trigger are removed, and the prompt goes with them.
            peli.Paina("Space", "Space", "Escape").Odota(1).Tee(() =>
            {
                Assert.DoesNotContain(kassi, Runtime.stashit);
                Assert.DoesNotContain(kassi.getTrigger(), Runtime.trigut);
                Assert.Contains("AK", Nimet(Runtime.player.Inventaario));
                Assert.DoesNotContain("Search the stash", peli.Naytolla);
            });
            peli.Aja();
        }

        [Fact]
        public void AOneShotTriggerRunsOnceAPromptingOneWaitsForTheKeyAndAPlainOneRunsOnEachEntry()
        {
            // @kerrat counts how many times the map's triggers have run, so each step below checks
            // how much it grew.
            Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.userVariables["@kerrat"] = 0);
            // Walking left crosses the one-shot trigger, which runs once and is then removed from
            // trigut.
            peli.Pida("A", 30).Odota(60).Tee(() =>
            {
                Assert.Equal(1, Runtime.userVariables["@kerrat"]);
                Assert.Equal(3, Runtime.trigut.Count); // the stash's, the prompting and the plain one stay
            });
            // Walking back and up into the prompting trigger shows its prompt, but the count stays
            // at 1 until E is pressed.
            peli.Pida("D", 30).Pida("W", 25).Odota(20).Tee(() =>
            {
                Assert.Contains("Press me (E)", peli.Naytolla);
                Assert.Equal(1, Runtime.userVariables["@kerrat"]);
            });
            // Each E press runs the prompting trigger once, from 1 to 3, and it stays for the next
            // press.
            peli.Paina("E").Odota(1).Paina("E").Odota(1).Tee(() => Assert.Equal(3, Runtime.userVariables["@kerrat"]));
            Vector2 sisalla = new Vector2(425, 75), ulkona = new Vector2(425, 175); // the plain trigger at tile (8, 1)
            // A long stay inside the plain trigger adds only one, from 3 to 4, so it runs on entry
            // and not on every check.
            peli.Tee(() => Runtime.player.setPos(sisalla)).Odota(120).Tee(() => Assert.Equal(4, Runtime.userVariables["@kerrat"])); // triggers are checked every 0.5 s
            // Stepping out and back in is a new entry, which brings the count to 5.
            peli.Tee(() => Runtime.player.setPos(ulkona)).Odota(40).Tee(() => Runtime.player.setPos(sisalla)).Odota(40);
            peli.Tee(() => Assert.Equal(5, Runtime.userVariables["@kerrat"]));
            peli.Aja();
        }
    }
}
