using Microsoft.Xna.Framework;
using Xunit;
using Zombie.Instances;

namespace Zombie.Tests
{
    public class KampanjaTests
    {
        [Fact]
        public void TheStoryCampaignFromTheListWithItsOptionsMapAndTalkingNpc()
        {
            Peli peli = new Peli().Odota(Peli.splash).Paina("E").Valitse("maatila").Paina("Space").Odota(1);
            peli.Tee(() =>
            {
                Assert.Contains("Three days since the radio went silent.", peli.Naytolla);
                Assert.NotNull(((CutScene)Peli.Paallimmainen).kuva);
            });
            peli.Paina("Space").Odota(1).Tee(() => Assert.Contains(">  Walk to Uncle Eino's farm", peli.Naytolla));
            peli.Paina("Down").Odota(1).Tee(() => Assert.Contains(">  Stay in the cellar", peli.Naytolla));
            peli.Paina("Space").Odota(1).Tee(() => Assert.Contains("You wait in the dark...", peli.Naytolla)); // valinta = 2
            peli.Paina("Escape").Odota(1).Tee(() => Assert.Contains("You set off for the farm.", peli.Naytolla));
            peli.Odota(200).Tee(() =>
            {
                Assert.Equal("tila.lvl", Runtime.kartta.name);
                Assert.Empty(Runtime.InstanceStack);
                Assert.False(Runtime.survival);
                Runtime.player.setPos(new Vector2(425, 415)); // beside Uncle Eino
            }).Odota(16).Tee(() => Assert.Contains("Talk (E)", peli.Naytolla));
            peli.Paina("E").Odota(2).Tee(() => Assert.Contains("Eino: You made it!", peli.Naytolla));
            peli.Aja();
        }
    }
}
