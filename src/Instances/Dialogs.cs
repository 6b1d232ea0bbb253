/*
 * Full-height list dialogs drawn every Update. SavesDialog lists savegame names and loads the
 * highlighted one. CampaignSelector reuses the same drawing and navigation but lists campaign
 * folders and starts one instead. The subclass changes only the item source, the title and help
 * text, and the action on SPACE.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
namespace Zombie.Instances
{
    class SavesDialog : Instance
    {
        Rectangle[] alue = new Rectangle[] {new Rectangle(10,10, 350, Runtime.screenHeight-20) };
        Rectangle[] tekstiAlue = new Rectangle[] { new Rectangle(12, 40, 346, Runtime.screenHeight - 80) };

        protected int selIndex = 0;
        protected String[] saves;
        protected String title = "Existing savegames:";
        protected String help = "Press SPACE to load, ESC to exit.";

        public SavesDialog()
        {
            // getSaves is virtual and runs here, in the base constructor, before a subclass
            // constructor body. An override must therefore not depend on fields that the subclass
            // sets.
            saves = getSaves();
        }

        public override void Update()
        {
            Draw();
        }

        private void Draw()
        {
            // The black rectangle clears the whole panel first. The light rectangle is then
            // cleared over it, inset by 2 pixels at the sides and by 30 and 40 at the top and
            // bottom, leaving room for the title and help lines.
            Runtime.gDevice.Clear(ClearOptions.Target, Color.Black, 0, 0, alue);
            Runtime.gDevice.Clear(ClearOptions.Target, new Color(251, 245, 230), 0, 0, tekstiAlue);

            // SaveStateMode.SaveState restores the device state after End, so this overlay does
            // not change state for later drawing.
            Runtime.sBatchi.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            Runtime.sBatchi.DrawString(Runtime.fonttiIsompi, title, new Vector2(alue[0].Left, alue[0].Top), Color.White);
            Runtime.sBatchi.DrawString(Runtime.fonttiIsompi, help, new Vector2(alue[0].Left, alue[0].Bottom - Runtime.fonttiIsompi.MeasureString(help).Y), Color.White);

            Vector2 textPos = new Vector2(tekstiAlue[0].Left, tekstiAlue[0].Top);
            int i = 0;
            foreach(String save in saves)
            {
                // The highlighted row is marked only by a leading ">". Rows are spaced 30 pixels
                // apart, with no scrolling.
                if (i == selIndex)
                {
                    Runtime.sBatchi.DrawString(Runtime.fontti, ">" + save, textPos, Color.Black);
                }
                else
                {
                    Runtime.sBatchi.DrawString(Runtime.fontti, save, textPos, Color.Black);
                }
                textPos.Y += 30;
                i++;
            }

            
            Runtime.sBatchi.End();
        }

        public override void APressed()
        {
            if (saves.Length > 0)
            {
                Routines.LoadGame(saves[selIndex]);
            }
        }

        public override void EscapePressed()
        {
            Terminate();
        }

        public override void UpPressed()
        {
            selIndex--;
            // Clamps the selection to the bounds of the list after each step.
            selIndex = MathRoutines.rajoitaInt(selIndex, 0, saves.Length-1);
        }

        public override void DownPressed()
        {
            selIndex++;
            selIndex = MathRoutines.rajoitaInt(selIndex, 0, saves.Length-1);
        }

        protected virtual String[] getSaves()
        {
            List<String> returnValue = new List<string>();

            DirectoryInfo dinfo = new DirectoryInfo(Path.Combine(StorageContainer.TitleLocation, "Content/saves"));   
            if (!dinfo.Exists)
            {
                return returnValue.ToArray();
            }
            FileInfo[] files = dinfo.GetFiles("*.sav");
            foreach (FileInfo file in files)
            {
                // Removes the extension, so "slot1.sav" is listed as "slot1".
                returnValue.Add(file.Name.Substring(0,file.Name.LastIndexOf('.')));
            }

            return returnValue.ToArray();
        }
    }

    class CampaignSelector : SavesDialog
    {
        public CampaignSelector()
            : base()
        {
            title = "Select campaign to play:";
            help = "Press SPACE to start, ESC to cancel.";
        }

        /// <summary>
        /// Each subdirectory of Content/campaigns is one selectable campaign, named by the folder
        /// name.
        /// </summary>
        protected override String[] getSaves()
        {
            List<String> returnValue = new List<string>();

            DirectoryInfo dinfo = new DirectoryInfo(Path.Combine(StorageContainer.TitleLocation, "Content/campaigns"));
            DirectoryInfo[] dirs = dinfo.GetDirectories();
            foreach (DirectoryInfo dir in dirs)
            {
                returnValue.Add(dir.Name);
            }

            return returnValue.ToArray();
        }

        public override void APressed()
        {
            if (saves.Length > 0)
            {
                Runtime.startCampaign(saves[selIndex]);
            }
        }

    }
}
