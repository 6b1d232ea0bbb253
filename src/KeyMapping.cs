/*
 * Holds the default key for each player action in public, writable fields: WASD to move and
 * strafe, arrows to turn, Space to fire, Left Shift to aim.
 */
using Microsoft.Xna.Framework.Input;

namespace Zombie
{
    public class KeyMapping
    {
        public Keys forward = Keys.W;
        public Keys backward = Keys.S;
        public Keys strafeLeft = Keys.A;
        public Keys strafeRight = Keys.D;
        public Keys turnLeft = Keys.Left;
        public Keys turnRight = Keys.Right;
        public Keys fire = Keys.Space;
        public Keys aim = Keys.LeftShift;
        public Keys reload = Keys.R;
        public Keys switchWeapon = Keys.Tab;
        public Keys flashlight = Keys.F;
        public Keys inventory = Keys.I;
        public Keys action = Keys.E;
    }
}
