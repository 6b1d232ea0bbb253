/*
 * Runs the title screen: a background, two smoke particle systems, a foreground picture and four
 * stacked buttons, with input moving a highlight and confirming a choice. The constructor loads
 * textures, lays the buttons out from the bottom-right corner of the viewport, empties the
 * instance stack and starts music. Each Update advances the smoke and then draws the whole screen.
 * Buttons are structs and the highlight is tracked by copying one into selectedButton, so every
 * selection test is a value comparison.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Zombie.Instances
{
    class MainMenu : Instance
    {
        /// <summary>
        /// Default struct Equals compares all fields, so two buttons count as equal only if
        /// rectangle, shadow and texture match; the buttons differ by position, which keeps the
        /// comparisons unambiguous.
        /// </summary>
        struct MenuItem
        {
            internal Rectangle rectal;
            internal Rectangle shadowRectal;
            internal Texture2D kuva;

            public MenuItem(int x, int y, Texture2D pic)
            {
                kuva = pic;
                // Every button is 104 by 27 pixels; the shadow is the same rectangle shifted one
                // pixel right and down, drawn in black before the picture.
                rectal = new Rectangle(x, y, 104, 27);
                shadowRectal = new Rectangle(rectal.X + 1, rectal.Y + 1, rectal.Width, rectal.Height);
            }

            public void draw(SpriteBatch bazi, MenuItem selectedItem)
            {
                // The highlighted button is tinted red and the rest white; both get the same black
                // shadow.
                if (selectedItem.Equals(this))
                {
                    bazi.Draw(kuva, shadowRectal, Color.Black);
                    bazi.Draw(kuva, rectal, new Color(180, 30, 0));
                }
                else
                {
                    bazi.Draw(kuva, shadowRectal, Color.Black);
                    bazi.Draw(kuva, rectal, Color.White);
                }
            }
        }

        private GraphicsDevice device;
        private SpriteBatch spriteBatch;
        private SpriteFont fontti;
        private Texture2D aija;
        private Texture2D jantteri;
        private Rectangle destinationRectum;

        private List<particles.MenuSmokeParticleSystem> savut;

        MenuItem newButton;
        MenuItem loadButton;
        MenuItem exitButton;
        MenuItem scoreButton;
        MenuItem selectedButton;

        public MainMenu()
        {
            device = Runtime.gDevice;
            spriteBatch = Runtime.sBatchi;
            aija = Program.game.Content.Load<Texture2D>("sprites\\menuitems\\menubg");
            jantteri = Program.game.Content.Load<Texture2D>(@"sprites\menuitems\jantteri");
            fontti = Program.game.Content.Load<SpriteFont>("Fontti");
            destinationRectum = new Rectangle(0, 0, device.Viewport.Width, device.Viewport.Height);

            // Layout example for a 1024 by 768 viewport: x is 904 and y is 618, so New sits at
            // 588, Load at 618, Score at 648 and Exit at 678, which is the same top-to-bottom
            // order the Up and Down handlers walk.
            int x = device.Viewport.Width - 120;
            int y = device.Viewport.Height - 150;
            int menuScale = 30;
            newButton = new MenuItem(x, y - menuScale, Program.game.Content.Load<Texture2D>(@"sprites\menuitems\newgame"));
            loadButton = new MenuItem(x, y, Program.game.Content.Load<Texture2D>(@"sprites\menuitems\loadgame"));
            exitButton = new MenuItem(x, y + menuScale * 2, Program.game.Content.Load<Texture2D>(@"sprites\menuitems\quit"));
            scoreButton = new MenuItem(x, y + menuScale, Program.game.Content.Load<Texture2D>(@"sprites\menuitems\scoreboard"));
            selectedButton = newButton;
            // Instances chosen from this menu are pushed by Runtime.runInstance, so they start on
            // an empty stack.
            Runtime.InstanceStack.Clear();
            savut = new List<particles.MenuSmokeParticleSystem>();

            // Positions are fractions of the screen size and the two angles are given in radians;
            // the first system sits at the bottom edge, 15% from the left.
            savut.Add(new particles.MenuSmokeParticleSystem(new Vector2(Runtime.screenWidth * 0.15f, Runtime.screenHeight * 1f), MathHelper.PiOver2, MathHelper.ToRadians(3*45)));
            savut.Add(new particles.MenuSmokeParticleSystem(new Vector2(Runtime.screenWidth * 0.70f, Runtime.screenHeight * 0.6f), MathHelper.ToRadians(72), MathHelper.ToRadians(171)));

            Runtime.playMusic();
        }

        void select_event()
        {
	        // Confirming pushes the matching screen; the menu itself is not removed from anything
	        // here.
	        if (selectedButton.Equals(newButton))
	        {
		        Runtime.runInstance(new SurvivalSelector());
	        } 
	        else if (selectedButton.Equals(exitButton)) 
	        {
		        Runtime.runInstance(new ByeScreen());  
	        }
	        else if(selectedButton.Equals(loadButton))
	        { 
		        Runtime.runInstance(new SavesDialog());
	        }
	        else if (selectedButton.Equals(scoreButton))
	        {
		        Runtime.runInstance(new Highscore());
	        }
        }


        public override void Update()
        {
            foreach (particles.MenuSmokeParticleSystem savu in savut)
            {
                savu.Update();
            }

            Draw();
        }

        public override void DownPressed()
        {
            // Moves one step down; with Exit already selected nothing matches and the selection
            // stays.
            if (selectedButton.Equals(newButton)) 
	            selectedButton = loadButton;
	    
	        else if (selectedButton.Equals(loadButton)) 
	            selectedButton = scoreButton;
	    
	        else if (selectedButton.Equals(scoreButton)) 
	            selectedButton = exitButton;
        }

        public override void UpPressed()
        {
            // Moves one step up; with New Game already selected the selection stays.
            if (selectedButton.Equals(exitButton)) 
	            selectedButton = scoreButton;
	    
	        else if (selectedButton.Equals(scoreButton)) 
	            selectedButton = loadButton;
	    
	        else if (selectedButton.Equals(loadButton)) 
	            selectedButton = newButton;
        }

        public override void APressed()
        {
            select_event();
        }

        public override void BPressed()
        {
            // B opens the campaign selector whatever button is highlighted.
            Runtime.runInstance(new CampaignSelector());
        }

        void Draw()
        {
	        device.Clear(Color.White);
	        // Immediate sort mode draws in call order, so the background goes first, the smoke
	        // over it, the foreground picture over the smoke and the buttons on top.
	        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

	        spriteBatch.Draw(aija, destinationRectum, Color.White);

            foreach (particles.MenuSmokeParticleSystem savu in savut)
            {
                savu.Draw(spriteBatch);
            }

	        spriteBatch.Draw(jantteri, destinationRectum, Color.White);

	        // draw buttons
	        newButton.draw(spriteBatch, selectedButton);
	        loadButton.draw(spriteBatch, selectedButton);
	        exitButton.draw(spriteBatch, selectedButton);
	        scoreButton.draw(spriteBatch, selectedButton);

	        spriteBatch.End();	
        }
    }
}
