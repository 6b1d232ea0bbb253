/*
 * Contract for objects drawn with a shared effect, with a static-lights flag.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    public interface IDrawable
    {
        void draw(Effect fx, bool onlyStaticLights);
    }
}
