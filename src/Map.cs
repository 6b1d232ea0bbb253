/*
 * Builds a level from a text file of '|'-separated lines. A header gives width, height and
 * lighting, then lines of three or more fields place ground, blocks, walls, obstacles, trees,
 * start points, triggers, NPCs, lights, trash or item stashes. Drawable pieces are queued into the
 * shared Runtime TerrainRectIList layers and batched once parsing ends, while a bool grid records
 * which tiles can be walked on. Leaves and random trash are gathered in private lists, added to a
 * layer, then dropped. After loading, the grid and the named start points answer spawn and
 * waypoint queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Zombie.map;

namespace Zombie{
public class Map
{
    public string name { get; private set; }

    /// <summary>
    /// The leaf texture is an atlas of ncolLeafTexture by nrowLeafTexture cells; single leaves draw
    /// one random cell of it.
    /// </summary>
    private int nrowLeafTexture = 2;
    private int ncolLeafTexture = 2;
    /// <summary>
    /// These are defaults that "Leaves", "Leaves2" and "Trash" lines may replace: leaf amount per
    /// edge tile, the multiplier around trees, and the trash factor.
    /// </summary>
    private float lehtiaRuutuaKohti = 100;
    private float lehtiaPuunYmparilla = 9;
    private float roskia = 1;

    /// <summary>
    /// Kartalla olevat roskat.
    /// </summary>
    private List<Trash> trashes;
    /// <summary>
    /// Kartalla olevat lehdet.
    /// </summary>
    private List<Leaf> leaves;

    
    /// <summary>
    /// Named start points in pixels, filled by "a" lines; repeated names get numeric suffixes.
    /// </summary>
    Dictionary<string, Vector2> aloitusPaikka = new Dictionary<string, Vector2>();

    /// <summary>
    /// Kertoo onko kartan x/y kohta läpipääsemätön.
    /// </summary>
    bool[,] tblPeneTable;

    /// <summary>
    /// -1 means "not read yet"; the header loop keeps going until this value changes.
    /// </summary>
    private float lighting = -1;

    /// <summary>
    /// Mitat.
    /// </summary>
    private Vector2 dimensions;

    /// <summary>
    /// The file name is resolved under the title location, and all parsing and geometry building
    /// happens in this constructor.
    /// </summary>
    public Map(string filename)
    {
        trashes = new List<Trash>();
        leaves = new List<Leaf>();
        LoadTiles(Path.Combine(StorageContainer.TitleLocation, filename));
    }
    
    /// <summary>
    /// Kertoo onko kartan tietty kohta läpipenetroitava.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool getPenetrability(int x, int y)
    {
        // Anything outside the grid counts as blocked, so callers may probe past the edges.
        if (!(x > tblPeneTable.GetUpperBound(0) || x < 0 || y > tblPeneTable.GetUpperBound(1) || y < 0))
        {
            return tblPeneTable[x, y];
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for an unknown name.
    /// </summary>
    public Vector2 getInsertionPoint(string ap)
    {
        return aloitusPaikka[ap];
    }

    /// <summary>
    /// Kartan mitat.
    /// </summary>
    /// <returns></returns>
    public Vector2 getDimensions()
    {
        return dimensions;
    }

    /// <summary>
    /// Palauttaa kartan valoisuuden.
    /// </summary>
    /// <returns></returns>
    public float getLighting()
    {
        return lighting;
    }
    
    /// <summary>
    /// Puretaan kartta tiedostosta.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private void LoadTiles(string filename)
    {
        // The map name is the last backslash-separated part of the path.
        string[] polunOsat = filename.Split('\\');
        this.name = polunOsat[polunOsat.Length - 1];

        Routines.drawLoadScreen(10, "Loading map...", Runtime.sBatchi);
        List<string> rivit = Routines.readFile(filename);
        string[] palat = null;

        int i = 0;
        try
        {
            int lev = 0, kor = 0;

            bool mapLoaded = false;
            int riviNumero = 0;

            while (!mapLoaded)
            {
                // Header keys are lowercased, so "Width" and "width" both count.
                palat = rivit[riviNumero].ToLower().Split('|');

                if (palat[0] == "width") // leveys kertoina tileistä
                    lev = int.Parse(palat[1]);
                else if (palat[0] == "height") // ylhäältä alas
                    kor = int.Parse(palat[1]);
                else if (palat[0].Equals("lighting")) // ylhäältä alas
                    lighting = Routines.parseFloat(palat[1]);
               
                // Jos kaikki info lueettu, niin lopetetaan.
                if (kor != 0 && lev != 0 && lighting != -1)                    
                    mapLoaded = true;
                // Jos tiedosto luettu loppuun, mita vitun paskaa, v ihood.. Anteeksi...
                riviNumero++;
                // Running out of lines before all three values are found calls Routines.Error.
                if (riviNumero >= rivit.Count)
                    Routines.Error("Bad map file, very bad", true);                
            }

            // Muisto.
            dimensions = new Vector2(lev + 1, kor + 1);
            // The walk grid is lev by kor tiles and starts fully walkable; map lines then mark
            // blocked tiles.
            tblPeneTable = new bool[lev, kor];

            // Asetetaan oletusarvot.
            for (int x = 0; x < lev; x++)
            {
                for (int y = 0; y < kor; y++)
                {
                    tblPeneTable[x, y] = true;
                }
            }
            // Initialisoidaan TerrainRectit.
            Runtime.groundList = new TerrainRectIList(lev, kor, 10);
            Runtime.wallList = new TerrainRectIList(lev, kor, 10);
            Runtime.roofList = new TerrainRectIList(lev, kor, 10);

            Runtime.ihqList = new TerrainRectIList(lev, kor, 10);
            Runtime.esteList = new TerrainRectIList(lev, kor, 10);
            
            
            // zombit
            Runtime.zGrid = new enemyGrid(lev, kor, 1);

            Routines.drawLoadScreen(20, "Interpreting mapfile...", Runtime.sBatchi);

            i = 0;
            for ( ; i < rivit.Count; i++)
            {
                Routines.drawLoadScreen(20 + (int)(((double)i / rivit.Count) * 60), "Interpreting mapfile...", Runtime.sBatchi);
               
                // Unlike the header pass, these lines are not lowercased, so keys and type codes
                // here are case-sensitive.
                palat = rivit[i].Split('|');

                // vähemmän charia, liekö tämä järkevin tapa
                if (palat.Length == 2)
                {
                    // Leaves are generated while lines are parsed, so a density line affects only
                    // the lines after it.
                    if (palat[0] == "Leaves")
                        lehtiaRuutuaKohti = Routines.parseFloat(palat[1]);
                    else if (palat[0] == "Leaves2")
                        lehtiaPuunYmparilla = Routines.parseFloat(palat[1]);
                    else if (palat[0] == "Trash")
                        roskia = Routines.parseFloat(palat[1]);
                }

                // The header lines are scanned again here, but they have two fields and match none
                // of the density keys.
                if (palat.Length >= 3)
                {
                    tulkitseRivi(palat);
                }
            }

            Routines.drawLoadScreen(80, "Map loaded", Runtime.sBatchi);
        }
        catch (IndexOutOfRangeException)
        {
            // Only an index error is caught here, and it is reported with the line it happened on.
            Routines.Error("Somebody's written a malformed tile description (Index out of range)! Very naughty. Line" + rivit[i], true);
        }

        Routines.drawLoadScreen(90, "Generating trash... might take a while.", Runtime.sBatchi);

        // Trash count scales with map area: dimensions 10 by 10 with factor 1 give 100 * 1 * 0.1 =
        // 10 pieces.
        this.generateTrash((int)((getDimensions().X * getDimensions().Y) * roskia * 0.1));

        foreach (Trash tmp in this.trashes)
        {
            Runtime.ihqList.addToQueue(
                TerrainRect.Sala(tmp));
        }


        foreach (Leaf tmp in this.leaves)
        {
            // A single leaf picks one random atlas cell: texture coordinates are divided by the
            // cell count and shifted by the cell offset, so with 2 by 2 cells, u = 1 in column 1
            // becomes 1 / 2 + 0.5 = 1.
            if (tmp.count == 1)
            {
                var tmp2 = TerrainRect.Sala(tmp, ncolLeafTexture, nrowLeafTexture);
                float vx = ((float)Runtime.noppa.Next(ncolLeafTexture)) / ncolLeafTexture;
                float vy = ((float)Runtime.noppa.Next(nrowLeafTexture)) / nrowLeafTexture;
                for (int k = 0; k < 4; k++)
                {
                    tmp2.verteksit[k].TextureCoordinate.X = tmp2.verteksit[k].TextureCoordinate.X / ncolLeafTexture + vx;
                    tmp2.verteksit[k].TextureCoordinate.Y = tmp2.verteksit[k].TextureCoordinate.Y / nrowLeafTexture + vy;
                }
                Runtime.ihqList.addToQueue(tmp2);
            }
            else
            {
                Runtime.ihqList.addToQueue(TerrainRect.Sala(tmp));
            }
        }

        // Batching runs after every map line, tree, leaf and trash piece has been queued.
        Runtime.roofList.prepareBatches();
        Runtime.wallList.prepareBatches();
        Runtime.groundList.prepareBatches();
        Runtime.ihqList.prepareBatches();
        Runtime.esteList.prepareBatches();

        // no separate junk needed
        trashes = null;
        leaves = null;

        // Called after parsing, so every "l" light is already in Runtime.lights.
        Runtime.updateNearLights();

        Routines.drawLoadScreen(100, "Done.", Runtime.sBatchi);
    }

    /// <summary>
    /// Handles one line of at least three fields: fields 0 and 1 give a tile position, field 2
    /// picks the kind, and the meaning of the rest depends on that kind.
    /// </summary>
    private void tulkitseRivi(string[] line)
    {
        Vector2 ulkokulma = new Vector2();
        Texture2D sprite = null;
        try
        {
            // A position field that doesn't parse leaves that axis at 0.
            ulkokulma.X = float.Parse(line[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            ulkokulma.Y = float.Parse(line[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }catch {} // ei siis ole pakko olla :---)

        // Ground: field 3 names the sprite and field 4 the number of quarter turns; the quad is
        // rotated together with its corners.
        if (line[2].Equals("g"))
        {
            sprite = Loaded.groundSprites[line[3]];
            if (sprite != null)
            {
                Vector2[] corners = getCorners(
                    ulkokulma, new Vector2(sprite.Width, sprite.Height), true, int.Parse(line[4]));
                Runtime.groundList.addToQueue(
                    new TerrainRect(corners[0], corners[1], corners[2], corners[3], new Vector3(), sprite));
            }
        }
        else if (line[2].Equals("b") || line[2].Equals("c")
            || line[2].Equals("d"))
        {
            // Blocks, walls and obstacles: field 5 is the height and field 4 the number of quarter
            // turns.
            Vector3 korkeus = new Vector3(0, 0,
                float.Parse(line[5], System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            bool onko_seina = false;
            bool onko_este = false;
            Vector2 koko;

            // blokki | seinä
            if (line[2].Equals("b"))
            {
                // Blocks and obstacles take their footprint from the sprite's pixel size; walls
                // read field 3 as tiles such as "2x3", multiplied by Runtime.tileSize.
                sprite = Loaded.roofSprites[line[3]];
                koko = new Vector2(sprite.Width, sprite.Height);
            }
            else if (line[2].Equals("d"))
            {
                onko_este = true;
                sprite = Loaded.esteSprites[line[3]];
                koko = new Vector2(sprite.Width, sprite.Height);
            }
            else
            {
                onko_seina = true;
                string[] tmp = line[3].Split('x');
                koko = new Vector2(Routines.parseFloat(tmp[0]) * Runtime.tileSize, Routines.parseFloat(tmp[1]) * Runtime.tileSize); //vaihdettu ruudut
            }

            int kulma = int.Parse(line[4]);

            Vector2[] corners = getCorners(
                ulkokulma, koko, false, kulma);

            // Fields 6 to 9 name wall faces along edges c1→c0, c2→c1, c3→c2 and c0→c3; fields 10
            // to 13 name the same edges reversed with flipped normals, for the other side. An
            // empty field skips that face, and obstacles get no faces.
            if (!onko_este)
            {
                // Seinien sprite -setit.
                if (line[6].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[1], corners[0], new Vector3(0, -1, 0), korkeus, Loaded.wallSprites[line[6]]));
                if (line[7].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[2], corners[1], new Vector3(-1, 0, 0), korkeus, Loaded.wallSprites[line[7]]));
                if (line[8].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[3], corners[2], new Vector3(0, 1, 0), korkeus, Loaded.wallSprites[line[8]]));
                if (line[9].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[0], corners[3], new Vector3(1, 0, 0), korkeus, Loaded.wallSprites[line[9]]));
                if (line[10].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[0], corners[1], new Vector3(0, 1, 0), korkeus, Loaded.wallSprites[line[10]]));
                if (line[11].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[1], corners[2], new Vector3(1, 0, 0), korkeus, Loaded.wallSprites[line[11]]));
                if (line[12].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[2], corners[3], new Vector3(0, -1, 0), korkeus, Loaded.wallSprites[line[12]]));
                if (line[13].Length > 0)
                    Runtime.wallList.addToQueue(
                        new TerrainRect(corners[3], corners[0], new Vector3(-1, 0, 0), korkeus, Loaded.wallSprites[line[13]]));
            }


            // Ja katto (renderoidaan ainoastaan renderöinti renderpolulla)
            corners = rotateCorners(corners, kulma);

            // Roof corners are rotated only after the walls used the unrotated order. Blocks get a
            // roof quad, obstacles go to esteList at a fixed height of 1.6 through
            // TerrainRect.Sala, and walls get neither.
            if (!onko_seina)
            {
                if (!onko_este)
                {
                    Runtime.roofList.addToQueue(
                        new TerrainRect(corners[0], corners[1], corners[2], corners[3], korkeus, sprite));
                }
                else
                {
                    Runtime.esteList.addToQueue(TerrainRect.Sala(
                        corners[0], corners[1], corners[2], corners[3], new Vector3(0, 0, 1.6f), sprite));
                }
            }


            // Valkataan mihin ruutuihin voidaan mennä.
            if (kulma == 1 || kulma == 3)
            {
                // getCorners swapped only its own copy of koko, since Vector2 is a struct, so the
                // blocked area swaps here again; a "2x3" wall turned once covers 3 by 2 tiles.
                float tempf = koko.X;
                koko.X = koko.Y;
                koko.Y = tempf;
            }
            // Sizes are truncated to whole tiles, so a sprite narrower than a tile blocks no
            // column on that axis.
            int x_leveys = (int)(koko.X / Runtime.tileSize);
            int y_leveys = (int)(koko.Y / Runtime.tileSize);
            
            // Marks the footprint blocked: a 3 by 2 footprint at (4, 5) blocks x 4 to 6 and y 5 to
            // 6. Blocks and walls then get leaves around it, and for blocks, points inside the
            // footprint are skipped.
            for (int x = (int)ulkokulma.X; x < ulkokulma.X + x_leveys; x++)
            {
                for (int y = (int)ulkokulma.Y; y < ulkokulma.Y + y_leveys; y++)
                {
                    // läpipääsemätöntä
                    tblPeneTable[x, y] = false;
                }
            }

            // Jos ei ole este | seinä ilmeisesti...
            if (!onko_este)
                generateLeaves(1, ulkokulma, x_leveys, y_leveys, !onko_seina);
        }
        else if (line[2].Equals("p"))
        {
            // Tree: its tile is blocked, and every layer is centered on the tile position times
            // tileSize plus 25 on each axis.
            tblPeneTable[(int)ulkokulma.X, (int)ulkokulma.Y] = false;
            Vector2 position = ulkokulma * Runtime.tileSize;
            position.X += 25;
            position.Y += 25;
            Vector2 []tmpis;

            // Each layer gets its own random rotation; getCornerPoints receives half the sprite
            // size.
            tmpis = Routines.getCornerPoints((float)(Runtime.noppa.NextDouble() * 2 * Math.PI),
                position, new Vector2(Loaded.trashSprites["puu kanto"].Width / 2, Loaded.trashSprites["puu kanto"].Height / 2));

            Runtime.roofList.addToQueue(new TerrainRect(
                    tmpis[0],
                    tmpis[1],
                    tmpis[2],
                    tmpis[3],
                    Vector3.Zero,
                    Loaded.trashSprites["puu kanto"]
                ));
            // Two upright "runkovarjo" quads along the stump's two diagonals, from height 0 to 30,
            // go into esteList.
            Runtime.esteList.addToQueue(new TerrainRect(
                    tmpis[0],
                    tmpis[2],
                    new Vector3(0, 0, 0),
                    new Vector3(0,0,30),
                    Loaded.trashSprites["runkovarjo"]
                ));
            Runtime.esteList.addToQueue(new TerrainRect(
                    tmpis[1],
                    tmpis[3],
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 30),
                    Loaded.trashSprites["runkovarjo"]
                ));

            // Three branch layers are placed at heights 50, 100 and 150.
            for (int i = 0; i < 3; i++)
            {
                tmpis = Routines.getCornerPoints((float)(Runtime.noppa.NextDouble() * 2 * Math.PI),
                    position, new Vector2(Loaded.trashSprites["puu oksasto"].Width / 2, Loaded.trashSprites["puu oksasto"].Height / 2));
                Runtime.roofList.addToQueue(new TerrainRect(
                    tmpis[0],
                    tmpis[1],
                    tmpis[2],
                    tmpis[3],
                    new Vector3(0, 0, 50 + 50 * i),
                    Loaded.trashSprites["puu oksasto"]
                    ));
            }
                
            // The top layer goes last, at 190; leaves then surround the one tree tile using the
            // tree multiplier.
            tmpis = Routines.getCornerPoints((float)(Runtime.noppa.NextDouble() * 2 * Math.PI),
                position, new Vector2(Loaded.trashSprites["puu latva"].Width / 2, Loaded.trashSprites["puu latva"].Height / 2));
            Runtime.roofList.addToQueue(new TerrainRect(
                tmpis[0],
                tmpis[1],
                tmpis[2],
                tmpis[3],
                new Vector3(0, 0, 190),
                Loaded.trashSprites["puu latva"]
                ));

            // grässiä.
            generateLeaves(lehtiaPuunYmparilla, ulkokulma, 1, 1, true);
        }
        else if (line[2].Equals("a"))
        {
            
            // Start point: field 3 gives its name, and the stored position is the tile times
            // tileSize plus 25.
            Vector2 paikka = ulkokulma*Runtime.tileSize + new Vector2(25, 25);

            // aika pitkä muotoilua, koska defaultarvot
            string AP_name = line[3];

            int i = 0;
            // Name collisions get suffixes: three "gate" lines store "gate", "gate_0" and
            // "gate_1".
            while (aloitusPaikka.ContainsKey(AP_name))
            {
                AP_name = line[3] + "_" + i;
                i++;
            }
            aloitusPaikka.Add(AP_name, paikka);
        }
        else if (line[2].Equals("t"))
        {
            // Trigger: fields 3 and 4 are width and height in tiles and field 5 is passed on as
            // is. Field 6 sets the flag unless it starts with '0', and field 7 is optional text
            // that is empty when absent.
            bool kertakaikkiaan = false;
            string kehote = "";
            if ((line.Length > 6) && line[6][0] != '0')
                kertakaikkiaan = true;
            if (line.Length > 7)
                kehote = line[7];
            Runtime.trigut.Add(new Trigger((int)ulkokulma.X * Runtime.tileSize, (int)ulkokulma.Y * Runtime.tileSize,
                int.Parse(line[3]) * Runtime.tileSize, int.Parse(line[4]) * Runtime.tileSize, line[5], kertakaikkiaan, kehote));
        }
        else if (line[2].Equals("n"))
        {
            // NPC: its tile is blocked, it spawns at the tile's pixel position plus 25 with the
            // animation named in field 3, and fields 4 and 5 (as a float) are passed on.
            tblPeneTable[(int)ulkokulma.X, (int)ulkokulma.Y] = false;
            Runtime.addNPC((int)ulkokulma.X * Runtime.tileSize + 25, (int)ulkokulma.Y * Runtime.tileSize + 25, new Animation(line[3], true, 200), line[4], Routines.parseFloat(line[5]));
        }
        else if (line[2].Equals("l"))
        {
            // Light: field 3 is the height and fields 4 and 5 are passed on; X is negated and Y is
            // not.
            Runtime.lights.Add(new Light(new Vector3(-ulkokulma.X * Runtime.tileSize, ulkokulma.Y * Runtime.tileSize, Routines.parseFloat(line[3])), Routines.parseFloat(line[4]), int.Parse(line[5])));
        }
        else if (line[2].Equals("s"))
        {
            // Placed trash: field 4 is an angle in degrees, turned into radians; the last argument
            // is 0, while generated trash uses 1.
            sprite = Loaded.trashSprites[line[3]];
            trashes.Add(new Trash(
                    ulkokulma * Runtime.tileSize, MathHelper.ToRadians(Routines.parseFloat(line[4])), sprite, 0));
        }
        else if (line[2].Equals("i"))
        {
            // Stash: every field from 3 on goes to Routines.parseInventory; stashes on the same
            // pixel position merge inside ItemStash.
            string[] merkinnat = new string[line.Length - 3];
            Array.Copy(line, 3, merkinnat, 0, line.Length - 3);

            Runtime.stashit.Add(new ItemStash(Routines.parseInventory(merkinnat), ulkokulma * Runtime.tileSize));
        }
    }

    /// <summary>
    /// Palauttaa nelikulmion kulmat tietyn koon ja rotaation mukaan.
    /// </summary>
    /// <param name="topLeft">Vasemman yläkulman koordinaatit ruuduissa.</param>
    /// <param name="size"></param>
    /// <param name="rotateToo">Mikäli seinä on pystyssä, se pitäisi pyörittää samalla kertaa.</param>
    /// <param name="kulma"></param>
    /// <returns></returns>
    private Vector2[] getCorners(Vector2 topLeft, Vector2 size, bool rotateToo, int kulma)
    {
        // Quarter turns 1 and 3 swap width and height. Corners come out in pixels as top-left,
        // top-right, bottom-right, bottom-left: for topLeft (2, 1), size (40, 20) and T =
        // tileSize, they are (2T, T), (2T+40, T), (2T+40, T+20) and (2T, T+20).
        if (kulma == 1 || kulma == 3)
        {
            float temppi = size.X;
            size.X = size.Y;
            size.Y = temppi;
        }

        Vector2[] points = new Vector2[4];
        points[0] = topLeft * Runtime.tileSize;
        points[1] = new Vector2(points[0].X + size.X, points[0].Y);
        points[2] = points[0] + size;
        points[3] = new Vector2(points[0].X, points[0].Y + size.Y);

        // Only ground quads rotate here; blocks rotate later in tulkitseRivi.
        if (rotateToo)
            points = rotateCorners(points, kulma);
        return points;
    }

    /// <summary>
    /// Pyörittää annettua nelikulmiota haluttu määrä.
    /// </summary>
    /// <param name="corners"></param>
    /// <param name="kulma">rotR</param>
    /// <returns></returns>
    private Vector2[] rotateCorners(Vector2[] corners, int kulma)
    {
        // Shifts the corner order by kulma places, so kulma 1 gives c1, c2, c3, c0. kulma 0
        // returns the same array, and values outside 0 to 3 give four zero vectors.
        Vector2[] tmp = new Vector2[4];
        if (kulma == 0)
            tmp = corners;
        else if (kulma == 1)
        {
            tmp[0] = corners[1];
            tmp[1] = corners[2];
            tmp[2] = corners[3];
            tmp[3] = corners[0];
        }
        else if (kulma == 2)
        {
            tmp[0] = corners[2];
            tmp[1] = corners[3];
            tmp[2] = corners[0];
            tmp[3] = corners[1];
        }
        else if (kulma == 3)
        {
            tmp[0] = corners[3];
            tmp[1] = corners[0];
            tmp[2] = corners[1];
            tmp[3] = corners[2];
        }
        return tmp;
    }

    // ----------------- Helpers -------------------

    /// <summary>
    /// Palauttaa "hyväksi" nähdyn pisteen solun keskeltä.
    /// </summary>
    /// <returns></returns>
    public Vector2 findGoodWayPoint()
    {
        // Koordinaatti ruudukossa.
        Vector2 position = findGoodSpawnSpot() / Runtime.tileSize;
                
        // Converts a spawn spot to tiles, samples a walkable point within 3 tiles each way, and
        // scales it back to pixels.
        return (randomPosition(position.X - 3, position.Y - 3,
            position.X + 3, position.Y + 3, true) * Runtime.tileSize);
    }

    public Vector2 findGoodSpawnSpot()
    {
        Vector2 goodSpawnSpot = Vector2.Zero;
        double dist = double.MaxValue;

        List<Vector2> good_near_spawn = new List<Vector2>();

        // Start points strictly between 300 and 2000 units from the player are gathered and one is
        // picked at random; otherwise the nearest is returned, or Vector2.Zero when there are
        // none.
        foreach (var whole in aloitusPaikka)
        {
            double tmpd = MathRoutines.getDistance(Runtime.player.position, whole.Value);
            if (tmpd < 2000 && tmpd > 300)
                good_near_spawn.Add(whole.Value);

            if (tmpd < dist)
            {
                dist = tmpd;
                goodSpawnSpot = whole.Value;
            }
        }
        if (good_near_spawn.Count > 0)
            return good_near_spawn[Runtime.noppa.Next(good_near_spawn.Count)];
        

        return goodSpawnSpot;
    }

    /// <summary>
    /// A uniform point with x in [x1, x2) and y in [y1, y2).
    /// </summary>
    private Vector2 randomPosition(float x1, float y1, float x2, float y2)
    {
        float w = x2 - x1;
        float h = y2 - y1;
        float x = x1 + (float)Runtime.noppa.NextDouble() * w;
        float y = y1 + (float)Runtime.noppa.NextDouble() * h;
        return new Vector2(x,y);
    }
    // Roska
    private Vector2 randomPosition(float x1, float y1, float x2, float y2, bool checkPenetrability)
    {
        Vector2 position = new Vector2(0, 0);
        // With the check on, it redraws until getPenetrability reports the truncated tile as
        // walkable.
        do
        {
            position = randomPosition(x1, y1, x2, y2);
        }
        while (checkPenetrability &&
            !getPenetrability((int)position.X, (int)position.Y));
        return position;
    }

    /// <summary>
    /// Scatters leaves around a tile rectangle until tavoite leaf units are added: a 2 by 3
    /// footprint with multiplier 1 and density 100 aims for 1 * (2 + 3) * 100 = 500.
    /// </summary>
    private void generateLeaves(float multiplier, Vector2 pos, int width, int height, bool checkPenetrability)
    {
        int reunus = 3;

        int x1 = (int)pos.X;
        int x2 = (int)pos.X + width;
        int y1 = (int)pos.Y;
        int y2 = (int)pos.Y + height;
        int lisatty = 0;
        int tavoite = (int)(multiplier * (width + height) * lehtiaRuutuaKohti);
        int bailout = 0;
        while (lisatty < tavoite)
        {
            bailout++;
            // After tavoite draws with nothing accepted, the method gives up.
            if (bailout > tavoite && lisatty == 0)
                return;
                
            // Samples reach reunus tiles past each side of the rectangle.
            Vector2 paikka = randomPosition(x1 - reunus, y1 - reunus,
                x2 + reunus, y2 + reunus);
            // With the check on, points strictly inside the rectangle are dropped.
            if (checkPenetrability &&
                x1 < paikka.X && paikka.X < x2 &&
                y1 < paikka.Y && paikka.Y < y2)
            {
                continue;
            }
            // Chance falls off with squared distance: 1.5 tiles out gives exp(-2.25 / 3) ≈ 0.47,
            // and inside gives 1.
            double prob = Math.Exp(-(distToRectangle(paikka, x1, x2, y1, y2) / 3.0f));
            double kynnys = prob;
            int lisa = 1;
            // Where density is high, one leaf stands for every atlas cell (4) at a quarter of the
            // chance, so the expected total stays the same; with multiplier 9 and density 100 this
            // holds once prob > 0.11.
            if (prob *  multiplier * lehtiaRuutuaKohti > 100)
            {
                lisa = ncolLeafTexture * nrowLeafTexture;
                kynnys = prob / lisa;
            }
            // A draw is accepted when the random number is at most kynnys.
            if (!(Runtime.noppa.NextDouble() > kynnys))
            {
                this.leaves.Add(new Leaf(
                    paikka * Runtime.tileSize, (float)(Runtime.noppa.NextDouble() * 2 * Math.PI), Loaded.trashSprites["lehtia"], 1, lisa));
                lisatty += lisa;
            }
        }
    }

    /// <summary>
    /// Generoi kartalle n roskaa.
    /// </summary>
    /// <param name="n"></param>
    private void generateTrash(int n)
    {
        // Puts n pieces at random walkable points across the whole map, each with a random
        // rotation and one of five sprites chosen at random.
        int i = 0;
        Texture2D[] tmp = new Texture2D[5];
        tmp[0] = Loaded.trashSprites["roska1"];
        tmp[1] = Loaded.trashSprites["roska2"];
        tmp[2] = Loaded.trashSprites["roska3"];
        tmp[3] = Loaded.trashSprites["roska2p"];
        tmp[4] = Loaded.trashSprites["roskap"];
        int w = (int)getDimensions().X;
        int h = (int)getDimensions().Y;
        for ( ; i < n; i++)
        {
            Vector2 pos = randomPosition(0, 0, w, h, true);
            trashes.Add(new Trash(
                    pos * Runtime.tileSize, (float)(Runtime.noppa.NextDouble() * 2 * Math.PI), tmp[Runtime.noppa.Next(tmp.Length)], 1)
                 );
        }
    }

    /// <summary>
    /// Radalla 5
    /// </summary>
    /// <param name="paikka"></param>
    /// <returns></returns>
    private float distToNearestNonPenetrable(Vector2 paikka)
    {
        // Returns the squared distance from the point to the nearest blocked tile within 5 tiles
        // each way, or float.MaxValue if there is none; tiles off the map count as blocked. From
        // (3.25, 7.5), a tile two to the right gives (2 - 0.25)² = 3.0625, and one to the left
        // gives (-1 - 0.25 + 1)² = 0.0625, the gap to its right edge.
        int x = (int)paikka.X;
        int y = (int)(paikka.Y);
        float tulos = float.MaxValue;
        float temp_x = paikka.X - x;
        float temp_y = paikka.Y - y;

        for (int dx = -5; dx < 5 + 1; dx++)
        {
            for (int dy = -5; dy < 5 + 1; dy++)
            {
                if (!getPenetrability(x + dx, y + dy))
                {
                    float etaisyysNelio = 0;
                    // tallennetaan lähin
                    if (dx < 0)
                    {
                        // yksi "korjausta", jotta se olisi täsmällisempi
                        etaisyysNelio += (dx - temp_x + 1) * (dx - temp_x + 1);
                    }
                    else if (dx > 0)
                    {
                        etaisyysNelio += (dx - temp_x) * (dx - temp_x);
                    }
                    if (dy < 0)
                    {
                        etaisyysNelio += (dy - temp_y + 1) * (dy - temp_y + 1);
                    }
                    else if (dy > 0)
                    {
                        etaisyysNelio += (dy - temp_y) * (dy - temp_y);
                    }
                    if (etaisyysNelio < tulos)
                    {
                        tulos = etaisyysNelio;
                    }
                }
            }
        }
        return tulos;
    }

    private float distToRectangle(Vector2 paikka, int x1, int x2, int y1, int y2)
    {
        // Squared distance to the rectangle, zero inside or on its edge; a point 2 left and 1
        // above gives 5.
        float x = paikka.X;
        float y = paikka.Y;
        float tmp_x = 0;
        float tmp_y = 0;
        if (x < x1)
        {
            tmp_x = x1 - x;
        }
        else if (x2 < x)
        {
            tmp_x = x - x2;
        }

        if (y < y1)
        {
            tmp_y = y1 - y;
        }
        else if (y2 < y)
        {
            tmp_y = y - y2;
        }

        return tmp_x * tmp_x + tmp_y * tmp_y;
    }

}}
