/*
 * Shows a centered hall-of-fame panel. The constructor builds the whole text once from
 * Runtime.tHighScore.scoret and sizes a rectangle around it. Update then redraws that panel on
 * each call until Escape or A calls Terminate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie.Instances
{
    class Highscore : Instance
    {
        private const int PADDING = 30;

        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;

        private Rectangle[] alue = new Rectangle[1];
        private string msg;

        public Highscore()
        {
            device = Runtime.gDevice;
            spriteBatch = Runtime.sBatchi;

            msg = "*** Brainless Hall of Fame ***\n\n";

            foreach (HighScore.ScorePosition tmp in Runtime.tHighScore.scoret)
            {
                msg += tmp.name + " " + tmp.score + "\n";
            }
            msg += "\n\nPress Escape to return...";

            fontti = Program.game.Content.Load<SpriteFont>("Fontti");

            // The box is the measured text plus PADDING on both sides, and the height gets 100
            // extra pixels; text measuring 200 by 150 gives a 260 by 310 box.
            int width = (int)(PADDING * 2 + Runtime.fontti.MeasureString(msg).X);
            int height = (int)(PADDING * 2 + 100 + Runtime.fontti.MeasureString(msg).Y);
            // Centers the box using integer halves, so an 800-wide viewport and a 260-wide box
            // give a left edge of 400 - 130 = 270.
            alue[0] = new Rectangle(
                device.Viewport.Width / 2 - width / 2, 
                device.Viewport.Height / 2 - height / 2, 
                width, height);           
        }

        public override void Update()
        {
            
            Draw();
        }

        private void Draw()
        {
            // Clearing with the rectangle array fills only the panel area, not the whole back
            // buffer.
            device.Clear(ClearOptions.Target, Color.LightBlue, 0, 0, alue);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            // Text starts PADDING pixels in from the panel's top-left corner.
            spriteBatch.DrawString(fontti, msg, new Vector2(alue[0].Left + PADDING, alue[0].Top + PADDING), Color.Black);
            spriteBatch.End();
        }

        public override void EscapePressed()
        {
            Terminate();
        }

        public override void APressed()
        {
            Terminate();
        }

    }
}
