/*
 * Positions a view camera on the player. targetPlayer copies the player's position and rotation,
 * aims a look-at point ahead of them and then calls Commit, so viewMatrix is fresh after each
 * call. Commit builds the matrix from the values held by Runtime.cam.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Zombie.map;

namespace Zombie
{
    public class Camera
    {

        public Vector2 waver = new Vector2(100f, 100f);

        public Vector2 position { get; set; }
        public Vector2 lookAt { get; set; }
        public Vector2 positionOnScreen { get; set; }
        public float rotation { get; set; }

        public float zoomLevel { get; set; }


        public Matrix viewMatrix { get; set; }

        public void targetPlayer()
        {
            position = Runtime.player.position;
            rotation = Runtime.player.rotation;


            // Scales the rotation components by 200/zoomLevel; at zoomLevel 2 that factor is 100,
            // so the look-ahead shrinks as zoom grows.
            Vector2 target = MathRoutines.getComponentsByRotation(rotation) *(200/zoomLevel);
            lookAt = Runtime.cam.position + target;

            Commit();
        }

        public void Commit()
        {
            Vector2 ylos = MathRoutines.getComponentsByRotation(Runtime.cam.rotation);
            // The eye is raised on Z by 1000 × zoomLevel (zoomLevel 0.5 gives 500), and the up
            // vector is the rotation components with X negated.
            viewMatrix = Matrix.CreateLookAt(Routines.toV3(Runtime.cam.position) + new Vector3(0f, 0f, 100f * Runtime.cam.zoomLevel * 10), Routines.toV3(lookAt), new Vector3(-ylos.X, ylos.Y, 0));
        }
    }
}
