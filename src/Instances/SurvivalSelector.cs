/*
 * A list dialog, built on the saves dialog, that offers survival maps instead of saves. getSaves
 * supplies the .lvl file names, and APressed starts the survival campaign with the chosen map.
 */
using System.Collections.Generic;
using System.Linq;
using Zombie.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Windows.Forms;
using Zombie.Instances;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Zombie.Instances
{
    class SurvivalSelector : SavesDialog
    {
        public SurvivalSelector()
        {
            title = "Select survival map to play:";
            help = "Press SPACE to start, ESC to cancel.";
        }

        protected override string[] getSaves()
        {
            List<string> allmaps = new List<string>();

            DirectoryInfo d = new DirectoryInfo(Path.Combine(StorageContainer.TitleLocation, "Content/campaigns/survival"));

            // Only the folder's top level is listed. Names keep their .lvl extension and appear in
            // the order GetFiles returns them.
            FileInfo[] maps = d.GetFiles("*.lvl", SearchOption.TopDirectoryOnly);
            foreach (FileInfo map in maps)
            {
                allmaps.Add(map.Name);
            }

            return allmaps.ToArray();
        }


        public override void APressed()
        {
            // With no maps found, the select key does nothing.
            if (saves.Length > 0)
            {
                Runtime.selectedMap = saves[selIndex];
                Runtime.startCampaign("survival");
            }
        }
    }
}
