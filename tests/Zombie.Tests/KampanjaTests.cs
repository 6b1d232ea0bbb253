/*
 * Drives whole campaign runs through Peli. One picks the story campaign from the list and checks
 * its cut-scene text, its choice menu, the change to the farm map and a talking character. The
 * other two start the test campaign directly and run one script each: one checks looping and
 * arithmetic, the other loads a map under a culture whose decimal separator is a comma.
 */
using System.Globalization;
using System.Threading;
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
            // After the splash, E and then Valitse move the list's cursor onto maatila, pressing
            // Down only while that line is not yet selected, and Space starts the campaign.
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
            // Two hundred frames let the cut-scene end and the farm map load; an empty stack then
            // means play has control, and sixteen frames after the move the talk prompt must show.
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

        [Fact]
        public void AScriptLoopsFromItsFirstLineAddsToALocalAndCountsWithNegativeFunctions()
        {
            // Kampanja waits out the splash and starts the test campaign, so the script below runs
            // on its map.
            Peli peli = new Peli().Kampanja("testi").Tee(() =>
            {
                Runtime.userVariables["@kierrokset"] = 0;
                Runtime.runScript("silmukka.zsf"); // ends with set @tulos n*sin(270)+cos(90)
            }).Odota(2);
            peli.Tee(() =>
            {
                Assert.Empty(Runtime.InstanceStack);
                // The local set to 0 above must end at 3 after the loop.
                Assert.Equal(3, Runtime.userVariables["@kierrokset"]);
                // sin(270) = -1 and cos(90) = 0 only in degrees, so -12 expects n to be 12;
                // precision 5 allows for float rounding.
                Assert.Equal(-12, Runtime.userVariables["@tulos"], 5);
            });
            peli.Aja();
        }

        [Fact]
        public void AMapWithUnknownSpritesAndDecimalValuesLoadsUnderACommaLocale()
        {
            CultureInfo kulttuuri = Thread.CurrentThread.CurrentCulture;
            // fi-FI writes decimals with a comma, so the map's 2.5 only comes out right if it is
            // parsed without the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                Peli peli = new Peli().Kampanja("testi").Tee(() => Runtime.runScript("outo.zsf")).Odota(2);
                peli.Tee(() =>
                {
                    Assert.Equal("outo.lvl", Runtime.kartta.name);
                    Assert.Empty(Runtime.InstanceStack);
                    Assert.Equal(2.5f, Assert.Single(Runtime.lights).power);
                });
                peli.Aja();
            }
            finally
            {
                // Restored in finally so that a failed assertion doesn't leave the comma culture
                // on the thread for the tests that follow.
                Thread.CurrentThread.CurrentCulture = kulttuuri;
            }
        }
    }
}
