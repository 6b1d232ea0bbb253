/*
 * Plays the test campaign through the Peli harness to check quick-save, quick-load and Load game.
 * Each test chains key presses and waits with Tee callbacks, and Aja plays the whole chain at the
 * end; a Throws check in VirheTests shows the steps are deferred until then. A value captured in
 * one callback, such as the player's position or inventory text, is compared in a later callback
 * after F2 or a load from the menu. The last test renames Content/saves and restores the name in a
 * finally block, so the folder comes back even if the run fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    /// <summary>Quick-save (F1), quick-load (F2) and Load game, on the test map.</summary>
    public class TallennusTests
    {
        /// <summary>
        /// After saving, it changes the position, hp, inventory, stashes and the zombie before
        /// pressing F2, so each check after the load shows that one piece of state came back from
        /// the save.
        /// </summary>
        [Fact]
        public void QuickLoadRestoresWhatWasQuickSaved()
        {
            Vector2 paikka = Vector2.Zero;
            string tavarat = null;
            Enemy zombi = null;
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.addZombie("ZombiMusta", Runtime.kartta.getInsertionPoint("kaukana"));
                zombi = Runtime.zombies[0];
            }).Odota(1).Paina("F1").Tee(() =>
            {
                paikka = Runtime.player.position;
                tavarat = Runtime.player.Inventaario.toString();
            });
            // Holding D moves the player and 30 damage lowers hp. I, Space and Escape drop an item
            // into a new stash, and 1000 damage removes the zombie.
            peli.Pida("D", 10).Tee(() => Runtime.player.addDamage(30)).Paina("I", "Space", "Escape").Tee(() => zombi.addDamage(1000)).Odota(30);
            peli.Tee(() =>
            {
                Assert.Empty(Runtime.zombies);
                Assert.NotEqual(tavarat, Runtime.player.Inventaario.toString());
                // The map already has a stash, since TavaraTests reads stashit[0] at the start, so
                // a count of two shows the drop made another.
                Assert.Equal(2, Runtime.stashit.Count);
            });
            peli.Paina("F2").Tee(() =>
            {
                // Only X is compared, with the saved value truncated to int; holding D changed it.
                Assert.Equal((int)paikka.X, Runtime.player.position.X);
                // 100 shows that the 30 damage taken after the save is undone.
                Assert.Equal(100, Runtime.player.hp);
                Assert.Equal(tavarat, Runtime.player.Inventaario.toString());
                // The zombie killed after the save comes back with its own class, not as a generic
                // enemy.
                Assert.IsType<ZombiMusta>(Assert.Single(Runtime.zombies));
                Assert.Equal(new[] { "Green herbs", "AK" }, Assert.Single(Runtime.stashit).inventaario.getList().ConvertAll(s => s.getItem().name));
                // The name "hero" must refer to the very object now in Runtime.player, or scripts
                // using it would act on some other player object.
                Assert.Same(Runtime.player, Runtime.userObjects["hero"]);
            });
            peli.Aja();
        }

        [Fact]
        public void LoadGameFromTheMainMenuListsTheSaveAndResumesIt()
        {
            Vector2 paikka = Vector2.Zero;
            Peli peli = new Peli().Kampanja("testi").Pida("A", 10).Paina("F1").Tee(() => paikka = Runtime.player.position);
            // Escape, Down, Down and Space leave for the main menu, as in ValikkoTests. Down and
            // Space open Load game, the second main-menu entry, and Valitse picks the quicksave
            // row before Space loads it.
            peli.Paina("Escape", "Down", "Down", "Space").Paina("Down", "Space").Valitse("quicksave").Paina("Space").Odota(1);
            peli.Tee(() =>
            {
                // An empty InstanceStack means no menu is left over the game after the load.
                Assert.Empty(Runtime.InstanceStack);
                Assert.Equal("testi.lvl", Runtime.kartta.name);
                Assert.Equal((int)paikka.X, Runtime.player.position.X);
            });
            peli.Aja();
        }

        [Fact]
        public void AScriptSavedWhileWaitingGoesOnWithItsNextCommand()
        {
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.userVariables["@vaihe"] = 0;
                Runtime.runScript("odota.zsf"); // add @vaihe 1, wait 4, add @vaihe 10, createInventory ... AK%1|Green herbs%2
            }).Odota(10).Paina("F1").Tee(() => Runtime.userVariables["@vaihe"] = 5).Paina("F2");
            // Right after F2, @vaihe is 1, not the 5 set after saving, so user variables are
            // restored. The script had made only its first add before the save.
            peli.Tee(() => Assert.Equal(1, Runtime.userVariables["@vaihe"])).Odota(115);
            peli.Tee(() =>
            {
                // 1 + 10 = 11 means the loaded script went on after its wait with the next
                // command. Starting over would give 1 + 1 + 10 = 12, and dropping the script would
                // leave 1.
                Assert.Equal(11, Runtime.userVariables["@vaihe"]);
                Assert.Empty(Runtime.InstanceStack);
                // The stash the script creates is the last one, with its items in the order of its
                // createInventory list.
                Assert.Equal(new[] { "AK", "Green herbs" }, Runtime.stashit[Runtime.stashit.Count - 1].inventaario.getList().ConvertAll(s => s.getItem().name));
            });
            peli.Aja();
        }

        [Fact]
        public void LoadGameBeforeTheSavesFolderExistsListsNothing()
        {
            string saves = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content/saves");
            // Renaming the folder makes it missing for this run; the finally block renames it back
            // so other tests still find their saves.
            Directory.Move(saves, saves + "-pois");
            try
            {
                // No campaign is started here, so the splash is waited out before Down and Space
                // open Load game.
                Peli peli = new Peli().Odota(Peli.splash).Paina("Down", "Space").Odota(1);
                peli.Tee(() =>
                {
                    // The dialog still opens with its heading when the folder is missing. Space
                    // and Escape then return to the main menu without any error.
                    Assert.IsType<SavesDialog>(Peli.Paallimmainen);
                    Assert.Contains("Existing savegames:", peli.Naytolla);
                }).Paina("Space", "Escape").Tee(() => Assert.IsType<MainMenu>(Peli.Paallimmainen));
                peli.Aja();
            }
            finally
            {
                Directory.Move(saves + "-pois", saves);
            }
        }
    }
}
