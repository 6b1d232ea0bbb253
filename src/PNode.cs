/*
 * A grid cell in the A* search. g counts steps from the start along the parent chain, h is the
 * heuristic given at creation, and f = g + h orders the MinHeap. setParent keeps g and f current
 * whenever the parent changes.
 */
using Microsoft.Xna.Framework;

namespace Zombie
{
    class PNode
    {
        public int x { get; set; }
        public int y { get; set; }

        public int g { get; set; }
        public int h { get; set; }
        public int f { get; set; }

        public bool closed { get; set; }

        private PNode parent;

        public PNode(int px, int py, int ph, PNode pparent)
        {
            this.x = px;
            this.y = py;
            this.h = ph;

            if (pparent != null)
            {
                this.setParent(pparent);
            }
            else
            {
                this.g = 0;
                this.calculateF();
            }

        }

        private void calculateF()
        {
            this.f = this.g + this.h;
        }

        public void setParent(PNode newParent)
        {
            this.parent = newParent;
            this.g = parent.g + 1;
            this.calculateF();
        }

        public Vector2 asVector()
        {
            // Pixel point 25 past the tile's corner on each axis; with tileSize 50, tile (2,3)
            // gives (125, 175).
            return new Vector2(x * Runtime.tileSize + 25, y * Runtime.tileSize + 25);
        }

        public PNode getParent()
        {
            return this.parent;
        }
    }
}
