/*
 * Runs one game from the start and checks which instance is on top of the stack after ten frames
 * and after the splash's frame count, and the player name the game loaded.
 */
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    public class AlkuTests
    {
        [Fact]
        public void SplashFadesIntoTheMainMenu()
        {
            Instance alussa = null;
            Instance lopussa = null;
            new Peli().Odota(10).Tee(() => alussa = Peli.Paallimmainen)
                .Odota(Peli.splash).Tee(() => lopussa = Peli.Paallimmainen).Aja();

            Assert.IsType<Splash>(alussa);
            Assert.IsType<MainMenu>(lopussa);
            Assert.Equal("Survivor", Runtime.playerName); // from zombie.conf
        }
    }
}
