/*
 * A placed decoration's position, rotation, texture and height. All four are set once in the
 * constructor, because their setters are private.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.map
{
    public class Trash
    {
        public float rotation { get; private set; }
        public Vector2 position { get; private set; }
        public float height { get; private set; }
        public Texture2D texture { get; private set; }
        public Trash(Vector2 iPosition, float iRotation, Texture2D iTexture, float iHeight)
        {
            position = iPosition;
            rotation = iRotation;
            texture = iTexture;
            height = iHeight;
        }

        
    }
}
