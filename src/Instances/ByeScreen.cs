/*
 * Counts up elapsed time each Update and calls Program.game.Exit once the total passes two
 * seconds, or at once when any of the overridden input handlers fires. It draws the centred
 * message in the larger font on black every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.Instances
{
    /// <summary>
    /// The goodbye text, then the program ends after two seconds or a key.
    /// </summary>
    class ByeScreen : Instance
    {
        private const string teksti = "Thanks for playing Brainless!";
        /// <summary>
        /// Seconds shown so far, summed from Runtime.elapsedTime.
        /// </summary>
        private double aika;

        public override void Update()
        {
            aika += Runtime.elapsedTime;
            if (aika > 2)
                lopeta();

            Draw();
        }

        private void Draw()
        {
            Vector2 koko = Runtime.fonttiIsompi.MeasureString(teksti);

            Runtime.gDevice.Clear(Color.Black);
            Runtime.sBatchi.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            // Centred by subtracting half the measured size, e.g. 400x40 text around (640,360)
            // starts at (440,340).
            Runtime.sBatchi.DrawString(Runtime.fonttiIsompi, teksti, Runtime.screenCenter - koko / 2, Color.White);
            Runtime.sBatchi.End();
        }

        private void lopeta()
        {
            Program.game.Exit();
        }

        public override void UpPressed() { lopeta(); }
        public override void DownPressed() { lopeta(); }
        public override void LeftPressed() { lopeta(); }
        public override void RightPressed() { lopeta(); }
        public override void EscapePressed() { lopeta(); }
        public override void APressed() { lopeta(); }
        public override void BPressed() { lopeta(); }
    }
}
