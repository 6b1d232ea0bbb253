/*
 * Drives the main menu, the in-game menu and the help screen with key presses through Peli. It
 * checks the top screen in Peli.Paallimmainen, the text in peli.Tuloste and, for Quit, how much of
 * the last wait was left.
 */
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    /// <summary>The main menu, the in-game menu and the help screen.</summary>
    public class ValikkoTests
    {
        [Fact]
        public void MainMenuMovesWithArrowsAndWasdAndOpensItsScreens()
        {
            Peli peli = new Peli().Odota(Peli.splash);
            // New game -> Load game -> Scoreboard -> Quit -> (stays) -> Scoreboard -> Load game
            peli.Paina("Down", "S", "Down", "Down", "Up", "W").Unohda().Paina("Space");
            // Space on Load game shows the saves list, and Escape closes it.
            peli.Tee(() => Assert.Contains("Existing savegames:", peli.Tuloste)).Paina("Escape");
            // E accepts a main-menu entry like Space, and the campaign list it opens belongs to
            // New game.
            peli.Paina("E").Tee(() => Assert.Contains("Select campaign to play:", peli.Tuloste)).Paina("Escape");
            // Enter also accepts an entry, here opening the scoreboard.
            peli.Paina("Down", "Enter").Tee(() => Assert.Contains("*** Brainless Hall of Fame ***", peli.Tuloste)).Paina("Escape");
            peli.Tee(() => Assert.IsType<MainMenu>(Peli.Paallimmainen));
            peli.Aja();
        }

        [Fact]
        public void QuitSaysGoodbyeAndEndsTheProgram()
        {
            // Three Downs from New game reach Quit, by the menu order given in the first test.
            Peli peli = new Peli().Odota(Peli.splash).Paina("Down", "Down", "Down", "Space").Odota(300);
            string tuloste = peli.Aja();

            Assert.Contains("Thanks for playing Brainless!", tuloste);
            // More than 200 of the 300 waited steps still left means the run ended soon after the
            // goodbye instead of using up the wait.
            Assert.True(peli.Jaljella > 200, "the game went on after the goodbye");
        }

        [Fact]
        public void EscapeInPlayOpensTheMenuWhoseBackReturnsAndExitReachesTheMainMenu()
        {
            Peli peli = new Peli().Kampanja("testi").Unohda().Paina("Escape");
            peli.Tee(() => Assert.Contains("{ Back }", peli.Tuloste)).Tee(() => Assert.Contains("  Load", peli.Tuloste));
            // Back is the first entry, so Space right away closes the menu with nothing left on
            // InstanceStack.
            peli.Paina("Space").Tee(() => Assert.Empty(Runtime.InstanceStack));
            // H opens the help screen during play, and Escape goes straight back to the game.
            peli.Paina("H").Tee(() => Assert.IsType<HowtoPlay>(Peli.Paallimmainen)).Paina("Escape");
            peli.Tee(() => Assert.Empty(Runtime.InstanceStack));
            // Two Downs from Back reach the entry that exits to the main menu.
            peli.Odota(1).Paina("Escape", "Down", "Down", "Space").Odota(1);
            peli.Tee(() => Assert.IsType<MainMenu>(Peli.Paallimmainen));
            peli.Aja();
        }
    }
}
