/*
 * Shows an error box centred on the screen and redraws it on every Update over whatever the frame
 * already holds. Escape always returns to the main menu, and a non-fatal error can be dismissed
 * through APressed, which ends this instance.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie.Instances
{
    class Error : Instance
    {
        private const int PADDING = 30;

        GraphicsDevice device;
        SpriteBatch spriteBatch;
        SpriteFont fontti;

        string msg;

        /// <summary>
        /// When true, APressed does nothing, so escape to the main menu is the only way out.
        /// </summary>
        bool tappava;

        /// <summary>
        /// Held in an array because GraphicsDevice.Clear takes rectangles as an array; only this
        /// area gets cleared.
        /// </summary>
        Rectangle[] alue = new Rectangle[1];

        public Error(string message, bool fatal)
        {
            device = Runtime.gDevice;
            spriteBatch = Runtime.sBatchi;

            msg = "ERROR: \n" + message;
            msg += "\n\nPress escape to return to main menu";
            if (!fatal)
            {
                msg += "\n...or SPACE to ignore";
            }

            
            // Example: text measuring 400 by 120 gives a 460 by 280 box, since the height also
            // adds 100, and the box is centred by subtracting half of each size.
            int width = PADDING * 2 + (int)Runtime.fontti.MeasureString(msg).X;
            int height = PADDING * 2 + 100 + (int)Runtime.fontti.MeasureString(msg).Y;

            alue[0] = new Rectangle(device.Viewport.Width / 2 - width / 2,
                device.Viewport.Height / 2 - height / 2,
                width,
                height);


            tappava = fatal;

            fontti = Program.game.Content.Load<SpriteFont>("Fontti");
        }

        public override void Update()
        {
            Draw();
        }

        void Draw()
        {
            device.Clear(ClearOptions.Target, Color.LightPink, 0, 0, alue);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            // The rotation of 0.05 radians tilts the text slightly.
            spriteBatch.DrawString(
                fontti,
                msg,
                new Vector2(alue[0].Left + PADDING, alue[0].Top + PADDING),
                Color.Black,
                0.05f,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                0);

            spriteBatch.End();
        }

        public override void EscapePressed()
        {
            Runtime.runInstance(new MainMenu());
        }

        public override void APressed()
        {
            if (this.tappava) return;

            this.Terminate();
        }

    }
}
