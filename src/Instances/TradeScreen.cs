/*
 * A two-pane exchange screen between the player's inventory (right pane) and another inventory
 * (left pane), which is either a shop or items on the ground. mineSelected picks the pane that the
 * cursor and actions apply to. Up and Down move that pane's index, Left and Right switch panes, A
 * moves the selected stack across, and B uses one of the player's items. Update clamps both
 * indices before drawing, so the handlers may push them past either end. On closing, an emptied
 * ground stash is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zombie.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Windows.Forms;

namespace Zombie.Instances
{
    class TradeScreen: Instance
    {
        /// <summary>
        /// Left-pane inventory; the constructor creates one when it is given null.
        /// </summary>
        private Inventory targetInventory;

        private Inventory myInventory;

        /// <summary>
        /// Only changes the left pane's label.
        /// </summary>
        private bool isShop;
        private string otherIText;

        int selectedTarget;

        int selectedMy;

        bool mineSelected;

        Rectangle myItemsArea;
        Rectangle targetItemsArea;

        Rectangle screenArea;
        Rectangle itemInfoArea;
        Rectangle helpArea;

        Texture2D pohja;

        /// <summary>
        /// Message shown under the help text; null hides it, and most key handlers clear it.
        /// </summary>
        string warningtext;

        public TradeScreen(Inventory tInventory, bool kauppa)
        {
            isShop = kauppa;
            // Opening with no inventory means dropping items on the ground. An empty inventory is
            // made and registered as a new stash at the player's position, and the cursor starts
            // on the player's side, since the left pane is empty.
            if (tInventory == null)
            {
                tInventory = new Inventory(0);
                Runtime.stashit.Add(new ItemStash(tInventory, Runtime.player.position));
                mineSelected = true;
            }

            if (isShop)
            {
                otherIText = "Shopkeeper has:";
            }
            else
            {
                otherIText = "On ground:";
            }

            targetInventory = tInventory;
            myInventory = Runtime.player.Inventaario;
            pohja = Program.game.Content.Load<Texture2D>(@"sprites\hudpohja");
            // Layout: 100-pixel item columns at each edge, an info box in the lower half between
            // them with 20-pixel margins, and a help box above it. At 800×600 the info box is
            // (120, 300, 560, 300) and the help box is (120, 0, 560, 280).
            int ItemsAreaWidth = 100;
            myItemsArea = new Rectangle(Runtime.gDevice.Viewport.Width - ItemsAreaWidth, 0, ItemsAreaWidth, Runtime.gDevice.Viewport.Height);
            targetItemsArea = new Rectangle(0, 0, ItemsAreaWidth, Runtime.gDevice.Viewport.Height);
            screenArea = new Rectangle(0, 0, Runtime.gDevice.Viewport.Width, Runtime.gDevice.Viewport.Height);
            itemInfoArea = new Rectangle(ItemsAreaWidth + 20, Runtime.screenHeight / 2, Runtime.screenWidth - 2 * ItemsAreaWidth - 40, Runtime.screenHeight / 2);
            helpArea = new Rectangle(itemInfoArea.X, 0, itemInfoArea.Width, Runtime.screenHeight - itemInfoArea.Height - 20);


            Runtime.soundBank.PlayCue("zipper-open");

        }
        public override void Update()
        {
           // Clamping runs here, after the handlers, so an index past either end is pulled back.
           // Empty lists are skipped by drawInventory and the handlers, so the index has no effect
           // then.
           selectedTarget=(int)MathHelper.Clamp(selectedTarget,0,targetInventory.Count()-1);
           selectedMy=(int)MathHelper.Clamp(selectedMy,0,myInventory.Count()-1);
           Draw();
        }
        public override void UpPressed()
        {
            if (mineSelected)
            {
                selectedMy--;
            }
            else
            {
                selectedTarget--;
            }
            warningtext = null;
        }


        public override void DownPressed()
        {
            if (mineSelected)
            {
                selectedMy++;
            }
            else
            {
                selectedTarget++;
            }
            warningtext = null;
        }

        /// <summary>
        /// Passes the selected stack to moveItem when the receiving inventory's canTake accepts it.
        /// When the giving side becomes empty, the cursor jumps to the other pane.
        /// </summary>
        public override void APressed()
        {
            List<ItemStack> pinot;
            ItemStack pino;
            if (mineSelected)
            {
                pinot = myInventory.getList();
                if (pinot.Count == 0)
                {
                    return;
                }
                pino = pinot[selectedMy];


                // Dropping has no refusal message; a stack the target refuses stays where it is.
                if (targetInventory.canTake(pino))
                {
                    myInventory.moveItem(pino, targetInventory);
                    warningtext = null;
                }
                if (myInventory.getList().Count <= 0)
                {
                    mineSelected = false;
                }
            }
            else
            {
                pinot = targetInventory.getList();
                if (pinot.Count == 0)
                    return;
                pino = pinot[selectedTarget];

                if (myInventory.canTake(pino))
                {
                    targetInventory.moveItem(pino, myInventory);
                    warningtext = null;
                }
                else
                {
                    // Picking up explains the failure, with an extra hint when the item is a
                    // Weapon.
                    warningtext = " You can't carry that!";
                    if (pino.getItem() is Weapon)
                        warningtext += "\n(max 4 weapons at a time, try dropping one)";
                }
                if (targetInventory.getList().Count <= 0)
                {
                    mineSelected = true;
                }
            }
        }

        /// <summary>
        /// Only the player's own items can be used. The item's use method decides the effect, and
        /// the message follows its return value.
        /// </summary>
        public override void BPressed()
        {
            warningtext = null;
            if (mineSelected)
            {
                List<ItemStack> pinot = myInventory.getList();
                ItemStack pino;
                if (pinot.Count == 0)
                    return;
                pino = pinot[selectedMy];
                if (pino.getItem().use(Runtime.player))
                {
                    warningtext = pino.getItem().name + " used.";
                }
                else
                {

                    warningtext = pino.getItem().name + " cannot be used like that.";
                }

            }
            else
            {
                warningtext = "You must pick it up before using.";
            }
        }


        public override void LeftPressed()
        {
            mineSelected = false;
            warningtext = null;
        }

        public override void RightPressed()
        {
            mineSelected = true;
            warningtext = null;
        }

        public override void EscapePressed()
        {
            Terminate();

        }

        /// <summary>
        /// Draws the selected stack centred vertically in the pane, then stacks earlier items above
        /// it and later items below it, each step by that item's sprite height. When the pane is
        /// active, it also tints the cell and prints the item's name and description in the info
        /// box and its count at the cell corner. selectionIndex must already be in range.
        /// </summary>
        private void drawInventory(Inventory inv, Rectangle area, int selectionIndex, bool selected)
        {

            List<ItemStack> pinot = inv.getList();

            if (pinot.Count > 0)
            {

                Rectangle drawarea = new Rectangle(area.Left, area.Center.Y - 50, 100, 100);

                if (selected)
                {
                    Runtime.sBatchi.Draw(pohja, drawarea, Color.DarkSlateGray);
                    Runtime.sBatchi.DrawString(Runtime.fontti, pinot[selectionIndex].getItem().name + "\n\n" + pinot[selectionIndex].getItem().desc, Routines.getRectangleCorner(itemInfoArea), Color.Black);
                    Runtime.sBatchi.DrawString(Runtime.fontti, "x" + pinot[selectionIndex].count, Routines.getRectangleCorner(drawarea), Color.Black);
                }
                Runtime.sBatchi.Draw(pinot[selectionIndex].getItem().sprite, drawarea, Color.White);
                // Each earlier item moves up by its own sprite height, while the cell stays 100
                // pixels tall.
                for (int i = selectionIndex - 1; i >= 0; i--)
                {
                    drawarea.Y = drawarea.Y - pinot[i].getItem().sprite.Height;
                    Runtime.sBatchi.Draw(pinot[i].getItem().sprite, drawarea, Color.White);
                }
                // The downward walk restarts from the centre minus half the selected sprite's
                // height. With centre 300 and a 64-pixel sprite, Y starts at 268, and a next item
                // of height 64 is drawn at 332.
                drawarea.Y = area.Center.Y - pinot[selectionIndex].getItem().sprite.Height / 2;
                for (int i = selectionIndex + 1; i < pinot.Count; i++)
                {
                    drawarea.Y = drawarea.Y + pinot[i].getItem().sprite.Height;
                    Runtime.sBatchi.Draw(pinot[i].getItem().sprite, drawarea, Color.White);
                }
            }
        }

        /// <summary>
        /// Draws the scene texture under a dark overlay, then the panels, labels, help, any warning
        /// and both panes. The sprite batch is begun and ended here, so Draw cannot run inside
        /// another Begin/End pair.
        /// </summary>
        public void Draw()
        {
            Runtime.gDevice.Clear(Color.White);

            Runtime.sBatchi.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            Runtime.sBatchi.Draw(Runtime.sceneNow, screenArea, Color.White);
            Runtime.sBatchi.Draw(pohja, screenArea, Color.DarkSlateGray);

            Runtime.sBatchi.Draw(pohja, myItemsArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, targetItemsArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, itemInfoArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, helpArea, Color.LightGoldenrodYellow);
            
            Runtime.sBatchi.Draw(pohja, myItemsArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, targetItemsArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, itemInfoArea, Color.LightGoldenrodYellow);
            Runtime.sBatchi.Draw(pohja, helpArea, Color.LightGoldenrodYellow);
          
          
            
            Runtime.sBatchi.DrawString(Runtime.fontti, "Your items:", new Vector2(myItemsArea.Left, myItemsArea.Top), Color.Black);

            Runtime.sBatchi.DrawString(Runtime.fontti, otherIText, new Vector2(targetItemsArea.Left, targetItemsArea.Top), Color.Black);

            string helpString = " Press.. \n  -UP/DOWN to browse items \n  -LEFT/RIGHT to switch between inventories \n  -SPACE to take/drop item \n  -E to use item \n  ESC to return to game";

            Runtime.sBatchi.DrawString(Runtime.fontti, helpString, new Vector2(helpArea.Left, helpArea.Top), Color.Black);

            // The warning sits 10 pixels below the measured height of the help text.
            if (warningtext != null)
                Runtime.sBatchi.DrawString(Runtime.fontti, warningtext, new Vector2(helpArea.Left, Runtime.fontti.MeasureString(helpString).Y + 10), Color.Red);

            drawInventory(myInventory, myItemsArea, selectedMy, mineSelected);
            if (targetInventory != null)
            {
                drawInventory(targetInventory, targetItemsArea, selectedTarget, !mineSelected);
            }

            Runtime.sBatchi.End();

        }


        /// <summary>
        /// If the left inventory is empty, the first stash holding it is destroyed before the close
        /// sound and base termination. This includes the stash made for a ground drop when nothing
        /// was dropped.
        /// </summary>
        public override void Terminate()
        {
            if (targetInventory.getList().Count <= 0)
            {
                foreach (ItemStash stash in Runtime.stashit)
                {
                    if (stash.inventaario == targetInventory)
                    {
                        stash.destroy();
                        break;
                    }
                }
            }

            Runtime.soundBank.PlayCue("zipper-close");
            base.Terminate();
        }
    }
}
