/*
 * A Trash decoration with a count, plus a static total summing the counts of every Leaf
 * constructed; nothing here lowers that total.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.map
{
    public class Leaf: Trash
    {
        public static int gCount { get; private set; }
        public int count { get; private set; }

        public Leaf(Vector2 iPosition, float iRotation, Texture2D iTexture, float iHeight, int iCount)
            : base(iPosition, iRotation, iTexture, iHeight)
        {
            count = iCount;
            gCount += count;
        }


    }
}
