/*
 * Array-backed priority queue of path nodes, ordered by smallest f; PathFinder uses it as its open
 * list. last is the index of the last filled slot (-1 when empty), and the array starts at 100
 * slots and doubles when full. Push sifts a node up, and Pop moves the last node to the root and
 * sifts it down. The public bubbleUp(node) re-sifts a node whose f has dropped.
 */
using System;
using Microsoft.Xna.Framework;

namespace Zombie
{
    class MinHeap
    {
        private PNode[] heap;
        private int last;

        public MinHeap()
        {
            heap = new PNode[100];
            last = -1;
        }

        public void Push(PNode node)
        {
            this.last = this.last + 1;

            // On the 101st push, last becomes 100, past the upper bound 99, so a 200-slot array
            // receives the first 100 nodes.
            if (last > heap.GetUpperBound(0))
            {
                PNode[] holder = new PNode[last * 2];
                System.Array.Copy(heap, holder, last);
                heap = holder;
            }

            heap[this.last] = node;
            this.bubbleUp(this.last);
        }

        public PNode Pop()
        {
            PNode root = heap[0];
            heap[0] = heap[last];
            last--;
            // The sift-down is skipped when at most one node remains.
            if (last > 0) { this.bubbleDown(0); }
            return root;
        }

        private void bubbleUp(int index)
        {
            // The parent of slot i is i/2, and its children are 2i and 2i+1, as hasLeftChild and
            // getLowerChild use them.
            while (heap[index / 2].f > heap[index].f)
            {
                this.swap(index, index / 2);
                index = index / 2;
            }
        }

        public void bubbleUp(PNode node)
        {
            // Linear search limited to the filled slots; a node that is not found is ignored.
            int index = System.Array.IndexOf(heap, node, 0, last + 1);
            if (index >= 0) { this.bubbleUp(index); }
        }

        private void bubbleDown(int index)
        {
            if (!this.hasLeftChild(index))
                return;
            int lower = this.getLowerChild(index);

            while (this.hasLeftChild(index) && heap[index].f > heap[lower].f)
            {

                this.swap(index, lower);

                index = lower;
                lower = this.getLowerChild(index);
            }
        }

        private Boolean hasLeftChild(int index)
        {
            return this.last >= (index * 2);
        }

        private Boolean hasRightChild(int index)
        {
            return this.last >= (index * 2 + 1);
        }

        private int getLowerChild(int index)
        {
            // Picks the child with the smaller f; on a tie, or when there is no right child, it
            // picks the left one.
            if (!this.hasRightChild(index) || heap[index*2].f < heap[index*2 + 1].f)
            {
                return index * 2;
            }
            else
            {
                return index * 2+1;
            }

        }

        private void swap(int a, int b)
        {
            PNode temp = heap[a];
            heap[a] = heap[b];
            heap[b] = temp;
        }

        public Boolean isEmpty()
        {
            return this.last < 0;
        }

        /// <summary>
        /// Lists f for every non-null slot, including slots past last that Pop has not cleared.
        /// </summary>
        public string toString()
        {
            string stringi = "HEAP[";
            foreach (PNode node in heap)
            {
                if (node != null)
                {
                    stringi = stringi + node.f + ",";
                }
            }
            stringi = stringi + "]";
            return stringi;
        }
        
    }
}
