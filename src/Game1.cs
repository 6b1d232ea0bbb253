/*
 * Runs an XNA game whose Update either hands the frame to the entry on top of
 * Runtime.InstanceStack or advances the world: it turns keyboard, mouse and gamepad input into
 * player actions, moves rounds and zombies, and updates particles, scripts, lights and slow
 * timers. Draw skips the world while any instance is on the stack. Otherwise it renders the 3D
 * scene into an off-screen target using a lighting effect, with stencil-limited flashlight and
 * gun-flash passes, then draws that texture through a post-process pass and overlays the HUD with
 * a SpriteBatch. Almost all state is shared through static Runtime fields, so values set in Update
 * (light parameters, nearLights, elapsedTime, slowTimer) are what Draw reads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Diagnostics;
using System.IO;

namespace Zombie
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region pelin variableja
        tiedostoonKirjoitin kirj = new tiedostoonKirjoitin();
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Full viewport rectangle, set in SetUpGraphics after the back buffer is applied; the
        /// scene texture is stretched over it and the debug text position is scaled by its size.
        /// </summary>
        Rectangle piirtoAlue;
        Texture2D hudPohja, kompassiKuva;
        Rectangle oikeaHudAlue, vasenHudAlue;
        Vector2 asePiste;
        Vector2 activateTextPiste;
        SpriteFont fontti;
        public bool testiScissor = true;
        /// <summary>
        /// Position as fractions of the screen, multiplied by piirtoAlue width and height in
        /// drawHUD, so (0.5, 0) puts the debug text at half width on the top edge.
        /// </summary>
        Vector2 debugTextPoint;
        /// <summary>
        /// Rebuilt each Update; the stopwatch readings appended to it are shown in the debug
        /// overlay.
        /// </summary>
        string debug = "";
        /// <summary>
        /// When true, drawHUD adds the multi-line diagnostics text.
        /// </summary>
        bool showDebug = false;

        /// <summary>
        /// lightingFX shades the 3D scene inside renderScene; postFX is applied once to the
        /// finished scene texture in Draw.
        /// </summary>
        Effect lightingFX,postFX;
        /// <summary>
        /// Shared current pass, reassigned by every draw helper; each assignment is followed by
        /// Begin and End before the next helper replaces it.
        /// </summary>
        EffectPass pass;
        Matrix projectionMatrix;
        Matrix worldMatrix;
        VertexDeclaration texturedVertexDeclaration;

        /// <summary>
        /// The scene is rendered here rather than to the back buffer so Draw can feed it through
        /// postFX as a texture.
        /// </summary>
        RenderTarget2D renderTarget;
        /// <summary>
        /// Has 8 stencil bits, which drawStencil needs to count shadow overlaps; it is swapped in
        /// only while renderScene draws.
        /// </summary>
        DepthStencilBuffer zStencilBuffer;

        InputHandler iHandler = new InputHandler();

        /// <summary>
        /// Starts far above the 0.5 threshold, so the first world Update runs the slow block
        /// (triggers, near lights, sunlight) at once.
        /// </summary>
        double seconds_since_updated_not_so_important_stuff = 100.0;
        /// <summary>
        /// Compared against sums of Runtime.elapsedTime, which counts game seconds doubled, so 0.5
        /// is reached after about 0.25 s of game time.
        /// </summary>
        double not_so_important_stuff_update_rate = 0.5; //s
        #endregion

        #region Initialize
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            // Content paths are resolved relative to the title's install folder rather than the
            // working directory.
            Content.RootDirectory = Path.Combine(StorageContainer.TitleLocation, "Content");

        }
        protected override void Initialize()
        {
            // Device, sprite batch and fonts go into Runtime before base.Initialize, which calls
            // LoadContent; LoadContent copies Runtime.sBatchi and Runtime.fontti into its own
            // fields.
            Runtime.gDevice = graphics.GraphicsDevice;
            Runtime.sBatchi = new SpriteBatch(base.GraphicsDevice);
            Runtime.fontti = Content.Load<SpriteFont>("Fontti");
            Runtime.fonttiIsompi = Content.Load<SpriteFont>("FonttiIsompi");
            base.Initialize();
        }

        /// <summary>
        /// Applies the resolution, vsync, frame limit and fullscreen flags from Runtime, then sets
        /// the fixed render state the scene drawing relies on; it must run after
        /// SettingsLoader.loadSettings has filled Runtime.
        /// </summary>
        public void SetUpGraphics()
        {
            // Tiettyjä graafisia asetuksia voi muuttaa perl'in runtimessa.
            graphics.PreferredBackBufferWidth = Runtime.screenWidth;
            graphics.PreferredBackBufferHeight = Runtime.screenHeight;
            // Integer division, so a 1023-pixel width gives a centre X of 511.
            Runtime.screenCenter = new Vector2(Runtime.screenWidth / 2, Runtime.screenHeight / 2);

            graphics.GraphicsDevice.PresentationParameters.MultiSampleQuality = 0;
            graphics.GraphicsDevice.PresentationParameters.MultiSampleType = MultiSampleType.None;
            graphics.PreferMultiSampling = false;
            graphics.GraphicsDevice.RenderState.MultiSampleAntiAlias = false;
            graphics.SynchronizeWithVerticalRetrace = Runtime.useVSync;
            // A limitFPS of 0 means an unlocked, variable time step.
            IsFixedTimeStep = (Runtime.limitFPS != 0);
            if (IsFixedTimeStep)
            {
                // Whole milliseconds per frame: a limit of 60 gives 1000/60 = 16 ms, so the loop
                // actually targets about 62.5 updates per second.
                TargetElapsedTime = new TimeSpan(0, 0, 0, 0, 1000 / Runtime.limitFPS);
            }
            // The buffer size is applied before toggling fullscreen, so the switch uses the
            // configured resolution.
            graphics.ApplyChanges();
            if (Runtime.fullScreen)
            {
                graphics.ToggleFullScreen();
            }
            // Read back from the viewport after ApplyChanges, so it matches the size the device
            // really uses.
            piirtoAlue = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            // Standard source-alpha blending; alpha testing with Greater against 1 discards texels
            // whose alpha is 0 or 1, so fully transparent sprite edges write neither colour nor
            // depth.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            graphics.GraphicsDevice.RenderState.AlphaSourceBlend = Blend.One;
            graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            graphics.GraphicsDevice.RenderState.AlphaDestinationBlend = Blend.InverseSourceAlpha;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;
            graphics.GraphicsDevice.RenderState.AlphaFunction = CompareFunction.Greater;
            graphics.GraphicsDevice.RenderState.ReferenceAlpha = 1;
            graphics.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
            
        }
        #endregion
        #region LoadContent/UnloadContent
        protected override void LoadContent()
        {
            // Settings must load first because SetUpGraphics and the render target sizes below
            // read Runtime.screenWidth, screenHeight and useFX.
            SettingsLoader.loadSettings();
            SetUpGraphics();

            spriteBatch = Runtime.sBatchi;
            // Draws a progress screen at 10 before the slow content load and at 80 after it.
            Routines.drawLoadScreen(10, null, spriteBatch);

            #region hud-jutskat
            // HUD anchors relative to the bottom corners: on an 800×600 viewport the right area
            // starts at (700, 525) and the left area at (0, 540).
            oikeaHudAlue = new Rectangle(piirtoAlue.Width - 100, piirtoAlue.Height - 75, 100, 100);
            vasenHudAlue = new Rectangle(0, piirtoAlue.Height - 60, 100, 100);
            asePiste = new Vector2( piirtoAlue.Width - 70, piirtoAlue.Height - 45);
            fontti = Runtime.fontti;
            debugTextPoint = new Vector2(0.5f, 0);
            hudPohja = Content.Load<Texture2D>(@".\\sprites\\hudpohja");
            // The action prompt sits 20 pixels left of and 100 pixels above the screen centre.
            activateTextPiste = new Vector2(Runtime.screenCenter.X - 20, Runtime.screenCenter.Y - 100);
            #endregion

            // Must run before the miscSprites lookup below, which expects a "compassi" entry to
            // exist after loading.
            Loaded.loadContents(Content); //ladataan loadContents:issa määritellyt tavarat..
            kompassiKuva = Loaded.miscSprites["compassi"];

            Loaded.itemStash = Content.Load<Texture2D>("sprites\\items\\loota");

            Routines.drawLoadScreen(80, null, spriteBatch);

            lightingFX = Content.Load<Effect>("lighting");
            // Every pass name requested later by renderScene and its helpers is looked up in this
            // one technique.
            lightingFX.CurrentTechnique = lightingFX.Techniques["LightingOnly"];
            lightingFX.Parameters["xWorld"].SetValue(Matrix.Identity);
            postFX = Content.Load<Effect>("postprocess");
            // Only the "NoFX" technique is asked for pass "P0"; the "Ainua" technique must provide
            // "PColor", "PBlur" and "PAll" for ConfigPostProcess.
            if (Runtime.useFX)
                postFX.CurrentTechnique = postFX.Techniques["Ainua"];
            else
                postFX.CurrentTechnique = postFX.Techniques["NoFX"];
            // Sized from Runtime settings with one mip level and colour format, so the texture
            // returned by renderScene maps one-to-one onto the back buffer.
            renderTarget = new RenderTarget2D(graphics.GraphicsDevice, Runtime.screenWidth, Runtime.screenHeight, 1, SurfaceFormat.Color);
            // The depth-stencil buffer matches the render target's size, since the device uses the
            // two together while renderScene draws.
            zStencilBuffer = new DepthStencilBuffer(graphics.GraphicsDevice, renderTarget.Width, renderTarget.Height, DepthFormat.Depth24Stencil8);

            // Assigned to the device at the start of each renderScene, because the scene lists
            // supply position, normal and texture vertices.
            texturedVertexDeclaration = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionNormalTexture.VertexElements);
            
            
            //Projektiomatriisi määritellään koko ohjelmassa vain kerran,
            //koska kameran FOV ei muutu.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                0.5235988f, graphics.GraphicsDevice.Viewport.AspectRatio, 10f, 7000f);
            // Identity world matrix; renderScene multiplies it with the camera's current view and
            // this projection every frame.
            worldMatrix = Matrix.Identity;

            Runtime.runInstance(new Instances.MainMenu());
            Runtime.runInstance(new Instances.Splash());
        } //load content

        protected override void UnloadContent()
        {}

        #endregion

        /// <summary>
        /// Integer division truncates toward zero: with a tile size of 64, pixel 130 is tile 2, and
        /// pixel -10 is tile 0, not -1.
        /// </summary>
        public static int getTileByPixels(int pixelCount)
        {
            return pixelCount / Runtime.tileSize;
        }


        /// <summary>
        /// Pushes this frame's ambient, gun-flash and flashlight parameters into lightingFX; Update
        /// calls it before Draw, so rendering always uses the values from the latest player state.
        /// </summary>
        private void UpdateLightData()
        {
                // Ambient is the sun or map light set by Update's slow block plus an extra
                // Runtime.valolisa term.
                lightingFX.Parameters["xAmbient"].SetValue(Runtime.auringonvalo + Runtime.valolisa);
                //Dynaamiset asiat pelaajaan nyt...
                lightingFX.Parameters["xGunFlashPos"].SetValue(Routines.toV3(Runtime.player.position + MathRoutines.getComponentsByRotation(Runtime.player.rotation) * 50f) +new Vector3(0, 0, 20));
                // The flash point is placed 50 units ahead of the player along its facing and 20
                // up in Z; its power scales gunFlash down by ten, so a gunFlash of 20 gives 2.
                lightingFX.Parameters["xGunFlashPower"].SetValue(Runtime.gunFlash/10f);
                double random_f = Runtime.noppa.NextDouble() - 0.5;
                random_f /= 30.0;
                // The flashlight originates at the gun barrel, lifted 20 units in Z like the
                // flash.
                lightingFX.Parameters["xTaskulamppuPos"].SetValue(Routines.toV3(Runtime.player.gunBarrelPos) + new Vector3(0,0,20));
                // Aiming switches the flashlight parameters from exponent 9 and spread 20 to
                // exponent 11 and spread 25.
                if (Runtime.player.isAiming)
                {
                    lightingFX.Parameters["xTaskulamppuExponent"].SetValue(11);
                    lightingFX.Parameters["xTaskulamppuSpread"].SetValue(25);
                }
                else
                {
                    lightingFX.Parameters["xTaskulamppuExponent"].SetValue(9);
                    lightingFX.Parameters["xTaskulamppuSpread"].SetValue(20);
                }
                lightingFX.Parameters["xTaskulamppuPower"].SetValue(5);
                // With the flashlight off, a zero direction is sent instead of changing its power.
                if (Runtime.player.isFLon)
                {
                    // The facing vector is tilted down by -0.3 in Z before normalizing: facing (1,
                    // 0) becomes (1, 0, -0.3), about (0.958, 0, -0.287), so the beam points
                    // slightly at the ground.
                    lightingFX.Parameters["xTaskulamppuDir"].SetValue(Vector3.Normalize(Routines.toV3(MathRoutines.getComponentsByRotation(Runtime.player.rotation + Runtime.player.gunBarrelDir)) + new Vector3(0, 0, -0.3f)));
                }
                else
                {
                    lightingFX.Parameters["xTaskulamppuDir"].SetValue(Vector3.Zero);
                }
        }


        #region UpdateMethods
        /// <summary>
        /// Suorittaa kohdan jokaisessa gameloopin kierroksessa.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Any exception in the frame goes to exceptionHandler.handle instead of ending the
            // game loop.
            try
            {
                //Diagnostiikka muuttujat
                Stopwatch sw = Stopwatch.StartNew();
                // Cleared each frame so the debug overlay only shows this frame's timings.
                debug = "";

                // Accumulates doubled game seconds until the end of Update resets it: at 60
                // updates per second one frame adds about 0.0333.
                Runtime.elapsedTime += gameTime.ElapsedGameTime.TotalSeconds*2.0;

                //jos instanssipino on olemassa, toimi sen mukaan...
                if (Runtime.InstanceStack.Count > 0)
                {
                    // A finished instance is removed and the frame ends, so the next instance, or
                    // the world, starts on the next Update.
                    if (Runtime.InstanceStack.Peek().done)
                    {
                        Runtime.InstanceStack.Pop();
                        return;
                    }
                    else
                    {
                        // The stack is counted again before Peek because the instance's own Update
                        // may have changed it.
                        Runtime.InstanceStack.Peek().Update();
                        if (Runtime.InstanceStack.Count > 0)
                            iHandler.Handle(Runtime.InstanceStack.Peek());
                        // Time spent in instances is thrown away, so the world does not jump
                        // forward when it resumes.
                        Runtime.elapsedTime = 0;
                        return;
                    }
                }

                //määritellään framerate:
                Runtime.UPD++;
                // Compares only the seconds component of the TimeSpan (0–59), so the counted
                // updates are published whenever that component changes, giving roughly updates
                // per last second.
                if (Runtime.last_UPD_read.Seconds != gameTime.TotalRealTime.Seconds)
                {
                    Runtime.UPDresult = Runtime.UPD;
                    Runtime.UPD = 0;
                    Runtime.last_UPD_read = gameTime.TotalRealTime;
                }
                // Input is read before the camera follows the player, so this frame's movement and
                // turning are already applied when the camera targets the player.
                getInput(); //hae input

                Runtime.cam.targetPlayer();

                //päivitä valodataa
                UpdateLightData();

#region efektit
                //Päivitä effektit:
                for (int i = 0; i < Runtime.particleSystems.Count; i++)
                {
                    // After RemoveAt the next system shifts into index i, so i is decremented to
                    // avoid skipping it.
                    Runtime.particleSystems[i].Update();
                    if (Runtime.particleSystems[i].shouldDie())
                    {
                        Runtime.particleSystems.RemoveAt(i);
                        i--;
                    }
                }
#endregion
                // Each timing appended below is microseconds since the stopwatch started: with a
                // frequency of 10,000,000 ticks per second, 25,000 ticks reads as 2500, and the
                // values are cumulative, not per step.
                Runtime.moveRounds();
                debug += sw.ElapsedTicks * 1000000 / Stopwatch.Frequency + "   ";
                //liikutellaanzombeja
                Runtime.moveZombies();
                debug += sw.ElapsedTicks * 1000000 / Stopwatch.Frequency + "   ";
                Runtime.updateScripts();
                // TotalRealTime.Milliseconds is the 0–999 millisecond component of real time, not
                // the total milliseconds.
                Runtime.updateAnimations(gameTime.TotalRealTime.Milliseconds);
                Runtime.UpdateEffects();

                Runtime.player.updateAll();

                //asiat jotka ei kannatta aina päivittää yhä uudelleen:
                seconds_since_updated_not_so_important_stuff += Runtime.elapsedTime;
                // The block below runs about every 0.25 s of game time; the counter is reset to 0
                // rather than reduced, so any overshoot is dropped.
                if (seconds_since_updated_not_so_important_stuff > not_so_important_stuff_update_rate)
                {
                    seconds_since_updated_not_so_important_stuff = 0;
                    Runtime.OnScreenText.removeOlds();
                    Runtime.checkTriggers();

                    // With lights off, an empty array rather than null is stored, so setLights can
                    // still read its Length and then uploads nothing.
                    if (Runtime.lightsOn())
                    {
                        Runtime.updateNearLights();
                    }
                    else
                    {
                        Runtime.nearLights = new Light[0];
                    }
                    //jos valomäppi on määritelty,
                    if (Runtime.kartta.getLighting() == 0)
                    {
                        // A map lighting value of 0 means the map defines none, so the game clock
                        // supplies the light level.
                        Runtime.auringonvalo = Runtime.clock.getLightingFromMe();
                    }
                    else
                    {
                        Runtime.auringonvalo = Runtime.kartta.getLighting();
                    }

                    //Putsataan ruumiita pois
                    if (Runtime.ruumiit.Count > Runtime.maxCorpses)
                    {
                        // Only the oldest corpse, at index 0, goes per slow tick, so an excess of
                        // five corpses takes five ticks to clear.
                        Runtime.ruumiit.RemoveAt(0);
                    }                    
                }
                //Pelaille äänet...
                Runtime.audioEngine.Update();

                // Lights advance by the real elapsed game time, not the doubled
                // Runtime.elapsedTime.
                foreach (Light lamppuFX in Runtime.lights)
                {
                    lamppuFX.update(gameTime.ElapsedGameTime);
                }

                // slowTimer keeps growing across frames with doubled time and is sent to postFX as
                // "slowTime".
                Runtime.slowTimer += (float)Runtime.elapsedTime;
                // Reset only after getInput has used this frame's value for turning.
                Runtime.elapsedTime = 0;
                base.Update(gameTime);
                // Third cumulative timing, taken after base.Update.
                debug += sw.ElapsedTicks * 1000000 / Stopwatch.Frequency + "   ";
            }
            catch (Exception e)
            {
                exceptionHandler.handle(e);
            }
        }

        /// <summary>
        /// Picks the post-process pass from the player's vision state: with effects on, blur 0.3
        /// and wave 0 gives "PColor"; blur 1 and wave 0 sets mag to 0.002 and gives "PBlur"; any
        /// wave above 0 gives "PAll", and mag is then 0.002 times the current blur. With effects
        /// off it always returns "P0".
        /// </summary>
        private EffectPass ConfigPostProcess()
        {
            if (Runtime.useFX)
            {
                // These parameters are set only when effects are enabled, since only the "Ainua"
                // technique reads them.
                postFX.Parameters["slowTime"].SetValue(Runtime.slowTimer);
                postFX.Parameters["kerroin"].SetValue(Runtime.clock.getColorEffectFromMe());
                postFX.Parameters["addRed"].SetValue(Runtime.player.visionRed);
                if (Runtime.player.visionBlur > 0.5 || Runtime.player.visionWave > 0)
                {
                    postFX.Parameters["mag"].SetValue(0.002f * Runtime.player.visionBlur);
                    if (Runtime.player.visionWave > 0)
                    {
                        postFX.Parameters["wave"].SetValue(Runtime.player.visionWave);
                        return postFX.CurrentTechnique.Passes["PAll"];
                    }
                    else
                    {
                        return postFX.CurrentTechnique.Passes["PBlur"];
                    }
                }
                else
                {
                    return postFX.CurrentTechnique.Passes["PColor"];
                }
            }
            else
            {
                return postFX.CurrentTechnique.Passes["P0"];
            }
        }


        /// <summary>
        /// Turns one frame of keyboard, mouse and gamepad input into player actions;
        /// iHandler.StartRead must run before any pressed, released or mouse query below.
        /// </summary>
        private void getInput()
        {
            Runtime.mouseCapture = true;
            iHandler.StartRead();
            GamePadState gState = GamePad.GetState(PlayerIndex.One);

            // Escape starts the in-game menu, but the rest of this frame's input is still
            // processed.
            if (iHandler.wasPressed(Keys.Escape))
                Runtime.runInstance(new Instances.InGameMenu());
            
            //Liikkuminen
            Vector2 heading = Vector2.Zero;
            // Keys add unit steps with negative Y as forward; opposite keys cancel out, and only
            // the direction of the sum reaches move, so a diagonal (1, -1) or a half-tilted stick
            // is not passed on as a length.
            if (iHandler.isPressed(Runtime.controls.forward)){
                heading +=new Vector2(0, -1);
            }
            if (iHandler.isPressed(Runtime.controls.backward))
            {
                heading += new Vector2(0, 1);
            }
            if (iHandler.isPressed(Runtime.controls.strafeLeft))
            {
                heading += new Vector2(-1, 0);
            }
            if (iHandler.isPressed(Runtime.controls.strafeRight))
            {
                heading += new Vector2(1, 0);
            }
            // The left stick is added to the key sum, with Y negated because pushing the stick up
            // gives a positive value.
            heading.X += gState.ThumbSticks.Left.X;
            heading.Y += -gState.ThumbSticks.Left.Y;
            if (heading != Vector2.Zero)
            {
                // This loop body runs exactly once.
                for (int i = 1; i > 0; i--)
                {
                Runtime.player.move(MathRoutines.getRotationByComponents(heading));
                }
            }
                    //Kääntyilyt
            float heading_x = gState.ThumbSticks.Right.X;
            // Turn keys replace the right-stick value with a fixed ±1.5; if both are held, right
            // wins because it is checked last.
            if (iHandler.isPressed(Runtime.controls.turnLeft))
            {
                heading_x = -1.5f;
            }
            if (iHandler.isPressed(Runtime.controls.turnRight))
            {
                heading_x = 1.5f;
            }

            // Mouse turning is applied directly, without scaling by time or by aiming.
            Runtime.player.rotate(iHandler.mouseMove().X);
            if (Runtime.player.isAiming)
            {
                // While aiming, key and stick turning are halved.
                heading_x /= 2;
            }
            // Turn speed times doubled seconds: 1.5 × 0.0333 ≈ 0.05 per frame at 60 updates per
            // second.
            Runtime.player.rotate(heading_x * (float) Runtime.elapsedTime);

            //Funktionaalit..
            if (!Runtime.survival)
            {
                // Quicksave and quickload keys are only handled outside survival mode.
                if (iHandler.wasPressed(Keys.F1))
                {
                    Routines.SaveGame("quicksave");
                }
                if (iHandler.wasPressed(Keys.F2))
                {
                    Routines.LoadGame("quicksave");
                }
            }
            // shoot is called on every frame while fire is held, whether by key, mouse button 1 or
            // a right trigger past half.
            if (iHandler.isPressed(Runtime.controls.fire) || iHandler.isPressedMouse(1) || gState.Triggers.Right > 0.5f)
            {
                Runtime.player.shoot();
            }
            if (iHandler.wasReleased(Runtime.controls.fire) || iHandler.wasReleasedMouse(1))
            {
                Runtime.player.unshoot();
            }
            if (iHandler.isPressed(Runtime.controls.reload) || iHandler.isPressedPad(Buttons.X))
            {
                Runtime.player.reload();
            }
            // The right trigger also sets aiming as soon as it is above 0, so a light pull only
            // aims and a pull past half aims and fires.
            if (iHandler.isPressed(Runtime.controls.aim) || iHandler.isPressedMouse(2) || gState.Triggers.Right > 0)
            {
                Runtime.player.isAiming = true;
            }
            else
            {
                Runtime.player.isAiming = false;
            }
            if (iHandler.wasPressed(Runtime.controls.switchWeapon))
            {
                Runtime.player.switchWeapon(false, true);
            }
            // Scroll direction or a newly pressed shoulder button, detected against last frame's
            // pad state, cycles weapons; the else-if allows only one switch per frame.
            if (iHandler.mouseScroll() > 0 || (gState.Buttons.RightShoulder == ButtonState.Pressed && Runtime.last_gState.Buttons.RightShoulder != ButtonState.Pressed))
            {
                Runtime.player.switchWeapon(false, false);
            }
            else
                if (iHandler.mouseScroll() < 0 || (gState.Buttons.LeftShoulder == ButtonState.Pressed && Runtime.last_gState.Buttons.LeftShoulder != ButtonState.Pressed))
            {
                Runtime.player.switchWeapon(true, false);
            }
            // The press plays one cue; the flashlight state only flips on release, which plays a
            // second cue.
            if (iHandler.wasPressed(Runtime.controls.flashlight))
            {
                Runtime.soundBank.PlayCue("flashlight");
            }
            if (iHandler.wasReleased(Runtime.controls.flashlight))
            {
                Runtime.player.isFLon = !Runtime.player.isFLon;
                Runtime.soundBank.PlayCue("flashlight2");
            }
            // The loop keeps the inventory of the nearest stash, but only if that stash is under
            // 100 units away; otherwise it stays null and the trade screen still opens with no
            // stash.
            if (iHandler.wasPressed(Runtime.controls.inventory))
            {
                Inventory nearStashInventory = null;
                //jos on lähellä kassaa, anna se..
                double shortest_distance = 999999;
                foreach (ItemStash stash in Runtime.stashit)
                {
                    double new_dist = MathRoutines.getDistance(Runtime.player.position, stash.position);
                    if (new_dist < shortest_distance)
                    {
                        shortest_distance = new_dist;
                        if (shortest_distance < 100)
                        {
                            nearStashInventory = stash.inventaario;
                        }
                    }
                }
                Runtime.runInstance(new Instances.TradeScreen(nearStashInventory, false));
            }

            if (iHandler.wasPressed(Keys.H))
            {
                Runtime.runInstance(new Instances.HowtoPlay());
            }
            // The action key only works while Runtime.onKeyPress holds something to activate.
            if (iHandler.wasPressed(Runtime.controls.action) && Runtime.onKeyPress != null)
            {
               Runtime.onKeyPress.activate();
            }
            // Stored after the shoulder checks so next frame can detect new presses.
            Runtime.last_gState = gState;
            // Keeps the camera zoom within 0.1 to 5.
            if (Runtime.cam.zoomLevel < 0.1f)
                Runtime.cam.zoomLevel = 0.1f;
            if (Runtime.cam.zoomLevel > 5f)
                Runtime.cam.zoomLevel = 5f;
        }
        #endregion
        #region Draw

        /// <summary>
        /// Saves the current render target and depth buffer, draws the world into renderTarget with
        /// lightingFX, restores both, and returns the rendered texture; with effects off only
        /// ambient passes are used, while with effects on stencil shadows, normal-mapped and
        /// point-light passes are layered in a fixed order.
        /// </summary>
        private Texture2D renderScene()
        {
            RenderTarget2D tempTarget = (RenderTarget2D)graphics.GraphicsDevice.GetRenderTarget(0);
            DepthStencilBuffer tempBuffer = graphics.GraphicsDevice.DepthStencilBuffer;


            graphics.GraphicsDevice.DepthStencilBuffer = zStencilBuffer;
            graphics.GraphicsDevice.SetRenderTarget(0, renderTarget);
            // Colour is cleared to black, depth to 1 and stencil to 1 before anything is drawn.
            graphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer | ClearOptions.Stencil | ClearOptions.Target, Color.Black, 1, 1);
           
            // Recomputed every frame because the camera's view matrix changes.
            lightingFX.Parameters["xWorldViewProjection"].SetValue(worldMatrix * Runtime.cam.viewMatrix * projectionMatrix);
            
            // Every pass below must Begin and End between this Begin and the lightingFX.End near
            // the end of this method.
            lightingFX.Begin();
            graphics.GraphicsDevice.VertexDeclaration = texturedVertexDeclaration;

            graphics.GraphicsDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
            // Without effects, four lists get one ambient pass each; esteList is only drawn in the
            // effects branch.
            if (!Runtime.useFX)
            {
                pass = lightingFX.CurrentTechnique.Passes["PassAmbient"];
                pass.Begin();
                Runtime.groundList.draw(lightingFX, false);
                Runtime.ihqList.draw(lightingFX, false);
                Runtime.wallList.draw(lightingFX, false);
                Runtime.roofList.draw(lightingFX,false);
                pass.End();
            }
            else
            {
                // The stencil shadow setup is skipped unless the flashlight is on or gunFlash is
                // above 1.
                bool swshadows = Runtime.player.isFLon || Runtime.gunFlash > 1;
                if (swshadows)
                    drawStencil();

                lightingFX.Parameters["xLightPos"].SetArrayRange(0, Runtime.maxLights);

                // Depth testing and writing are off for the floor layers, so ground, ihq and este
                // draw purely in call order.
                graphics.GraphicsDevice.RenderState.DepthBufferEnable = false;
                graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;

                drawWithShadows(Runtime.groundList, swshadows,true);
                drawWithShadows(Runtime.ihqList, swshadows, true);
                drawWithoutShadows(Runtime.esteList, swshadows, true);

                graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;


                // Walls use a reference stencil of 1 and later objects 0; drawWithShadows compares
                // this value against the counts drawStencil left in the buffer.
                graphics.GraphicsDevice.RenderState.ReferenceStencil = 1;
                drawWithShadows(Runtime.wallList, swshadows, false);
                graphics.GraphicsDevice.RenderState.ReferenceStencil = 0;
                // Corpses, stashes and other items are depth tested but do not write depth.
                graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
                // Point-light arrays are uploaded here, so the object draws that follow use this
                // frame's nearLights.
                setLights();
                drawWithShadows(swshadows, true, Runtime.ruumiit, Runtime.stashit, Runtime.muut_asiat);
                graphics.GraphicsDevice.RenderState.ReferenceStencil = 1;
                // Only zombies in a 40×40 area around the camera's look-at point are drawn.
                drawWithShadows(swshadows, false, Runtime.player, Runtime.zGrid.GetZombiesByArea(Runtime.cam.lookAt, 40, 40), Runtime.anims);
                graphics.GraphicsDevice.RenderState.ReferenceStencil = 0;
                graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
                //Nämä piirretään aina, ennen katonpiirtoa
                drawRoofs();

                
            }
            // Laser sight and rounds are drawn depth tested without writing depth, with ambient
            // forced to 1.8 so they stand out; the saved ambient is put back afterwards.
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
            pass = lightingFX.CurrentTechnique.Passes["PassAmbient"];
            float amb = lightingFX.Parameters["xAmbient"].GetValueSingle();
            lightingFX.Parameters["xAmbient"].SetValue(1.8f);
            // CommitChanges is needed because the effect is already begun when the ambient value
            // changes.
            lightingFX.CommitChanges();
            pass.Begin();
            if (Runtime.player.lSight.started())
                Runtime.player.lSight.Draw(lightingFX);

            foreach (Round round in Runtime.laakit)
            {
                round.Draw(lightingFX);
            }
            pass.End();
            lightingFX.Parameters["xAmbient"].SetValue(amb);

            // Particles use the alpha pass and are only drawn within 800 units of the player.
            pass = lightingFX.CurrentTechnique.Passes["PassAlpha"];
            pass.Begin();

            foreach (Zombie.particles.ParticleSystem ps in Runtime.particleSystems)
            {
                if (MathRoutines.circleContainsPoint(Runtime.player.position, 800f, ps.getPos()))
                    ps.Draw(lightingFX);
            }
            pass.End();
            lightingFX.End();
             

            // The target is unset before GetTexture, because XNA only gives back a render target's
            // contents once it is no longer bound.
            graphics.GraphicsDevice.SetRenderTarget(0, tempTarget);
            graphics.GraphicsDevice.DepthStencilBuffer = tempBuffer;
            
            //renderin pistäminen toiseen tekstuuriin:
            return renderTarget.GetTexture();
        }

        /// <summary>
        /// Builds the stencil mask: with colour writes and depth testing off and culling disabled,
        /// every wall, este or character triangle drawn with "PassDark" increments the stencil,
        /// then a quad around the player drawn with "PassDarkLamppu" decrements it; the render
        /// state is put back to what drawWithShadows expects.
        /// </summary>
        private void drawStencil()
        {
            graphics.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.None;
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = false;
            graphics.GraphicsDevice.RenderState.StencilEnable = true;
            graphics.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Always;
            graphics.GraphicsDevice.RenderState.ReferenceStencil = 0;
            graphics.GraphicsDevice.RenderState.StencilPass = StencilOperation.Increment;
            CullMode oldMode = graphics.GraphicsDevice.RenderState.CullMode;
            // Both faces must count, so culling is turned off and restored from oldMode
            // afterwards.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.None;

            
            pass = lightingFX.CurrentTechnique.Passes["PassDark"];
            pass.Begin();
            //Piirretään seinät. Samalla kolmiolistalla ekstrudoidaan ne. Nyt seinien alueilla stencil on 1.
            Runtime.wallList.draw(lightingFX, false);
            //Taulunikin aiheuttaa varjoa..
            Runtime.esteList.draw(lightingFX, false);
            //Missä näy seinät, jos seinistä piirretään lamppskan varjot, saadaan
            //stencil 2 sinne..
            drawCharacterShadows();
            pass.End();

            // vec is the flashlight facing scaled to length 10 and vec2 is perpendicular to it, so
            // the multipliers below are one tenth of the distances.
            VertexPositionColor[] verts = new VertexPositionColor[4];
            Vector2 vec = MathRoutines.getComponentsByRotation(Runtime.player.FLrotation);
            Vector2 vec2 = new Vector2(-vec.Y, vec.X);
            vec *= 10;
            vec2 *= 10;
            // With the flashlight on, the far corners are 4500 units ahead and 3500 to each side;
            // off, they are 1800 ahead and 1500 to each side.
            if (Runtime.player.isFLon)
            {
                verts[0].Position = Routines.toV3(Runtime.player.position + vec * 450 + vec2 * 350);
                verts[1].Position = Routines.toV3(Runtime.player.position + vec * 450 - vec2 * 350);
            }
            else
            {
                verts[0].Position = Routines.toV3(Runtime.player.position + vec * 150 * 1.2f + vec2 * 150);
                verts[1].Position = Routines.toV3(Runtime.player.position + vec * 150 * 1.2f - vec2 * 150);
            }
           
            // During a gun flash, the near corners reach 1500 units behind the player; otherwise
            // they sit 700 units to each side of the player.
            if (Runtime.gunFlash > 0)
            {
                verts[2].Position = Routines.toV3(Runtime.player.position - vec * 150 - vec2 * 150);
                verts[3].Position = Routines.toV3(Runtime.player.position - vec * 150 + vec2 * 150);
            }
            else
            {
                verts[2].Position = Routines.toV3(Runtime.player.position - vec2 * 70);
                verts[3].Position = Routines.toV3(Runtime.player.position + vec2 * 70);
            }
            //f-lamppu-poly
            verts[0].Color.R = verts[3].Color.R = 0;
            // Each corner gets its own R/G pair of 0 or 1: corner 0 (0, 0), corner 1 (1, 0),
            // corner 2 (1, 1), corner 3 (0, 1).
            verts[0].Color.G = verts[1].Color.G = 0;
            verts[1].Color.R = verts[2].Color.R = 1;
            verts[2].Color.G = verts[3].Color.G = 1;
            for (int i = 0; i < 4; i++)
            {
                // All corners are flattened to Z 3 with full alpha.
                verts[i].Position.Z = 3;
                verts[i].Color.A = 255;
            }
            //Missä on stencil-arvo 1 (eli seinät..) ->pistetään taskulamppu
            graphics.GraphicsDevice.RenderState.StencilPass = StencilOperation.Decrement;
            pass = lightingFX.CurrentTechnique.Passes["PassDarkLamppu"];
            pass.Begin();
            // Four vertices as a fan with two primitives form the triangles 0-1-2 and 0-2-3, one
            // quad.
            graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleFan, verts, 0, 2);
            pass.End();
            graphics.GraphicsDevice.RenderState.CullMode = oldMode;
            graphics.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.All; //uusiks..
            graphics.GraphicsDevice.RenderState.StencilEnable = false;
            // Comparison GreaterEqual with Keep is the state drawWithShadows enables the stencil
            // with, and stencil testing is left disabled until then.
            graphics.GraphicsDevice.RenderState.StencilFunction = CompareFunction.GreaterEqual;
            graphics.GraphicsDevice.RenderState.StencilPass = StencilOperation.Keep;

            
        }

        /// <summary>
        /// Fills all Runtime.maxLights shader slots: with 8 slots and 3 near lights, slots 0–2 get
        /// those lights and 3–7 get position and power 0. When nearLights is empty, the slots keep
        /// whatever the last call wrote.
        /// </summary>
        private void setLights()
        {
            if (Runtime.nearLights.Length > 0)
            {
                for (int i = 0; i < Runtime.maxLights; i++)
                {
                    if (i < Runtime.nearLights.Length)
                    {
                        lightingFX.Parameters["xLightPos"].Elements[i].SetValue(Runtime.nearLights[i].position);
                        lightingFX.Parameters["xLightPower"].Elements[i].SetValue(Runtime.nearLights[i].power);
                    }
                    else
                    {
                        lightingFX.Parameters["xLightPos"].Elements[i].SetValue(0);
                        lightingFX.Parameters["xLightPower"].Elements[i].SetValue(0);
                    }
                }
            }
        }

        /// <summary>
        /// Piirretään kaikki listan oliot varjoefektillä.
        /// </summary>
        /// <param name="lista"></param>
        /// <param name="useFX"></param>
        private void drawWithShadows(IDrawable lista, bool useFX, bool nmap)
        {
            // Wraps the single list in the params form.
            drawWithShadows(useFX, nmap, lista);
        }
        /// <summary>
        /// Same pass choice as drawWithShadows but without touching the stencil: an ambient or
        /// flashlight-ambient pass, then a point-light pass that draws the list again with true,
        /// only when lights are on.
        /// </summary>
        private void drawWithoutShadows(IDrawable lista, bool useFX, bool nmap)
        {
            graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            if (useFX)
            {
                if (nmap)
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassNMapLamppuAmbient"];
                }
                else
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassLamppuAmbient"];
                }
            }
            else
            {
                pass = lightingFX.CurrentTechnique.Passes["PassAmbient"];
            }
            pass.Begin();
            lista.draw(lightingFX, false);
            pass.End();
            if (Runtime.lightsOn())
            {
                if (nmap)
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassNMapValot"];
                }
                else
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassValot"];
                }
                pass.Begin();
                lista.draw(lightingFX, true);
                pass.End();
            }
        }

        /// <summary>
        /// With effects on, the flashlight-ambient pass draws where the stencil test passes with
        /// the current function (GreaterEqual after drawStencil). The function then flips to Less,
        /// its complement, so the plain ambient pass fills the remaining area. The point-light pass
        /// runs afterwards with the stencil off, only if lights are on.
        /// </summary>
        private void drawWithShadows(bool useFX, bool nmap, params IDrawable[] listat)
        {
            if (useFX)
            {
                graphics.GraphicsDevice.RenderState.StencilEnable = true;
                graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
                if (nmap)
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassNMapLamppuAmbient"];
                }
                else
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassLamppuAmbient"];
                }
                pass.Begin();
                foreach (IDrawable objekti in listat)
                {
                    objekti.draw(lightingFX, false);
                }
                pass.End();

                // Less passes exactly where the earlier GreaterEqual test failed, giving dark
                // ambient shading outside the lit region.
                graphics.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Less; //taulun ulkonäkeläpi
            }

            pass = lightingFX.CurrentTechnique.Passes["PassAmbient"];
            pass.Begin();
            foreach (IDrawable objekti in listat)
            {
                objekti.draw(lightingFX,false);
            }
            pass.End();

            // Put back to GreaterEqual and disabled, so the next call starts from the same stencil
            // state.
            graphics.GraphicsDevice.RenderState.StencilFunction = CompareFunction.GreaterEqual;
            graphics.GraphicsDevice.RenderState.StencilEnable = false;

            if (Runtime.lightsOn())
            {
                if(nmap)
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassNMapValot"];
                }
                else
                {
                    pass = lightingFX.CurrentTechnique.Passes["PassValot"];
                }
                pass.Begin();
                
                foreach (IDrawable objekti in listat)
                {
                    objekti.draw(lightingFX,true);
                }
                pass.End();
            }
        }

        /// <summary>
        /// Roofs get only the ambient pass and are drawn after depth testing is restored, so they
        /// cover what lies beneath them.
        /// </summary>
        private void drawRoofs()
        {
            pass = lightingFX.CurrentTechnique.Passes["PassAmbient"];
            pass.Begin();
            Runtime.roofList.draw(lightingFX,false);
            pass.End();
        }

        /// <summary>
        /// Called while "PassDark" is active in drawStencil, so zombies in a 30×30 area add to the
        /// stencil count without writing depth.
        /// </summary>
        private void drawCharacterShadows()
        {
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
            List<Enemy> zlist = Runtime.zGrid.GetZombiesByArea(Runtime.cam.lookAt, 30, 30);
            foreach (Enemy s in zlist)
                s.Draw(lightingFX);
        }

        private void drawHUD()
        {
            // SaveStateMode.SaveState restores the device's render state at End, so the sprite
            // batch does not disturb the 3D state set in SetUpGraphics.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            if (showDebug)
            {
                spriteBatch.DrawString(fontti, "FPS:" + Runtime.FPSresult + " UpdateRate:" + Runtime.UPDresult + 
                    "\n\nZombie count: " + Runtime.zombies.Count +
                    "\nLaskuri: " + Runtime.laskuri +
                    "\nRandom debug: " + debug +
                    "\n\nWalking on tile: " + Runtime.getTileByCoords(Runtime.player.position) +
                    "penetrable: " + Routines.PointIsPenetrable(Runtime.player.position) + 
                    "\nCamera: \n position: " + Runtime.cam.position + "\n  rotation: " + Runtime.cam.rotation + 
                    "\n  Zoomlevel: " + Runtime.cam.zoomLevel +
                    "\n\nTime: " + Runtime.clock.ToString() +
                    "\n\nScore: " + Runtime.player.score.ToString(), 
                    new Vector2(debugTextPoint.X * piirtoAlue.Width, debugTextPoint.Y * piirtoAlue.Height), Color.SaddleBrown);
            }
            // spriteBatch is the same object as Runtime.sBatchi, assigned in LoadContent.
            Runtime.OnScreenText.draw();

            if (Runtime.onKeyPress != null)
            {
                spriteBatch.DrawString(Runtime.fonttiIsompi, Runtime.onKeyPress.aPrompt + " (" + Runtime.controls.action + ")", activateTextPiste, Color.SaddleBrown);
            }

            // White means a ready weapon; yellow marks reloading and red an empty weapon.
            Color color = Color.White;
            //health bar
            spriteBatch.Draw(Runtime.player.damPic, new Vector2(10,Runtime.screenHeight - Runtime.player.damPic.Height) , Color.White);
            //Kompassi/kello yms...
            //kuvat:
            Rectangle wepRec = new Rectangle(Runtime.screenWidth - 150, Runtime.screenHeight - 20, 140, 140);
            // Weapon icons stack upward 90 pixels apart from screenHeight - 20; the selected one
            // shifts 65 left, then 45 back, so with width 1024 the base X 874 becomes 809 for the
            // selected icon and 854 for every icon after it.
            for (int i = 0; i < Runtime.player.weapons.Count; i++)
            {
                wepRec.Y -= 90;
                if (i == Runtime.player.selectedWeapon)
                {
                    wepRec.X -= 65;
                    if (Runtime.player.weapons[i].reloading)
                    {
                        spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, Color.Yellow);
                    }
                    else
                    {
                        if (Runtime.player.weapons[Runtime.player.selectedWeapon].getAmmo() > 0)
                            spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, color);
                        else
                            spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, Color.Red);
                    }
                    // Text shows "Reloading...", the rounds left in the magazine, nothing for an
                    // empty Mine, or the reload key hint.
                    int shotsInThisMag = Runtime.player.weapons[Runtime.player.selectedWeapon].shotsInThisMag;
                    string ammoText;
                    if (Runtime.player.weapons[Runtime.player.selectedWeapon].reloading)
                        ammoText = "Reloading...";
                    else
                        if (shotsInThisMag > 0)
                            ammoText = "x" + shotsInThisMag;
                        else
                            if (Runtime.player.weapons[Runtime.player.selectedWeapon] is Mine)
                                ammoText = "";
                            else
                                ammoText = Runtime.controls.reload + " to reload";
                    // Drawn twice, black and then white one pixel lower right, for a shadowed
                    // label.
                    spriteBatch.DrawString(fontti, ammoText, new Vector2(wepRec.X, wepRec.Y + wepRec.Height - 50), Color.Black);
                    spriteBatch.DrawString(fontti, ammoText, new Vector2(wepRec.X + 1, wepRec.Y + wepRec.Height - 49), Color.White);
                    wepRec.X += 45;
                }
                else
                {
                    if (Runtime.player.weapons[i].reloading)
                    {
                        spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, Color.Yellow);
                    }
                     else if (Runtime.player.weapons[i].getAmmo() > 0)
                        spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, color);
                    else
                        spriteBatch.Draw(Runtime.player.weapons[i].sprite, wepRec, Color.Red);
                }
            }
            // The compass turns opposite to the player's rotation around its centre, at 70% scale
            // in the top-right corner.
            spriteBatch.Draw(kompassiKuva, new Vector2(Runtime.screenWidth - 50, 50),
                null, 
                color,
                -Runtime.player.rotation, new Vector2(kompassiKuva.Width / 2, kompassiKuva.Height / 2), .7f, SpriteEffects.None, 0);
            Runtime.clock.DrawAnalogClockFace(new Vector2(Runtime.screenWidth-145, 55), 0.7f);

            // In survival mode the score is also shown large at the top-left.
            if(Runtime.survival)
                spriteBatch.DrawString(Runtime.fonttiIsompi, "Score: " + Runtime.player.score.ToString(), Vector2.Zero, Color.SandyBrown);
            spriteBatch.End();
        }

        /// <summary>
        /// Metodi gameloopin piirrosta varten.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Any exception while drawing goes to exceptionHandler.handle.
            try
            {
                // While instances are on the stack, neither the world, the HUD nor base.Draw is
                // drawn from here.
                if (Runtime.InstanceStack.Count > 0)
                {
                    return;
                }
                //fps-juttuhommelit:
                Runtime.FPS++;
                // Counts frames per changing seconds component, the same way Update counts
                // updates.
                if (Runtime.last_FPS_read.Seconds != gameTime.TotalRealTime.Seconds)
                {
                    Runtime.FPSresult = Runtime.FPS;
                    Runtime.FPS = 0;
                    Runtime.last_FPS_read = gameTime.TotalRealTime;
                }

                graphics.GraphicsDevice.Clear(Color.Black); //Tyhjennetään grafiikkalaite, eli estetään haamutähkimistä heilumasta...
                // Reset before rendering so the debug overlay shows the value from this frame's
                // scene draw.
                Runtime.laskuri = 0; //putsataan laskuri tälläseksenki..
                
                // renderScene restores the previous render target, so the calls below draw to the
                // back buffer.
                Runtime.sceneNow = renderScene(); //nyt aiemmin piirretty scene toiseen tekstuuriin..

                postFX.Begin();
                EffectPass currentPass = ConfigPostProcess();
                //nyt piirretään scene+postprocess
                spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                currentPass.Begin();

                spriteBatch.Draw(Runtime.sceneNow, piirtoAlue, Color.White);
                currentPass.End();
                spriteBatch.End();
                postFX.End();

               // The HUD is drawn after the post-process pass, so vision effects never apply to
               // it.
               drawHUD();
                
                base.Draw(gameTime);
            }
            catch (Exception e)
            {
                exceptionHandler.handle(e);
            }
        }
        
        #endregion
    }
}
