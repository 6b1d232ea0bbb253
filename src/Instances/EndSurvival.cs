/*
 * Shows the game-over screen for a finished survival run. The constructor does all the work once:
 * it builds the message with real and game survival time and the score. It also adds the score to
 * the high score table, saves the table and lists every entry, marking the new one. It then sizes
 * a centered box to fit the text. Each Update only redraws, and Escape replaces this instance with
 * the main menu.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Zombie.Instances;

namespace Zombie.Instances
{
    class EndSurvival : Instance
    {
        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;
        private string msg;    
        private Rectangle[] alue = new Rectangle[1];      
        private const int PADDING = 30;    

        public EndSurvival(int score)
        {
            device      = Runtime.gDevice;
            spriteBatch = Runtime.sBatchi;
            msg         = "You died! \n";
            msg += "You survived for " + ((int)Runtime.elapsedTotalTime * 2) + " microfortnights (" + (int)Runtime.clock.getPassedTime().TotalHours + ":" + Runtime.clock.getPassedTime().Minutes.ToString("00") + " game time), gaining " + score + " points!\n";
            // The index returned by add is compared with the loop counter below to mark the
            // player's row.
            int index = Runtime.tHighScore.add(new HighScore.ScorePosition(Runtime.playerName + " @ " + Runtime.kartta.name, score));
            Runtime.tHighScore.save();
            int i     = 0;
            foreach (HighScore.ScorePosition sP in Runtime.tHighScore.scoret)
            {
                msg += sP.name + " " + sP.score;
                if (i == index) { msg += " <- Your position"; }
                msg += "\n";
                i++;
            }
            msg += "\n\nPress escape to return to main menu";
            int sizeX = PADDING * 2 + (int)Runtime.fontti.MeasureString(msg).X;
            // Height gets 100 pixels beyond the text and padding.
            int sizeY = PADDING * 2 + 100 + (int)Runtime.fontti.MeasureString(msg).Y;
            alue[0]   = new Rectangle(device.Viewport.Width / 2 - sizeX / 2, device.Viewport.Height / 2 - sizeY / 2, sizeX, sizeY);
            this.fontti = Program.game.Content.Load<SpriteFont>("Fontti");
        }
        public override void Update()
        {
            this.Draw();
        }
        private void Draw()
        {
            // Passing alue clears only that centered rectangle, leaving the rest of the screen as
            // drawn before.
            device.Clear(ClearOptions.Target, Color.MediumSpringGreen, 0, 0, alue);
            // SaveState makes End restore the device state that Begin changed.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            spriteBatch.DrawString(fontti, msg, new Vector2(alue[0].Left + PADDING, alue[0].Top + PADDING), Color.Black);
            spriteBatch.End();
        }
        public override void EscapePressed()
        {
            Runtime.runInstance(new MainMenu());
        }
        public override void APressed()
        {
            
        }
    }
}
