/*
 * Puts enemies into square cells of cellTiles tiles, so that queries scan only nearby cells. Each
 * enemy sits in at most one cell list, and missaSolussa maps the enemy to that list, so update and
 * remove need no search. An enemy stays in the cell of its last update until update or remove is
 * called again. Every query clamps to the grid edges.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Zombie
{
    /// <summary>
    /// Keeps the enemies in cells by their position, so that only the nearby ones need to be looked at.
    /// </summary>
    public class enemyGrid
    {
        List<Enemy>[,] solut;
        Dictionary<Enemy, List<Enemy>> missaSolussa = new Dictionary<Enemy, List<Enemy>>();
        int solunKoko; // in pixels
        int leveys;
        int korkeus;

        public enemyGrid(int widthTiles, int heightTiles, int cellTiles)
        {
            solunKoko = cellTiles * Runtime.tileSize;
            // This is a rounded-up division: 100 tiles in cells of 8 give 13 cells, the last one
            // partial.
            leveys = (widthTiles + cellTiles - 1) / cellTiles;
            korkeus = (heightTiles + cellTiles - 1) / cellTiles;
            solut = new List<Enemy>[leveys, korkeus];
            for (int x = 0; x < leveys; x++)
            {
                for (int y = 0; y < korkeus; y++)
                {
                    solut[x, y] = new List<Enemy>();
                }
            }
        }

        private int soluX(float px)
        {
            // The index is clamped, so points off the map fall into the edge cells: with 256 px
            // cells, px 700 gives 2 and px -10 gives 0.
            return Math.Min(Math.Max((int)Math.Floor(px / solunKoko), 0), leveys - 1);
        }

        private int soluY(float px)
        {
            return Math.Min(Math.Max((int)Math.Floor(px / solunKoko), 0), korkeus - 1);
        }

        /// <summary>
        /// Files the enemy in the cell of its position.
        /// </summary>
        public void update(Enemy e)
        {
            List<Enemy> uusi = solut[soluX(e.position.X), soluY(e.position.Y)];
            List<Enemy> vanha;
            if (missaSolussa.TryGetValue(e, out vanha))
            {
                // In the same cell there is nothing to move, and the enemy is not added twice.
                if (vanha == uusi)
                    return;
                vanha.Remove(e);
            }
            uusi.Add(e);
            missaSolussa[e] = uusi;
        }

        public void remove(Enemy e)
        {
            List<Enemy> vanha;
            // An enemy that was never filed is ignored.
            if (missaSolussa.TryGetValue(e, out vanha))
            {
                vanha.Remove(e);
                missaSolussa.Remove(e);
            }
        }

        /// <summary>
        /// The enemies in a w x h tile area around the centre.
        /// </summary>
        public DrawableList<Enemy> GetZombiesByArea(Vector2 centre, int w, int h)
        {
            DrawableList<Enemy> tulos = new DrawableList<Enemy>();
            float puoliW = w * Runtime.tileSize / 2f;
            float puoliH = h * Runtime.tileSize / 2f;
            // w and h are in tiles. Whole overlapping cells are returned without filtering, so
            // enemies just outside the area can be included.
            for (int x = soluX(centre.X - puoliW); x <= soluX(centre.X + puoliW); x++)
            {
                for (int y = soluY(centre.Y - puoliH); y <= soluY(centre.Y + puoliH); y++)
                {
                    tulos.AddRange(solut[x, y]);
                }
            }
            return tulos;
        }

        /// <summary>
        /// The enemies whose position is within the radius.
        /// </summary>
        public List<Enemy> GetZombiesByCircle(Vector2 centre, double radius)
        {
            List<Enemy> tulos = new List<Enemy>();
            float r = (float)radius;
            // Scans the cells under the circle's bounding square, then keeps only the positions
            // inside the radius.
            for (int x = soluX(centre.X - r); x <= soluX(centre.X + r); x++)
            {
                for (int y = soluY(centre.Y - r); y <= soluY(centre.Y + r); y++)
                {
                    foreach (Enemy e in solut[x, y])
                    {
                        if (MathRoutines.circleContainsPoint(centre, radius, e.position))
                            tulos.Add(e);
                    }
                }
            }
            return tulos;
        }

        /// <summary>
        /// The cell of the point and the cells around it.
        /// </summary>
        public List<List<Enemy>> GetZombies(Vector2 p)
        {
            List<List<Enemy>> tulos = new List<List<Enemy>>();
            int cx = soluX(p.X);
            int cy = soluY(p.Y);
            // Returns up to 3 x 3 cells, fewer at the grid edge. These are the grid's own lists,
            // so an update or remove while enumerating one of them can throw.
            for (int x = Math.Max(0, cx - 1); x <= Math.Min(leveys - 1, cx + 1); x++)
            {
                for (int y = Math.Max(0, cy - 1); y <= Math.Min(korkeus - 1, cy + 1); y++)
                {
                    tulos.Add(solut[x, y]);
                }
            }
            return tulos;
        }
    }
}
