/*
 * Holds the game's global state in one static class: settings, the current map's entity lists,
 * audio, input, the instance stack and the per-frame update routines. The static constructor sets
 * defaults and opens the audio files; Initialize builds a new camera, player and starting
 * inventory; StartMap replaces every per-map list and loads the map; startCampaign runs Initialize
 * before queueing the campaign's entry script. The per-frame routines walk their lists and drop
 * finished entries in place. Writing elapsedTime advances the game clock and the score only while
 * no instance is on the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Zombie
{
    public static class Runtime
    {
        public const int tileSize = 50;
        public const int animCount = 50;
        public const int maxCorpses = 40;
        public const bool mouseMove = true;

        static public Random noppa { get; private set; }
        static public ItemFactory itemFactory { get; set; }
        static public int laskuri { get; set; }
        static public string playerName { get; set; }

        static private double tElapsedTime;
        static public double elapsedTime
        {
            get
            {
                return tElapsedTime;
            }
            set
            {
                // Score rises by 10 for each whole second crossed: a total of 4.9 plus 0.2 becomes
                // 5.1, the truncated value goes from 4 to 5, and 10 points are added. The frame
                // delta is stored even when the total is not advanced.
                int beforeElapseTime = (int)elapsedTotalTime; //a whole second

                if (InstanceStack.Count == 0)
                {
                    elapsedTotalTime += value;
                    clock.Update(value);
                }
                
                int kuluneetSekunnit = (int)elapsedTotalTime - beforeElapseTime; // the "whole second" now.

                if (kuluneetSekunnit > 0) //add score, as a moment has passed
                {
                    player.score += kuluneetSekunnit * 10;
                }

                tElapsedTime = value;
            }
        }
        static public double elapsedTotalTime { get; set; }
        static public float slowTimer { get; set; }
        static public Texture2D loadscreen;
        static public Stack<Instance> InstanceStack { get; set; }
        static public Texture2D sceneNow { get; set; }
        static public Texture2D lastScene { get; set; }

        static public GraphicsDevice gDevice { get; set; }
        static public SpriteBatch sBatchi { get; set; }
        static public SpriteFont fontti { get; set; }
        static public SpriteFont fonttiIsompi { get; set; }
        static public OST OnScreenText { get; private set; }
        static public string selectedMap;
        static public string campaignFolder { get; set; }
        static public string currentMapFile { get; set; }
        static public bool godMode { get; set; }
        static public bool unlimitedAmmo { get; set; }
	    static public bool survival { get; set; }
    
        static public float valolisa { get; set; }
        static public float gunFlash { get; set; }

        static public List<Light> lights { get; set; }
        static public Light[] nearLights { get; set; }
        static public int maxLights { get; set; }
        static public float auringonvalo { get; set; }

        static public Clock clock { get; set; }

	    static public List<ScriptReader> pendingScripts { get; set; }
	    static public Dictionary<string, double> userVariables { get; set; }
	    static public Dictionary<string, Character> userObjects { get; set; }

    	
	    static public int FPS { get; set; }
	    static public int FPSresult { get; set; }
	    static public TimeSpan last_FPS_read { get; set; }
	    static public int UPD { get; set; }
	    static public int UPDresult { get; set; }
	    static public TimeSpan last_UPD_read { get; set; }

	
	    static public int screenWidth { get; set; }
	    static public int screenHeight { get; set; }
	    static public bool fullScreen { get; set; }
	    static public bool useFX { get; set; }
	    static public bool useVSync { get; set; }
	    static public int limitFPS { get; set; }
	    static public Vector2 screenCenter { get; set; }

	    static public TerrainRectIList groundList { get; set; }
	    static public TerrainRectIList wallList { get; set; }
	    static public TerrainRectIList roofList { get; set; }
	    static public TerrainRectIList ihqList { get; set; }
	    static public TerrainRectIList esteList { get; set; }

	    static public List<particles.ParticleSystem> particleSystems { get; set; }

	    static public AudioListener audioListener = new AudioListener();
	    static public double time_since_spawn { get; set; }
	    static public double spawnRate { get; set; }
	    // input	
	    static public KeyMapping controls { get; set; }
	    static public float mouseSensitivity { get; set; }
	    static public MouseState last_mState { get; set; }
        static public GamePadState last_gState { get; set; }
	    static public bool mouseCapture { get; set; }
	    static public Keys aimKey { get; set; }
	    static public Keys fireKey { get; set; }
	    static public Keys reloadKey { get; set; }

	
	    static public Player player { get; set; }
	    static public Camera cam { get; set; }	
	    static public DrawableList<Enemy> zombies { get; set; }
	    static public Queue<Enemy> addQueue { get; set; }
        static public enemyGrid zGrid { get; set; }
	    static public DrawableList<DrawableThing> ruumiit { get; set; }
	    static public DrawableList<DrawableThing> muut_asiat { get; set; }
	    static public DrawableList<ItemStash> stashit { get; set; }
	    static public List<Trigger> trigut { get; set; }
	    static public Trigger onKeyPress {get; set;}
	    static public List<Round> laakit { get; set; }

	    static public DrawableList<DrawableAnimation> anims { get; set; }

        static public Map kartta { get; private set; }
        static public HighScore tHighScore { get; private set; }
	    static public AudioEngine audioEngine { get; private set; }
        static public SoundBank soundBank { get; private set; }
	    static public WaveBank waveBank { get; private set; }
	    static public WaveBank musicBank { get; private set; }

	    static Runtime()
	    {
		    controls = new KeyMapping();
		    noppa = new Random();
		    InstanceStack = new Stack<Instance>();

		    auringonvalo = 0.1f;
            maxLights = 5;

		    screenWidth = 1024;
		    screenHeight = 768;
		    fullScreen = false;
            useFX = true;
            limitFPS = 0;

            // Integer division gives (512, 384); this value is set only here, so later changes to
            // screenWidth or screenHeight do not move it.
            screenCenter = new Vector2( screenWidth / 2, screenHeight / 2);

		    time_since_spawn = 0;
		    spawnRate = 2; // otherwise zombies spawn seconds after the map is drawn

		    godMode = false;
		    unlimitedAmmo = false;

		    OnScreenText = new OST();

		    mouseSensitivity = 0.002f;

		    survival = false;

		    ScriptReader.scriptCache = new Dictionary<string, string[]>();
		    userVariables = new Dictionary<string, double>();

		    currentMapFile = "";
            tHighScore = new HighScore();
                       
            // get audio setup going
            audioEngine = new AudioEngine("Content\\Audio\\zombie-audio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            musicBank = new WaveBank(audioEngine, "Content\\Audio\\Music.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");
            audioListener.Up = new Vector3(0, 0, 1);
            playerName = "Anoymous";
        }


	

	    static public void Initialize()
	    {
		    // Each call replaces the clock, camera and player, so the starting inventory below
		    // goes to a fresh player.
		    clock = new Clock();
		    survival = false;

		    cam = new Camera();
		    cam.positionOnScreen = new Vector2(screenWidth / 2, screenHeight - 100);
		    cam.position = new Vector2(500, 500);
		    cam.zoomLevel = 1.0f;

		    pendingScripts = new List<ScriptReader>();
		
		    player = new Player(Loaded.playertex);

		    anims = new DrawableList<DrawableAnimation>();
		    // Fills the list with animCount blank animations; updateAnimations removes any that
		    // report they have not started.
		    for (int i = 0; i < animCount; i++)
		    {
			    anims.Add(new DrawableAnimation());
		    }

		    player.Inventaario.add(new item_green_herb());
		    player.Inventaario.add(new Pistol());
		    ItemStack pistoliammus = new ItemStack(new item_9mm_ammo(), 200);
		    player.Inventaario.add(pistoliammus);

            playMusic();
        }

	    static public void startCampaign(string nimi)
	    {
		    // Initialize must run first because it creates the pendingScripts list that runScript
		    // appends to, and campaignFolder must be set before the script path is built from it.
		    Initialize();
		    campaignFolder = Path.Combine(StorageContainer.TitleLocation, "Content\\campaigns\\" + nimi);
		    runScript("entry.zsf");
	    }

	    static public void StartMap(string nimi, string aloituspiste)
	    {
		    auringonvalo = 0.8f;
		    currentMapFile = nimi;

		    lights = new List<Light>();
		    zombies = new DrawableList<Enemy>();
		    ruumiit = new DrawableList<DrawableThing>();
		    laakit = new List<Round>();
		    pendingScripts = new List<ScriptReader>();
		    trigut = new List<Trigger>();
            onKeyPress = null;
			

		    muut_asiat = new DrawableList<DrawableThing>();
		    addQueue = new Queue<Enemy>();
		    stashit = new DrawableList<ItemStash>();
		    particleSystems = new List<particles.ParticleSystem>();
            // A new empty instance stack means any open screen is dropped and the elapsedTime
            // setter starts advancing the clock.
            InstanceStack = new Stack<Instance>();
		    userObjects = new Dictionary<string, Character>();
            
            
	    	// userObjects was created just above, so this check finds no key and both entries are
	    	// added, with the zombies entry holding null.
	    	if(!userObjects.ContainsKey("hero")){
                userObjects.Add("hero", player);
                userObjects.Add("zombies", null);
            }
            else
            {
                userObjects["hero"] = player;
            }
	    	
		    pendingScripts = new List<ScriptReader>();
		    trigut = new List<Trigger>();

		    // The map is loaded after all lists exist; a null start point leaves the player where
		    // it was.
		    kartta = new Map(nimi);
		    if (aloituspiste != null) // gotta have it to know where to put the player
			    player.setPos(kartta.getInsertionPoint(aloituspiste));
	    }

	    static public void runScript(string file)
	    {
		    pendingScripts.Add(new ScriptReader(campaignFolder + "\\" + file));
	    }

	    static public void addRound(Vector2 pos, float rotation, double vahinko, int penetraatio, int nopeus, int rajahdus, Texture2D kuva)
	    {
		    laakit.Add(new Round(pos, rotation, vahinko, penetraatio, nopeus, rajahdus, kuva));
	    }

        static public void addZombie(string laatu, Vector2 paikka)
        {
            // Positions off the map are dropped without any message.
            if (!Routines.pointIsOnMap(paikka)) return;

            zombies.Add(ItemFactory.StringToEnemy(laatu));
            // The new enemy is the last element, so its position is set through that index.
            zombies[zombies.Count - 1].setPos(paikka);
        }

        static public void removeZombie(Enemy zompi)
        {
            zombies.Remove(zompi);
            zGrid.remove(zompi);
        }

	    static public void addAnimation(Animation ani, Vector2 paikka, float kulma)
	    {
		    DrawableAnimation piirrettava = new DrawableAnimation(new Animation(ani, null), paikka); // construct the animation to a wrapper and add it to the queue
            piirrettava.rotation = kulma; //add rotation
            anims.Add(piirrettava);
	    }

	    static public void addNPC(int xPos, int yPos, Animation anim, string skripti, float kulma)
	    {
		    trigut.Add(new Trigger(xPos - 45, yPos - 45, 90, 90, skripti, true, "Talk"));
		    addAnimation(anim, new Vector2(xPos, yPos), kulma);
	    }

	    static public void moveRounds()
	    {
		    // handle all rounds
		    for (int i = 0; i < laakit.Count; i++)
		    {
			    // After RemoveAt the next round shifts into slot i, so i is stepped back to visit
			    // it.
			    if (!laakit[i].Move())
			    {
				    laakit.RemoveAt(i);
				    i--;
			    }
		    }
	    }
	
	    static public void moveZombies()
	    {
            // flush zombie-sights
            List<Enemy> view = zGrid.GetZombiesByCircle(player.position, 300);
            foreach (Enemy c in view)
            {
                c.CheckView();
            }

            // handle zombies
            List<Enemy> poistojonoZombit = new List<Enemy>();

            foreach (Enemy c in zombies)
            {
                // Enemies with no hp that still exist are neither moved nor removed here; only
                // those whose exists flag is false leave the list and the grid.
                if (c.hp > 0 && c.exists)
                {
                    c.Move();
                }
                else
                {
                    poistojonoZombit.Add(c);
                }
            }

            foreach (Enemy c in poistojonoZombit) // Strange behavior happens when deleting the instance in foreach -loop.
            {
                if (!c.exists)
                {
                    zombies.Remove(c);
                    zGrid.remove(c);
                }
            }

            // append the ones that have been bited to the game.
            while(addQueue.Count > 0)
            {
                zombies.Add(addQueue.Dequeue());
            }
	    }

	    static public void makeAINoise(Vector2 sourcePos, double loudness)
	    {
            // Loudness serves as the search radius, so a louder noise reaches enemies farther
            // away.
            List<Enemy> ears = zGrid.GetZombiesByCircle(sourcePos, loudness);
            foreach(Enemy z in ears){
					z.hearNoise(sourcePos, loudness);
			}
		    // test only those zombies that are within the event's general awareness.
            // by using the zombie-grid, the overall reaction of event should be very fast (only a few objects are compared)
	    }

	    static public void updateAnimations(int milliseconds)
	    {
	        foreach (Enemy e in zombies)
	        {
	            if (e.exists)
	            {
	                e.updateAnimation();
	            }
	        }

	        // remove/update animation tasks
	        for (int i = 0; i < anims.Count; i++)
	        {
	            // remove if animation is done
	            if (anims[i].started())
	            {
	                anims[i].updateFrame();
	            }
	            else
	            {
	                anims.RemoveAt(i);
	                i--;
	            }
	        }
	    }

	    static public void checkTriggers()
	    {
		    for (int i = 0; i < trigut.Count; i++)
		    {
			    // A trigger whose check returns true is removed, so each one fires at most once.
			    if (trigut[i].check())
			    {
                    trigut.Remove(trigut[i]);
                    i--;                      // i = the very same spot 
			    }
		    }
	    }

	    static public void UpdateEffects()
	    {
		    // muzzleflash
		    if (gunFlash > 5f)
		    {
			    // The flash falls by 900 per second, truncated per call: a 0.016 s frame takes off
			    // 14. Once it reaches 5 or less it snaps to 0.
			    gunFlash -= (int)(30 * 30 * elapsedTime);
			
			    if (gunFlash <= 5f) gunFlash = 0;
		    }
		    else
		    {
			    gunFlash = 0f;
		    }

		    // handlight
		    if (valolisa > 0)
		    { 
			    // The hand light fades linearly at 1.4 per second and is clamped at 0.
			    valolisa -= 1.4f * (float)elapsedTime;
		    }
		    else
		    {
			    valolisa = 0;
		    }

		    if (valolisa < 0)
			    valolisa = 0;

		    // player vision
		    if (player.visionBlur > 0)
				player.visionBlur -= player.visionBlur / 5 * (float)elapsedTime;
		    else
			    player.visionBlur = 0;

		    if (player.visionWave > 0)
			    player.visionWave -= 0.001f * (float)elapsedTime;
		    else
			    player.visionWave = 0;

		    if (player.visionRed > 0)
			    player.visionRed -= player.visionRed / 2 * (float)elapsedTime;
		    else
			    player.visionRed = 0;
	    }

	    static public void updateScripts()
	    {
		    for (int i = 0; i < pendingScripts.Count; i++)
		    {
			    pendingScripts[i].update();
			    // The count check keeps the index in range if update shrank or replaced the list;
			    // finished scripts are removed and i stepped back.
			    if (pendingScripts.Count > i && pendingScripts[i].valmis)
			    {
				    pendingScripts.Remove(pendingScripts[i]);
				    i--;
			    }
		    }
	    }

        static public void updateNearLights()
        {
            var allowed = new List<Light>();
            foreach (var l in lights)
            {
                // The light's X is negated before the test. Lights are taken in list order up to
                // maxLights, not sorted by distance.
                if (MathRoutines.circleContainsPoint(cam.position, 2000f, new Vector2(-l.position.X, l.position.Y))) // sadly the X has some mistake with the matrix.
                {
                    if (allowed.Count >= maxLights) break;
                    allowed.Add(l);
                }
                

            }

            nearLights = allowed.ToArray();
        }
	
	    /// <summary>
	    /// Returns the nearest zombie
	    /// </summary>
	    static public Enemy getNearestZombie(Vector2 piste, Round r)
	    {
		    // Starting with a new ZombiPunainen means the result is never null: if no existing
		    // enemy is found outside the round's ignore list, that unplaced enemy is returned.
		    double etaisyys = 999999999;
		    Enemy lahin = new ZombiPunainen();

		    // test worldspace for a good target
		    foreach (Enemy z in zombies)
		    {
			    if (z.exists) {
				    double etaisyysZombiin = MathRoutines.getDistance(z.position, piste);
				    if (etaisyysZombiin < etaisyys && !r.ignoreList.Contains(z.GetHashCode()))
				    {
					    etaisyys = etaisyysZombiin;
					    lahin = z;
				    }
			    }
		    }

		    return lahin;
	    }

	    static public Enemy getNearestZombie(Vector2 piste)
	    {
            

            // Returns null for an empty list, and also when no existing enemy sits in the grid
            // cells that zGrid returns for this point.
            if (zombies.Count == 0) return null; // no reason to test

            
		    double etaisyys = 999999999;
		    Enemy lahin = null;

            List<List<Enemy>> targetZone = zGrid.GetZombies(piste);

            foreach (List<Enemy> reg in targetZone) 
            {
                foreach (Enemy z in reg)
                {
                    if (z.exists)
                    {
                        double etaisyysZombiin = MathRoutines.getDistance(z.position, piste);
                        if (etaisyysZombiin < etaisyys)
                        {
                            etaisyys = etaisyysZombiin;
                            lahin = z;
                        }
                    }
                }
            }

		    return lahin;
	    }


	    static public Vector2 getTileByCoords(Vector2 pos)
	    {
		    // Divides by the 50-pixel tile size and truncates: (120, 75) becomes tile (2, 1).
		    // Truncation goes toward zero, so -30 gives tile 0, not -1.
		    pos /= Runtime.tileSize;
		    pos.X = (int)pos.X;
		    pos.Y = (int)pos.Y;

		    return pos;
	    }

	    public static void print(string teksti)
	    {
		    OnScreenText.Add(teksti);
	    }

	    static public void runInstance(Instance i)
	    {
		    // The newest instance goes on top of the stack.
		    InstanceStack.Push(i);
	    }
        
        static public void playMusic()
        {
            try
            {
                // A missing music cue raises InvalidOperationException, which is turned into a
                // warning so startup continues without music.
                soundBank.PlayCue("music");
            }
            catch (InvalidOperationException)
            {
                Routines.Warning("Music cue wasn't found, not playing then...");
            }
        }

	    static public void terminateInstance(Instance i)
	    {
		    if (InstanceStack.Count == 0) return;

		    // The common case, closing the top instance, is a single pop.
		    if (i == InstanceStack.Peek())
		    {
			    InstanceStack.Pop();
			    return;
		    }

		    Stack<Instance> mahdollisetObjektit = new Stack<Instance>();

		    // Instances above the target are moved to a temporary stack and pushed back
		    // afterwards, so their order is kept. For a stack A, B, C with C on top, removing B
		    // moves C aside, pops B and restores A, C. An instance not in the stack leaves it
		    // unchanged.
		    while (InstanceStack.Count > 0 && InstanceStack.Peek() != i) 
			    mahdollisetObjektit.Push(InstanceStack.Pop());
		    if (InstanceStack.Count > 0)
			    InstanceStack.Pop(); // remove the instance too

		    while (mahdollisetObjektit.Count > 0) 
			    InstanceStack.Push(mahdollisetObjektit.Pop());
	    }

	    static public bool lightsOn()
	    {
		    TimeSpan nyt = clock.getAsTimeSpan();

		    // Lights are on from 21:00 through 05:59; during the 20:00 hour they stay off.
		    if (nyt.Hours > 20)
			    return true;

		    else return clock.getAsTimeSpan().Hours < 6;
	    }

		
		
	

    }
}
