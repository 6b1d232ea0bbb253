/*
 * Shows a help screen in a centred panel until Escape is pressed, listing the game's goal and the
 * bound control keys. The constructor builds the text once, reading key names from
 * Runtime.controls, and sizes the panel from the measured text. Each Update redraws the panel, and
 * Escape ends the instance through Terminate.
 */
using System;using System.Linq;using System.Text;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework;
namespace Zombie.Instances {
    class HowtoPlay:Instance {
        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;
        private String msg;
        const int PADDING = 30;
        private Rectangle[] alue = new Rectangle[1];
        public HowtoPlay(){
            this.device = Runtime.gDevice;
            this.spriteBatch = Runtime.sBatchi;
            msg = "--- How to play ---\n";
            msg += "In survival mode, your mission is to stay alive as long as possible.\n";
            msg += "Item stashes appear around the map, as do the dead. You earn score by the\n";
            msg += "time you survive, and by the enemies you slay. Bigger the bastard, the better\n";
            msg += "score you'll be awarded. The gameplay should be very straightforward to\n";
            msg += "anyone who has any FPS experience.\n\n";
            msg += "The controls are these:\n";
            // Key names are read only here, so rebinding controls later does not change a screen
            // that is already built.
            this.msg = msg + Runtime.controls.forward + ","+
                Runtime.controls.strafeLeft + "," +
                Runtime.controls.backward + "," +
                Runtime.controls.strafeRight + " - Moving the character\n";
            msg += "Mouse - Turning the character\n";
            this.msg = msg + "First mouse button or "+Runtime.controls.fire+" - Fire the weapon\n";
            this.msg = msg + "Second mouse button or " + Runtime.controls.aim + " - Aim (with laser sight if installed)\n";
            this.msg = msg + "Mouse wheel or " + Runtime.controls.switchWeapon + " - Change weapons\n";
            this.msg += Runtime.controls.reload + " - Reload the weapon\n";
            this.msg += Runtime.controls.inventory + " - Bring up the inventory screen\n";
            this.msg += Runtime.controls.action + " - Activate. Instruction text appears on screen when this is applicable.\n";
            this.msg += Runtime.controls.flashlight +" - Flashlight ON/OFF. <- DONT MISS THIS ONE!\n";
            this.msg += "H - Show this helpscreen\n";
            this.msg += "Escape - Pause the game and go to in-game menu. From there you can choose to\n";
            this.msg += "continue, or to quit.\n";
            this.msg += "\nPress Escape to return to the game.";
            this.fontti = Program.game.Content.Load<SpriteFont>("Fontti");
            // The panel is the text size plus 30 padding on each side, with 100 more in height.
            // For example, text measuring 600x400 on a 1280x720 viewport gives a 660x560 panel at
            // (310,80).
            int width = PADDING * 2 + (int)Runtime.fontti.MeasureString(this.msg).X;
            int height = PADDING * 2 + 100 + (int)Runtime.fontti.MeasureString(this.msg).Y;
            this.alue[0] = new Rectangle(device.Viewport.Width / 2 - width / 2,
                                    device.Viewport.Height / 2 - height / 2, width, height);
        }
        public override void Update() {
            this.Draw();
        }
        private void Draw() {
            // Only the panel rectangle is cleared, so whatever was drawn outside it stays visible.
            // Clear takes an array of rectangles, which is why alue is an array.
            device.Clear(ClearOptions.Target, Color.LightBlue, 0, 0, alue);
            // SaveState restores the device state after End, so this overlay leaves no changed
            // render states behind.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            spriteBatch.DrawString(this.fontti, this.msg, new Vector2(alue[0].Left + PADDING, alue[0].Top + PADDING), Color.Black);
            spriteBatch.End();
        }
        public override void EscapePressed() {
            this.Terminate();
        }
        public override void APressed() {
        }
    }
}
