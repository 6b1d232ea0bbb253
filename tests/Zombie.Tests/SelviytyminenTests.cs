/*
 * Covers three cases: survival from the main menu through death to the score table, death in a
 * campaign after a survival flag was left set, and the score table kept between two separate
 * processes. The first two use Peli inside the test process. The last starts Zombie.exe under mono
 * and writes its keys to standard input, one line per frame, with empty lines for frames where
 * nothing is pressed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    /// <summary>Survival, death and the score table.</summary>
    public class SelviytyminenTests
    {
        [Fact]
        public void SurvivalFromTheMainMenuSpawnsZombiesAndCountsTheScoreUntilDeath()
        {
            // Space on the main menu opens the survival map list, which must show both maps.
            Peli peli = new Peli().Odota(Peli.splash).Paina("Space").Odota(1);
            peli.Tee(() =>
            {
                Assert.Contains("kyla.lvl", peli.Naytolla);
                Assert.Contains("satama.lvl", peli.Naytolla);
            }).Valitse("kyla.lvl").Paina("Space").Odota(1);
            // Seventy frames after the intro text, the how-to-play screen is up over the chosen
            // map in survival mode, and Escape closes it.
            peli.Tee(() => Assert.Contains("Survival. The dead are coming", peli.Naytolla)).Odota(70);
            peli.Tee(() =>
            {
                Assert.IsType<HowtoPlay>(Peli.Paallimmainen);
                Assert.Equal("kyla.lvl", Runtime.kartta.name);
                Assert.True(Runtime.survival);
            }).Paina("Escape").Odota(300).Tee(() =>
            {
                Assert.NotEmpty(Runtime.zombies);
                Assert.True(Runtime.player.score >= 90, "ten points a second");
                Assert.Contains("Score: " + Runtime.player.score, peli.Naytolla);
                // Emptying the table keeps scores from earlier runs out of the result line checked
                // below.
                Runtime.tHighScore.scoret.Clear();
                // 200 damage kills at once, and one frame later the survival end screen must show.
                Runtime.player.addDamage(200);
            }).Odota(1).Tee(() =>
            {
                Assert.IsType<EndSurvival>(Peli.Paallimmainen);
                Assert.Contains("You died!", peli.Naytolla);
                Assert.Contains("Survivor @ kyla.lvl " + Runtime.player.score + " <- Your position", peli.Naytolla);
            });
            // Escape leaves the end screen, and Down, Down, Space on the main menu opens the score
            // table, which must list the new entry.
            peli.Paina("Escape").Paina("Down", "Down", "Space").Odota(1).Tee(() => Assert.Contains("Survivor @ kyla.lvl", peli.Naytolla));
            peli.Aja();
        }

        [Fact]
        public void DeathInACampaignShowsTheErrorScreen()
        {
            // after a survival game in the same run
            Peli peli = new Peli().Tee(() => Runtime.survival = true).Kampanja("testi").Tee(() => Runtime.player.addDamage(200)).Odota(1);
            // Getting Error rather than EndSurvival shows that starting the campaign cleared the
            // survival flag set before it.
            peli.Tee(() =>
            {
                Assert.IsType<Error>(Peli.Paallimmainen);
                Assert.Contains("You died!", peli.Naytolla);
            });
            peli.Aja();
        }

        [Fact]
        public void TheScoreTableIsKeptAcrossRuns()
        {
            string kansio = AppDomain.CurrentDomain.BaseDirectory;
            // The saved table is deleted so that only the runs below can add entries to it.
            File.Delete(Path.Combine(kansio, "Content/saves/highscore.hs"));
            // The Down count is kuolema's index among the campaign folders, in the order
            // GetDirectories returns them.
            string[] kampanjat = new DirectoryInfo(Path.Combine(kansio, "Content/campaigns")).GetDirectories().Select(d => d.Name).ToArray();
            string alas = string.Concat(Enumerable.Repeat("Down\n\n", Array.IndexOf(kampanjat, "kuolema")));

            // the campaign kills its hero in survival: the end screen, then back to the main menu
            string eka = Pelaa(kansio, Tyhjaa(Peli.splash) + "E\n\n" + alas + "Space\n\n" + Tyhjaa(60) + "Escape\n\n" + Tyhjaa(5));
            // The first process must show the position line, so a score was entered before it
            // exited.
            Assert.Contains("<- Your position", eka);
            // A fresh process opens the score table from the main menu; the testi.lvl entry there
            // could only come from the first run's save.
            string toka = Pelaa(kansio, Tyhjaa(Peli.splash) + "Down\n\nDown\n\nSpace\n\n" + Tyhjaa(5));
            Assert.Contains("Survivor @ testi.lvl", toka);
        }

        static string Tyhjaa(int n)
        {
            // One newline per idle frame.
            return new string('\n', n);
        }

        /// <summary>Runs the game as its own program (a Debug build starts without the loader).</summary>
        static string Pelaa(string kansio, string syote)
        {
            // The working directory is the test output folder, where Zombie.exe and its Content
            // folder are found.
            ProcessStartInfo info = new ProcessStartInfo("mono", "Zombie.exe")
            {
                WorkingDirectory = kansio,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Write(syote);
                // Closing stdin after all input is written gives the game end of input once the
                // frames run out.
                p.StandardInput.Close();
                // Output is read to the end before WaitForExit, so a full pipe buffer cannot block
                // the child.
                string tuloste = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return tuloste;
            }
        }
    }
}
