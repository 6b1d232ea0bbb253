/*
 * Checks failure handling. A bad script or map opens the Error screen with the reader's message,
 * and Escape leads back to the main menu. An exception thrown during the game leaves Aja as an
 * Exception, and its details are written to error.log in the test base directory.
 */
using System;
using System.IO;
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    public class VirheTests
    {
        [Fact]
        public void ABadScriptOrMapShowsTheErrorScreenAndEscapeGoesToTheMainMenu()
        {
            Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.runScript("virhe.zsf")).Odota(2);
            peli.Tee(() =>
            {
                Assert.IsType<Error>(Peli.Paallimmainen);
                Assert.Contains("No such command: 'hyppaa'", peli.Naytolla);
            }).Paina("Escape").Odota(1).Tee(() => Assert.IsType<MainMenu>(Peli.Paallimmainen));
            // The campaign is restarted from the main menu through Runtime, then a second script
            // fails on a tile description.
            peli.Tee(() => Runtime.startCampaign("testi")).Odota(2).Tee(() => Runtime.runScript("rikki.zsf")).Odota(2);
            peli.Tee(() => Assert.Contains("malformed tile description", peli.Naytolla));
            peli.Aja();
        }

        [Fact]
        public void AnExceptionInAFrameIsWrittenToTheErrorLog()
        {
            string loki = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log");
            // Deleting the log first means the text read later comes only from this run.
            File.Delete(loki);
            Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.runScript("kaatuu.zsf")).Odota(2);

            // Aja throws a plain Exception whose message names the handler. The log holds the
            // original message and a stack trace through ScriptReader.
            Exception e = Assert.Throws<Exception>(() => peli.Aja());
            Assert.Equal("Handled by Game1.exceptionHandler", e.Message);
            string teksti = File.ReadAllText(loki);
            Assert.Contains("Message: Index was out of range.", teksti);
            Assert.Contains("ScriptReader", teksti);
        }
    }
}
