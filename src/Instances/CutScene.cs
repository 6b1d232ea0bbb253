/*
 * Runs a ScriptReader and shows its current scene. Update first advances the reader, stops drawing
 * once done is set, and then draws the optional image, the text near the bottom and the options
 * with the selected one marked. Up and Down move the selection, which Update clamps into range. A
 * stores the choice as the 1-based user variable "valinta" and skips the script forward. Escape
 * skips only when no options are shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Zombie.Instances
{
    /// <summary>
    /// Shows a CUTSCENE script: an image, a text and the options, while the script runs.
    /// </summary>
    class CutScene : Instance
    {
        private const int PADDING = 50;

        public Texture2D kuva;
        public Rectangle kuvaNelio;
        public string teksti;
        public List<string> options;

        private ScriptReader reader;
        /// <summary>
        /// Index of the highlighted option; key presses may push it out of range until Update
        /// clamps it.
        /// </summary>
        private int valittu;

        public CutScene(ScriptReader lukija)
        {
            reader = lukija;
            teksti = "";
            options = new List<string>();
        }

        public override void Update()
        {
            reader.update();
            if (done)
                return;

            // E.g. pressing Up on the first option gives -1, which is clamped back to 0 before
            // drawing.
            valittu = (int)MathHelper.Clamp(valittu, 0, options.Count - 1);
            Draw();
        }

        private void Draw()
        {
            Runtime.gDevice.Clear(Color.Black);
            Runtime.sBatchi.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            if (kuva != null)
                Runtime.sBatchi.Draw(kuva, kuvaNelio, Color.White);

            // The text starts 250 px above the bottom, and the options follow 20 px below its
            // measured height.
            Vector2 piste = new Vector2(PADDING, Runtime.screenHeight - 250);
            Runtime.sBatchi.DrawString(Runtime.fontti, teksti, piste, Color.White);
            piste.Y += Runtime.fontti.MeasureString(teksti).Y + 20;

            for (int i = 0; i < options.Count; i++)
            {
                if (i == valittu)
                    Runtime.sBatchi.DrawString(Runtime.fontti, "> " + options[i], piste, Color.Yellow);
                else
                    Runtime.sBatchi.DrawString(Runtime.fontti, "  " + options[i], piste, Color.White);
                piste.Y += Runtime.fontti.MeasureString(options[i]).Y;
            }

            Runtime.sBatchi.End();
        }

        public override void UpPressed()
        {
            valittu--;
        }

        public override void DownPressed()
        {
            valittu++;
        }

        public override void APressed()
        {
            if (options.Count > 0)
            {
                // Stored 1-based, so the first option gives valinta = 1.
                reader.setUserVariable("valinta", valittu + 1);
                options.Clear();
                valittu = 0;
            }
            reader.skip();
        }

        public override void EscapePressed()
        {
            // While options are shown, Escape does nothing and a choice has to be made with A.
            if (options.Count == 0)
                reader.skip();
        }
    }
}
