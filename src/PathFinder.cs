/*
 * A* search over the map's tile grid, using four-way moves and Manhattan distance, followed by a
 * pass that skips waypoints where a straight line is clear. GetPath converts pixel positions to
 * tiles, expands at most 1000 nodes, and returns a stack of pixel waypoints whose top lies nearest
 * the start. The start tile itself is never included. If the goal is not reached, it paths toward
 * the best open node; if no node is open, it returns just the goal.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Zombie.Instances;

namespace Zombie
{
    static class PathFinder
    {   
        static int depthLimit = 1000;
        public static Stack<Vector2> GetPath(Map kartta, Vector2 start, Vector2 goal)
        {
            int startX = Routines.pixelsToTiles(start.X);
            int startY = Routines.pixelsToTiles(start.Y);

            int goalX = Routines.pixelsToTiles(goal.X);
            int goalY = Routines.pixelsToTiles(goal.Y);

            // One node per visited tile, so each tile is created once and can later be
            // re-parented.
            PNode[,] nodemap = new PNode[(int)kartta.getDimensions().X, (int)kartta.getDimensions().Y];

            MinHeap heap = new MinHeap();
            PNode startNode = new PNode(startX, startY, Math.Abs(startX - goalX) + Math.Abs(startY - goalY), null);

            heap.Push(startNode);
            nodemap[startX, startY] = startNode;

            int depth;
            for (depth = 0; depth < depthLimit && !heap.isEmpty(); depth++)
            {
                
                PNode parent = heap.Pop();
                nodemap[parent.x, parent.y].closed = true;


                if (parent.x == goalX && parent.y == goalY)
                {

                    return postProcessPath(nodemap,parent,startNode);
                }
                // Neighbours are tried in the order -Y, +X, +Y, -X.
                for (int i = 0; i < 4; i++)
                {
                    int nextX = parent.x;
                    int nextY = parent.y;

                    if (i == 0)
                    {
                        nextY =  nextY - 1;
                    }

                    else if (i == 1)
                    {
                        nextX = nextX + 1;
                    }

                    else if (i == 2)
                    {
                        nextY = nextY + 1;
                    }
                    else
                    {
                        nextX = nextX - 1;
                    }
                    

                    // Only tiles the map reports as penetrable are opened.
                    if(kartta.getPenetrability(nextX, nextY) )
                    {
                        if (nodemap[nextX, nextY] == null)
                        {
                            PNode temp = new PNode(nextX, nextY, Math.Abs(nextX - goalX) + Math.Abs(nextY - goalY), parent);
                            nodemap[nextX, nextY] = temp;
                            heap.Push(temp);
                        }
                        else if (parent.g + 1 < nodemap[nextX, nextY].g)
                        {
                            // A shorter route to a known tile re-parents it and re-sifts it. If
                            // the node has already been popped, bubbleUp does not find it and does
                            // nothing.
                            nodemap[nextX,nextY].setParent(parent);
                            heap.bubbleUp(nodemap[nextX, nextY]);
                        }



                    }
                }
            }

            Stack<Vector2> funnelPath = new Stack<Vector2>();
            
            // Depth limit reached: the open node with the lowest f becomes the end, so the path
            // leads as far toward the goal as the search got.
            if(!heap.isEmpty())
                funnelPath = postProcessPath(nodemap, heap.Pop(), startNode);
            else
                funnelPath.Push(goal);
            
            return funnelPath;
        }

        /// <summary>
        /// Walks the parent chain from end back toward start, pushing end first and then only the
        /// nodes where line of sight breaks, so pops run from near the start to the end. From each
        /// kept point, it advances to the grandparent while four corner sight lines stay clear, so
        /// a body about 49 pixels wide fits the shortcut.
        /// </summary>
        private static Stack<Vector2> postProcessPath(PNode[,] taulukko, PNode end, PNode start)
        {
            Vector2 loppuvec;
            Stack<Vector2> funnelPath = new Stack<Vector2>();
            PNode testaaja = end;
            funnelPath.Push(testaaja.asVector());

            // Two corners of a square with half-width 24.5; adding and subtracting them tests all
            // four corners.
            Vector2 vBound1 = new Vector2(-25, -25)*0.98f;
            Vector2 vBound2 = new Vector2(25, -25)*0.98f;

            // Stops at the start or at its child; the child was already pushed, and the start
            // never is.
            while (testaaja != start && testaaja.getParent() != start)
            {
                loppuvec = testaaja.asVector();
                testaaja = testaaja.getParent();
                bool taaskin = true;
                while (taaskin)
                {
                    taaskin = false;
                    if (testaaja.getParent() != start)
                    {
                        if (Routines.clearSight(loppuvec + vBound1, testaaja.getParent().asVector() + vBound1) &&
                            Routines.clearSight(loppuvec + vBound2, testaaja.getParent().asVector() + vBound2) &&
                            Routines.clearSight(loppuvec - vBound1, testaaja.getParent().asVector() - vBound1) &&
                            Routines.clearSight(loppuvec - vBound2, testaaja.getParent().asVector() - vBound2))
                        {
                            testaaja = testaaja.getParent();
                            taaskin = true;
                        }
                    }
                }
                funnelPath.Push(testaaja.asVector());
            }

            return funnelPath;
        }
}

}
