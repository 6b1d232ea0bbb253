/*
 * Pause menu drawn over Runtime.sceneNow, tinted dark red. It lists Back, Load and Exit, but Load
 * only outside survival mode. Up and Down move a selection index, Update clamps that index into
 * range before drawing, and APressed acts on the selected item's label. Back and escape end the
 * menu, while Exit and Load start another instance through Runtime.runInstance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Zombie.Instances
{
    class InGameMenu : Instance
    {
        private Rectangle screenArea;

        const string exitText = "Exit";
        const string backText = "Back";
        const string loadText = "Load";

        List<MenuItem> valikko;
        private int valittu;

        public InGameMenu()
        {
            // Full-screen rectangle used both as the background destination and to find the centre
            // for the items.
            screenArea = new Rectangle(0, 0, Runtime.gDevice.Viewport.Width, Runtime.gDevice.Viewport.Height);

            Vector2 keski = new Vector2(screenArea.Center.X, screenArea.Center.Y);

            valikko = new List<MenuItem>();

            // Items sit at -60, 0 and +30 pixels from the centre vertically, so the list holds two
            // or three items.
            valikko.Add(new MenuItem(backText, (int)keski.X, (int)keski.Y - 60));
            if (!Runtime.survival)
            {
                valikko.Add(new MenuItem(loadText, (int)keski.X, (int)keski.Y));
            }
            valikko.Add(new MenuItem(exitText, (int)keski.X, (int)keski.Y + 30));

            ItemFactory.dumpItemStrings();
        }

        public override void Update()
        {
            // Up and Down change the index without bounds, so it is pulled back here. Example:
            // Down on the last of three items gives 3, which is clamped to 2.
            if (valittu >= valikko.Count)
            {
                valittu = valikko.Count - 1;
            }
            if (valittu < 0)
            {
                valittu = 0;
            }

            Draw();
        }

        public override void EscapePressed()
        {
            this.Terminate();
        }

        public override void APressed()
        {
            // Actions are chosen by comparing the label with the same constants used to build the
            // list.
            string valinta = valikko[valittu].text;

            if (valinta.Equals(backText))
            {
                Terminate();
            }
            else if (valinta.Equals(exitText))
            {
                Runtime.runInstance(new MainMenu());
            }
            else if (valinta.Equals(loadText))
            {
                Runtime.runInstance(new SavesDialog());
            }
        }

        public override void DownPressed()
        {
            valittu++;
        }
        public override void UpPressed()
        {
            valittu--;
        }

        public void Draw()
        {
            Runtime.sBatchi.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            Runtime.sBatchi.Draw(Runtime.sceneNow, screenArea, Color.DarkRed);

            foreach (var x in valikko)
            {
                // The highlighted item is matched by label; the labels differ, so exactly one is
                // highlighted.
                x.draw(Runtime.sBatchi, valikko[valittu].text.Equals(x.text));
            }

            Runtime.sBatchi.End();
        }

        private struct MenuItem
        {
            internal Vector2 piste;
            internal string text;

            public MenuItem(string teksti, int x, int y)
            {
                piste = new Vector2(x, y);
                text = teksti;
            }

            public void draw(SpriteBatch bazi, bool valittuna)
            {
                if (valittuna)
                {
                    // The selected label is drawn twice inside braces: a sienna copy shifted up
                    // and left by (2,1) as a shadow, then white on top.
                    bazi.DrawString(Runtime.fonttiIsompi, "{ " + text + " }", piste - new Vector2(2, 1), Color.Sienna);
                    bazi.DrawString(Runtime.fonttiIsompi, "{ " + text + " }", piste, Color.White);
                }
                else
                {
                    // Two spaces take the place of the "{ " prefix used for the selected item.
                    bazi.DrawString(Runtime.fonttiIsompi, "  " + text, piste, Color.White);
                }
            }
        }

    }

}
