/*
 * Plays the start-up splash: the background brightens from black to near white, then the logo tint
 * darkens, and after a pause the instance terminates itself. Update advances one step whenever
 * more than stepInterval seconds have gathered, and it redraws on every call.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie.Instances {
    class Splash:Instance {
        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;
        private Texture2D logo;
        private Rectangle rect;
        private Color logoColor;
        private Color backgroundColor;
        double stepInterval = 0.05;
        double sinceStep = 0;
        public Splash() {
            this.device = Runtime.gDevice;
            this.spriteBatch = Runtime.sBatchi;
            this.logoColor = new Color(255, 255, 255);
            this.backgroundColor = new Color(0, 0, 0);
            this.fontti = Program.game.Content.Load<SpriteFont>("Fontti");
            this.logo = Program.game.Content.Load<Texture2D>(@"sprites\logo_testi");
            this.rect = new Rectangle((int)(Runtime.screenCenter.X - this.logo.Width / 2), (int)(Runtime.screenCenter.Y - this.logo.Height / 2), logo.Width, logo.Height);
        }
        public override void Update() {
            sinceStep += Runtime.elapsedTime;
            // Each step adds 5 to the background channels until red reaches 250, which takes 50
            // steps from 0. After that, each step takes 2 from the logo tint until red is 5, which
            // takes 125 steps from 255.
            if (this.sinceStep > this.stepInterval) {
                if (this.backgroundColor.R < 250) {
                    this.backgroundColor.R += 5;
                    this.backgroundColor.G += 5;
                    this.backgroundColor.B += 5;
                } else {
                    if (this.logoColor.R > 5) {
                        this.logoColor.R -= 2;
                        this.logoColor.G -= 2;
                        this.logoColor.B -= 2;
                    } else {
                        // The first arrival here switches the interval to 5 seconds, and the next
                        // step after that pause terminates.
                        if (this.stepInterval == 5) {
                            this.Terminate();
                        }
                        this.stepInterval = 5;
                    }
                }
                sinceStep = 0;
            }
            this.Draw();
        }
        private void Draw() {
            this.device.Clear(backgroundColor);
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            // The logo is hidden while its tint is still full white, that is, during the whole
            // background fade.
            if (this.logoColor.R < 255)
                this.spriteBatch.Draw(this.logo, rect, logoColor);
            this.spriteBatch.End();
        }
    }
}
