using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombie.Instances {
    class Splash:Instance {
        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;
        private Texture2D logg;
        private Rectangle rect;
        private Color clr;
        private Color clr2;
        double cRate = 0.05;
        double since_c = 0;
        public Splash() {
            this.device = Runtime.gDevice;
            this.spriteBatch = Runtime.sBatchi;
            this.clr = new Color(255, 255, 255);
            this.clr2 = new Color(0, 0, 0);
            this.fontti = Program.game.Content.Load<SpriteFont>("Fontti");
            this.logg = Program.game.Content.Load<Texture2D>(@"sprites\logo_testi");
            this.rect = new Rectangle((int)(Runtime.screenCenter.X - this.logg.Width / 2), (int)(Runtime.screenCenter.Y - this.logg.Height / 2), logg.Width, logg.Height);
        }
        public override void Update() {
            since_c += Runtime.elapsedTime;
            if (this.since_c > this.cRate) {
                if (this.clr2.R < 250) {
                    this.clr2.R += 5;
                    this.clr2.G += 5;
                    this.clr2.B += 5;
                } else {
                    if (this.clr.R > 5) {
                        this.clr.R -= 2;
                        this.clr.G -= 2;
                        this.clr.B -= 2;
                    } else {
                        if (this.cRate == 5) {
                            this.Terminate();
                        }
                        this.cRate = 5;
                    }
                }
                since_c = 0;
            }
            this.Draw();
        }
        private void Draw() {
            this.device.Clear(clr2);
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            if (this.clr.R < 255)
                this.spriteBatch.Draw(this.logg, rect, clr);
            this.spriteBatch.End();
        }
    }
}
