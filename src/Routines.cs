/*
 * Gathers static helpers used across the game. The tile helpers turn pixels into tiles and query
 * Runtime.kartta, and etsiRuutu walks the tiles along a segment in order. That walk underlies
 * clearSight, clearSightBreaksAt and the search for where a bullet entered a wall. Other helpers
 * parse numbers with the invariant culture, clean textures, build normal maps from height maps and
 * draw the loading screen. SaveGame writes one '|'-separated line per object, starting with a
 * keyword, and LoadGame reads the same format back line by line, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Zombie
{
    public static class Routines
    {
        /// <summary>
        /// 3D-maailmassa X on peilattu.
        /// </summary>
        public static Vector3 toV3(Vector2 v)
        {
            // E.g. (10,20) becomes (-10,20,0).
            return new Vector3(-v.X, v.Y, 0);
        }

        public static int pixelsToTiles(float pikselit)
        {
            // Floor rather than truncation, so with 32 px tiles 31.9 gives 0 and -0.5 gives -1.
            return (int)Math.Floor(pikselit / Runtime.tileSize);
        }

        public static bool PointIsPenetrable(Vector2 piste)
        {
            return Runtime.kartta.getPenetrability(pixelsToTiles(piste.X), pixelsToTiles(piste.Y));
        }

        public static bool pointIsOnMap(Vector2 piste)
        {
            // getDimensions on yhden suurempi kuin kartan leveys ja korkeus ruuduissa
            Vector2 mitat = Runtime.kartta.getDimensions();
            int x = pixelsToTiles(piste.X);
            int y = pixelsToTiles(piste.Y);
            // E.g. dimensions (51,41) allow tiles x 0..49 and y 0..39.
            return x >= 0 && y >= 0 && x < mitat.X - 1 && y < mitat.Y - 1;
        }

        /// <summary>
        /// Suorakaiteen kulmat DrawableThing.setPos:n järjestyksessä.
        /// </summary>
        public static Vector2[] getCornerPoints(float rotation, Vector2 position, Vector2 halfSize)
        {
            // Corners lie at the half-diagonal's length, rotated by rotation plus or minus its
            // angle. E.g. halfSize (3,4) at rotation 0 gives pos+(-3,-4), pos+(3,-4), pos+(3,4)
            // and pos+(-3,4): top-left, top-right, bottom-right, bottom-left with Y down.
            float ray = halfSize.Length();
            float kulma = MathRoutines.getRotationByComponents(halfSize);
            Vector2 vx = MathRoutines.getComponentsByRotation(rotation + kulma) * ray;
            Vector2 vy = MathRoutines.getComponentsByRotation(rotation - kulma) * ray;
            return new Vector2[] { position - vx, position - vy, position + vx, position + vy };
        }

        /// <summary>
        /// Käy janan a-b ruudut läpi järjestyksessä ja pysähtyy ensimmäiseen, jonka läpäistävyys on haettu.
        /// t on kohta janalla (0..1), jossa ruutuun tultiin, ja reuna se ruudun sivu, jonka yli tultiin
        /// (0 ylä, 1 oikea, 2 ala, 3 vasen; -1 jos a on jo siinä ruudussa).
        /// </summary>
        private static bool etsiRuutu(Vector2 a, Vector2 b, bool lapaistava, out float t, out int reuna)
        {
            int x = pixelsToTiles(a.X);
            int y = pixelsToTiles(a.Y);
            int loppuX = pixelsToTiles(b.X);
            int loppuY = pixelsToTiles(b.Y);
            Vector2 d = b - a;
            int askelX = Math.Sign(d.X);
            int askelY = Math.Sign(d.Y);

            // kohdat janalla, joissa seuraava pysty- ja vaakaraja ylitetään, ja ruudun matka
            float rajaX = float.MaxValue, rajaY = float.MaxValue;
            float deltaX = float.MaxValue, deltaY = float.MaxValue;
            // With a zero component the boundary stays at MaxValue, so that axis is never stepped.
            if (askelX != 0)
            {
                // t of the first boundary crossing, e.g. 32 px tiles, a.X 40 and d.X 64 give
                // (64-40)/64 = 0.375, and deltaX 0.5 puts the next crossing at 0.875.
                rajaX = ((askelX > 0 ? x + 1 : x) * Runtime.tileSize - a.X) / d.X;
                deltaX = Runtime.tileSize / Math.Abs(d.X);
            }
            if (askelY != 0)
            {
                rajaY = ((askelY > 0 ? y + 1 : y) * Runtime.tileSize - a.Y) / d.Y;
                deltaY = Runtime.tileSize / Math.Abs(d.Y);
            }

            t = 0;
            reuna = -1;
            while (true)
            {
                // The start tile is tested first, with t 0 and reuna -1.
                if (Runtime.kartta.getPenetrability(x, y) == lapaistava)
                    return true;
                // b's tile is tested before the walk stops there.
                if (x == loppuX && y == loppuY)
                    break;

                // On a tie the Y step is taken.
                if (rajaX < rajaY)
                {
                    t = rajaX;
                    x += askelX;
                    rajaX += deltaX;
                    // Moving right enters the new tile through its left side (3), moving left
                    // through its right side (1).
                    reuna = askelX > 0 ? 3 : 1;
                }
                else
                {
                    t = rajaY;
                    y += askelY;
                    rajaY += deltaY;
                    // Moving down (positive Y) enters through the top (0), moving up through the
                    // bottom (2).
                    reuna = askelY > 0 ? 0 : 2;
                }
                // Stops once the next crossing lies beyond b, without testing that tile.
                if (t > 1)
                    break;
            }
            // No tile matched, so t is 1 and reuna -1.
            t = 1;
            reuna = -1;
            return false;
        }

        /// <summary>
        /// Onko janalla a-b pelkkää läpäistävää.
        /// </summary>
        public static bool clearSight(Vector2 a, Vector2 b)
        {
            float t;
            int reuna;
            // The tiles of a and b count too, so a wall tile at either end blocks sight.
            return !etsiRuutu(a, b, false, out t, out reuna);
        }

        /// <summary>
        /// Ensimmäinen läpäisemätön kohta janalla a-b, muuten b.
        /// </summary>
        public static Vector2 clearSightBreaksAt(Vector2 a, Vector2 b)
        {
            float t;
            int reuna;
            if (etsiRuutu(a, b, false, out t, out reuna))
                return a + (b - a) * t;
            return b;
        }

        /// <summary>
        /// Kulkee taaksepäin läpäisemättömästä pisteestä, kunnes tulee läpäistävään ruutuun.
        /// </summary>
        private static bool etsiSeinanReuna(Vector2 paikka, float rotation, out Vector2 piste, out int reuna)
        {
            // Looks back one tile length against the direction of travel.
            Vector2 taakse = -MathRoutines.getComponentsByRotation(rotation) * Runtime.tileSize;
            float t;
            // reuna >= 0 excludes the case where paikka is already in an open tile, found at t 0
            // without a crossing.
            if (etsiRuutu(paikka, paikka + taakse, true, out t, out reuna) && reuna >= 0)
            {
                piste = paikka + taakse * t;
                // E.g. a bullet moving right: the backward walk enters the open tile through its
                // right side (1), and (1+2)%4 = 3 is the wall tile's left side, the side a
                // rightward move crosses.
                reuna = (reuna + 2) % 4; // läpäistävän ruudun vastakkainen sivu
                return true;
            }
            // No open tile within one tile back, so the point stays where it is.
            piste = paikka;
            return false;
        }

        /// <summary>
        /// Kohta, jossa rotationin suuntaan liikkunut ammus tuli läpäisemättömään ruutuun.
        /// </summary>
        public static Vector2 getCollisionPointWithTile(Vector2 pos, float rotation)
        {
            Vector2 piste;
            int reuna;
            // When no edge is found, pos itself is returned.
            etsiSeinanReuna(pos, rotation, out piste, out reuna);
            return piste;
        }

        /// <summary>
        /// Ruudun sivu, jonka yli ammus tuli: 0 ylä, 1 oikea, 2 ala, 3 vasen.
        /// </summary>
        public static int getCollidingTileBorder(Vector2 pos, float rotation)
        {
            Vector2 piste;
            int reuna;
            if (etsiSeinanReuna(pos, rotation, out piste, out reuna))
                return reuna;

            // syvällä seinässä: suurimman liikesuunnan mukaan
            Vector2 suunta = MathRoutines.getComponentsByRotation(rotation);
            // E.g. moving mostly right gives 3, as if it crossed the wall tile's left side.
            if (Math.Abs(suunta.X) > Math.Abs(suunta.Y))
                return suunta.X > 0 ? 3 : 1;
            return suunta.Y > 0 ? 0 : 2;
        }

        /// <summary>
        /// Lukee tiedoston rivit; polussa saa olla \ tai /.
        /// </summary>
        public static List<string> readFile(string path)
        {
            // Backslashes become '/' so either form of path is read the same way.
            return new List<string>(File.ReadAllLines(path.Replace('\\', '/')));
        }

        public static float parseFloat(string s)
        {
            // Invariant culture, so "1.5" parses with a dot whatever the system locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static bool isDouble(string s)
        {
            double d;
            // Accepts float forms such as "-2.5" or "1e3" in the invariant culture.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// Tekee "tavara%määrä" -merkinnöistä painorajattoman kätkön.
        /// </summary>
        public static Inventory parseInventory(string[] merkinnat)
        {
            Inventory inventaario = new Inventory(0);
            foreach (string merkinta in merkinnat)
            {
                // Blank entries are skipped; every other entry becomes one ItemStack.
                if (merkinta.Trim().Length > 0)
                    inventaario.add(new ItemStack(merkinta));
            }
            return inventaario;
        }

        public static Texture2D loadTexture(string asset)
        {
            return Program.game.Content.Load<Texture2D>(asset);
        }

        /// <summary>
        /// Täysin läpinäkyvät pikselit läpinäkyvän mustiksi, ettei suodatus tuo ruutujen reunoille vierasta väriä.
        /// </summary>
        public static void fixTexture(Texture2D tex)
        {
            Color[] pikselit = new Color[tex.Width * tex.Height];
            tex.GetData<Color>(pikselit);
            for (int i = 0; i < pikselit.Length; i++)
            {
                if (pikselit[i].A == 0)
                    pikselit[i] = Color.TransparentBlack;
            }
            tex.SetData<Color>(pikselit);
        }

        /// <summary>
        /// Normaalikartta korkeuskartan kirkkauden kaltevuudesta, (n+1)/2*255 kanavaa kohti.
        /// </summary>
        public static Texture2D calculateNormalMap(Texture2D heightMap)
        {
            // Multiplies the slopes; a larger value gives steeper normals.
            const float jyrkkyys = 4f;
            int w = heightMap.Width;
            int h = heightMap.Height;
            Color[] pikselit = new Color[w * h];
            heightMap.GetData<Color>(pikselit);

            float[] korkeus = new float[w * h];
            for (int i = 0; i < pikselit.Length; i++)
                korkeus[i] = (pikselit[i].R + pikselit[i].G + pikselit[i].B) / (3 * 255f);

            Color[] normaalit = new Color[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    // tekstuurit toistuvat, joten reunoilla naapuri on toisella puolella
                    float dx = korkeus[y * w + (x + 1) % w] - korkeus[y * w + (x + w - 1) % w];
                    float dy = korkeus[((y + 1) % h) * w + x] - korkeus[((y + h - 1) % h) * w + x];
                    // A flat area gives (0,0,1), which the +0.5 rounding stores as (128,128,255).
                    Vector3 n = Vector3.Normalize(new Vector3(-dx * jyrkkyys, -dy * jyrkkyys, 1));
                    normaalit[y * w + x] = new Color(
                        (byte)((n.X + 1) / 2 * 255 + 0.5f),
                        (byte)((n.Y + 1) / 2 * 255 + 0.5f),
                        (byte)((n.Z + 1) / 2 * 255 + 0.5f));
                }
            }

            Texture2D normalMap = new Texture2D(Runtime.gDevice, w, h, 1, TextureUsage.None, SurfaceFormat.Color);
            normalMap.SetData<Color>(normaalit);
            return normalMap;
        }

        /// <summary>
        /// Tosi kerran n:stä.
        /// </summary>
        public static bool arvoBoolean(int n)
        {
            // E.g. n = 4 is true about a quarter of the time, and n = 1 always.
            return Runtime.noppa.Next(n) == 0;
        }

        public static Vector2 getRectangleCorner(Rectangle r)
        {
            return new Vector2(r.X, r.Y);
        }

        /// <summary>
        /// Piirtää latausruudun ja näyttää sen heti; kutsutaan kesken latauksen.
        /// </summary>
        public static void drawLoadScreen(int prosentti, string teksti, SpriteBatch sb)
        {
            // The loading image is fetched on the first call only.
            if (Runtime.loadscreen == null)
                Runtime.loadscreen = Loaded.loadScreens["loading"];

            int leveys = Runtime.gDevice.Viewport.Width;
            int korkeus = Runtime.gDevice.Viewport.Height;

            Runtime.gDevice.Clear(Color.Black);
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            sb.Draw(Runtime.loadscreen, new Rectangle(0, 0, leveys, korkeus), Color.White);
            if (teksti != null)
                sb.DrawString(Runtime.fontti, teksti, new Vector2(50, korkeus - 100), Color.White);
            sb.DrawString(Runtime.fontti, prosentti + "%", new Vector2(50, korkeus - 70), Color.White);
            sb.End();
            // Presents the frame immediately, since this runs in the middle of loading.
            Runtime.gDevice.Present();
        }

        public static void Warning(string viesti)
        {
            Console.Error.WriteLine("Warning: " + viesti);
        }

        public static void Error(string message, bool fatal)
        {
            // Hands the message to an Error instance through Runtime.runInstance, passing on
            // whether it is fatal.
            Runtime.runInstance(new Instances.Error(message, fatal));
        }

        /// <summary>
        /// Tallentaa pelin tiedostoon Content/saves/nimi.sav, rivi oliota kohti.
        /// </summary>
        public static void SaveGame(string name)
        {
            List<string> rivit = new List<string>();
            // LoadGame's handling of this line starts the map and destroys its stashes, so it must
            // come before the stash and enemy lines.
            rivit.Add("kampanja|" + Runtime.campaignFolder + "|" + Runtime.currentMapFile);
            // Only hours and minutes are kept.
            rivit.Add("kello|" + Runtime.clock.getAsTimeSpan().Hours + "|" + Runtime.clock.getAsTimeSpan().Minutes);
            // LoadGame recognises this line only if it starts with "player".
            rivit.Add(Runtime.player.toString());
            foreach (ItemStash stash in Runtime.stashit)
            {
                rivit.Add("kassi|" + stash.toString());
            }
            foreach (Enemy e in Runtime.zombies)
            {
                // Dead or removed enemies are not saved.
                if (e.exists && e.hp > 0)
                {
                    // Position is truncated to whole pixels.
                    rivit.Add("vihu|" + ItemFactory.EnemyToString(e) + "|" + (int)e.position.X + "|" + (int)e.position.Y + "|" + e.hp);
                }
            }
            foreach (ScriptReader skripti in Runtime.pendingScripts)
            {
                // LoadGame recognises these lines only if they start with "skripti".
                rivit.Add(skripti.toString());
            }
            foreach (KeyValuePair<string, double> muuttuja in Runtime.userVariables)
            {
                // Invariant culture so LoadGame's parse reads the same number.
                rivit.Add("muuttuja|" + muuttuja.Key + "|" + muuttuja.Value.ToString(CultureInfo.InvariantCulture));
            }
            // File.WriteAllLines overwrites an existing save of the same name.
            File.WriteAllLines(Path.Combine(StorageContainer.TitleLocation, "Content/saves/" + name + ".sav"), rivit.ToArray());
        }

        /// <summary>
        /// Lataa SaveGamen tallentaman pelin.
        /// </summary>
        public static void LoadGame(string name)
        {
            List<string> rivit = readFile(Path.Combine(StorageContainer.TitleLocation, "Content/saves/" + name + ".sav"));
            // Runtime is reset before any line is applied, and user variables are cleared so only
            // saved ones remain.
            Runtime.Initialize();
            Runtime.userVariables.Clear();
            foreach (string rivi in rivit)
            {
                // Fields are split on '|', so no saved field may contain it; nested parts use ';'
                // and '£'. Lines with an unknown keyword are ignored.
                string[] osat = rivi.Split('|');
                if (osat[0] == "kampanja")
                {
                    Runtime.campaignFolder = osat[1];
                    Runtime.StartMap(osat[2], null);
                    // The map's own stashes are removed, iterating over a copy of the list; the
                    // saved ones return through the kassi lines.
                    foreach (ItemStash stash in Runtime.stashit.ToArray())
                    {
                        stash.destroy();
                    }
                }
                else if (osat[0] == "kello")
                {
                    Runtime.clock = new Clock(int.Parse(osat[1]), int.Parse(osat[2]));
                }
                else if (osat[0] == "player")
                {
                    Runtime.player = new Player(rivi);
                    // The player is also registered under "hero".
                    Runtime.userObjects["hero"] = Runtime.player;
                }
                else if (osat[0] == "kassi")
                {
                    // The inventory string, X and Y are separated by '£'.
                    string[] kassi = osat[1].Split('£');
                    ItemStash stash = new ItemStash(new Inventory(kassi[0]), new Vector2(parseFloat(kassi[1]), parseFloat(kassi[2])));
                    if (stash.inventaario != null)
                        Runtime.stashit.Add(stash);
                }
                else if (osat[0] == "vihu")
                {
                    Runtime.addZombie(osat[1], new Vector2(int.Parse(osat[2]), int.Parse(osat[3])));
                    // addZombie appends, so the last enemy is the new one, and the saved hp
                    // replaces its starting hp.
                    Runtime.zombies[Runtime.zombies.Count - 1].hp = int.Parse(osat[4]);
                }
                else if (osat[0] == "skripti")
                {
                    Runtime.pendingScripts.Add(new ScriptReader(rivi, true));
                }
                else if (osat[0] == "muuttuja")
                {
                    // A later line for the same name overwrites the earlier value.
                    Runtime.userVariables[osat[1]] = double.Parse(osat[2], CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
