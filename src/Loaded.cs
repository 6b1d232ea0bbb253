/*
 * Holds the game's shared textures and animations in static fields. Touching any member first runs
 * the static constructor. It builds the sprite dictionaries from Program.game.Content, so the game
 * object must already exist. The ground, trash and obstacle dictionaries also fill the shared
 * normalMaps table that TerrainBatch reads. Player textures, effect animations and the enemy
 * animation sets stay null until loadContents is called with a ContentManager. After that, enemies
 * and other objects read them by field name, for example Boner and veikon_luut in the Luut
 * constructor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Zombie
{
    public static class Loaded
    {
        /// <summary>
        /// Enemy animation sets are stored as a struct, so copying a set copies references to the
        /// same Animation objects rather than new ones.
        /// </summary>
        public struct EnemyAnimationSet
        {
            public Animation walk;
            public Animation attack;
            /// <summary>
            /// Only Handman and Kommando set special; for other sets it stays null.
            /// </summary>
            public Animation special;
            /// <summary>
            /// A list of alternative death animations per enemy kind.
            /// </summary>
            public List<Animation> die;
            /// <summary>
            /// Named extra still images; only Kommando fills this, so it is null for every other
            /// set.
            /// </summary>
            public Dictionary<string, Texture2D> muitakuvia;

        }
        public static EnemyAnimationSet ZombiValkoinen;
        public static EnemyAnimationSet ZombiPunainen;
        public static EnemyAnimationSet ZombiRuskea;
        public static EnemyAnimationSet ZombiMusta;
        public static EnemyAnimationSet Handman;
        public static EnemyAnimationSet Boner;
        public static EnemyAnimationSet Kommando;
        public static EnemyAnimationSet ZombiPuolikasValkoinen;
        public static EnemyAnimationSet ZombiPuolikasMusta;

        /// <summary>
        /// Texture for the Luut; it must be loaded before any Boner is constructed.
        /// </summary>
        public static Texture2D veikon_luut;

        public static Texture2D[] playerDamagePics { get; set; }
        public static Animation roiske1 { get; set; }
        public static Animation paskaroiske1 { get; set; }
        public static Animation rajahdys1 { get; set; }
        public static Animation playerWalk;

        public static Texture2D itemStash { get; set; }
        public static Animation laser;

        public static Texture2D playertex { get; set; }
        public static TextureDictionary groundSprites { get; set; }
        public static TextureDictionary wallSprites { get; set; }
        public static TextureDictionary roofSprites { get; set; }
        public static TextureDictionary trashSprites { get; set; }
        public static TextureDictionary esteSprites { get; set; }
        public static TextureDictionary itemSprites { get; set; }
        public static TextureDictionary weaponSprites { get; set; }
        public static TextureDictionary miscSprites { get; set; }
        public static TextureDictionary miscObjectSprites { get; set; }
        public static TextureDictionary loadScreens { get; set; }
        /// <summary>
        /// Maps a diffuse texture to its normal map, keyed by the same Texture2D object the sprite
        /// dictionaries hand out.
        /// </summary>
        public static Dictionary<Texture2D,Texture2D> normalMaps { get; set; }

        /// <summary>
        /// This runs before the first access to any Loaded member, so it runs before loadContents
        /// too.
        /// </summary>
        static Loaded()
        {
            normalMaps = new Dictionary<Texture2D, Texture2D>();
            // Only the dictionaries given normalMaps register normal maps; wall, roof and the
            // others do not.
            groundSprites = new TextureDictionary(@"sprites\terrain\ground\", Program.game.Content,normalMaps);
            wallSprites = new TextureDictionary(@"sprites\terrain\wall\", Program.game.Content);
            roofSprites = new TextureDictionary(@"sprites\terrain\roof\", Program.game.Content);
            trashSprites = new TextureDictionary(@"sprites\terrain\trash\", Program.game.Content,normalMaps);
            esteSprites = new TextureDictionary(@"sprites\terrain\este\", Program.game.Content,normalMaps);
            itemSprites = new TextureDictionary(@"sprites\items\", Program.game.Content);
            weaponSprites = new TextureDictionary(@"sprites\weapons\", Program.game.Content);
            miscSprites = new TextureDictionary(@"sprites\misc\", Program.game.Content);
            miscObjectSprites = new TextureDictionary(@"sprites\miscObjects\", Program.game.Content);
            loadScreens = new TextureDictionary(@"sprites\loadingscreens\", Program.game.Content);

        }
        /// <summary>
        /// Must run before anything reads the animation sets, player textures, veikon_luut or the
        /// effect animations.
        /// </summary>
        public static void loadContents(ContentManager Content)
        
        {
            playertex = Content.Load<Texture2D>(@"sprites\characters\solttupoika");
            // Five player damage images, indexed 0 to 4 in the order they are loaded here.
            playerDamagePics = new Texture2D[5];
            playerDamagePics[0] = Content.Load<Texture2D>(@"sprites\characters\player\damagepics\bads");
            playerDamagePics[1] = Content.Load<Texture2D>(@"sprites\characters\player\damagepics\nigs");
            playerDamagePics[2] = Content.Load<Texture2D>(@"sprites\characters\player\damagepics\mods");
            playerDamagePics[3] = Content.Load<Texture2D>(@"sprites\characters\player\damagepics\slightly");
            playerDamagePics[4] = Content.Load<Texture2D>(@"sprites\characters\player\damagepics\good");

            // Delays are given in milliseconds per frame; attack animations play once and walk
            // animations loop.
            ZombiValkoinen.attack = new Animation(@"sprites\characters\peruszombi\attack", false, 200);
            ZombiValkoinen.walk = new Animation(@"sprites\characters\peruszombi\zwalk_2", true, 250);
            ZombiValkoinen.die = new List<Animation>();

            // Six death variants, one of which (zdie4) uses a faster 160 ms frame delay.
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie1", false, 240));
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie2", false, 240));
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie3", false, 240));
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie4", false, 160));
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie5", false, 240));
            ZombiValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\zdie6", false, 200));

            ZombiPunainen.attack = new Animation(@"sprites\characters\peruszombi\punainen\attack", false, 200);
            ZombiPunainen.walk = new Animation(@"sprites\characters\peruszombi\punainen\walk", true, 250);
            ZombiPunainen.die = new List<Animation>();
                        
            ZombiPunainen.die.Add(new Animation(@"sprites\characters\peruszombi\punainen\die1", false, 240));
            ZombiPunainen.die.Add(new Animation(@"sprites\characters\peruszombi\punainen\die2", false, 240));
            ZombiPunainen.die.Add(new Animation(@"sprites\characters\peruszombi\punainen\die3", false, 240));

            ZombiRuskea.attack = new Animation(@"sprites\characters\peruszombi\ruskea\attack", false, 200);
            ZombiRuskea.walk = new Animation(@"sprites\characters\peruszombi\ruskea\walk", true, 250);
            ZombiRuskea.die = new List<Animation>();

            ZombiRuskea.die.Add(new Animation(@"sprites\characters\peruszombi\ruskea\die1", false, 240));
            ZombiRuskea.die.Add(new Animation(@"sprites\characters\peruszombi\ruskea\die2", false, 240));
            ZombiRuskea.die.Add(new Animation(@"sprites\characters\peruszombi\ruskea\die3", false, 240));

            ZombiMusta.attack = new Animation(@"sprites\characters\peruszombi\musta\attack", false, 200);
            ZombiMusta.walk = new Animation(@"sprites\characters\peruszombi\musta\walk", true, 250);
            ZombiMusta.die = new List<Animation>();

            ZombiMusta.die.Add(new Animation(@"sprites\characters\peruszombi\musta\die1", false, 240));
            ZombiMusta.die.Add(new Animation(@"sprites\characters\peruszombi\musta\die2", false, 240));
            ZombiMusta.die.Add(new Animation(@"sprites\characters\peruszombi\musta\die3", false, 240));
            ZombiMusta.die.Add(new Animation(@"sprites\characters\peruszombi\musta\die4", false, 240));


            // Walk and attack load the same folder, but each is a separate Animation with its own
            // loop flag.
            ZombiPuolikasValkoinen.walk = new Animation(@"sprites\characters\peruszombi\puolikas\move", true, 200);
            ZombiPuolikasValkoinen.attack = new Animation(@"sprites\characters\peruszombi\puolikas\move", false, 200);
            ZombiPuolikasValkoinen.die = new List<Animation>();

            ZombiPuolikasValkoinen.die.Add(new Animation(@"sprites\characters\peruszombi\puolikas\die", false, 200));

            ZombiPuolikasMusta.walk = new Animation(@"sprites\characters\peruszombi\puolikas2\move", true, 200);
            ZombiPuolikasMusta.attack = new Animation(@"sprites\characters\peruszombi\puolikas2\move", false, 200);
            ZombiPuolikasMusta.die = new List<Animation>();

            ZombiPuolikasMusta.die.Add(new Animation(@"sprites\characters\peruszombi\puolikas2\die", false, 200));

            // Handman uses faster frame delays than the basic zombies: 60 ms for attack and 100 ms
            // for walk.
            Handman.attack = new Animation(@"sprites\characters\handman\attack", false, 60);
            Handman.walk = new Animation(@"sprites\characters\handman\walk", true, 100);
            Handman.special = new Animation(@"sprites\characters\handman\pause", false, 100);
            Handman.die = new List<Animation>();

            Handman.die.Add(new Animation(@"sprites\characters\handman\die", false, 240));

            // Boner's attack loops, so End keeps restarting it and never calls animationDone. The
            // Luut's disengage step switches the animation back to walking.
            Boner.attack = new Animation(@"sprites\characters\boner\attack", true, 400);
            Boner.walk = new Animation(@"sprites\characters\boner\walk", true, 200);
            Boner.die = new List<Animation>();

            Boner.die.Add(new Animation(@"sprites\characters\boner\die", false, 240));

            Kommando.attack = new Animation(@"sprites\characters\kommando\attack", false, 200);
            Kommando.walk = new Animation(@"sprites\characters\kommando\walk", true, 150);
            // Kommando's special animation is a looping slow walk.
            Kommando.special = new Animation(@"sprites\characters\kommando\slowwalk", true, 200);
            Kommando.muitakuvia = new Dictionary<string, Texture2D>();

            // These keys are looked up by exact string elsewhere, so renaming them breaks those
            // lookups.
            Kommando.muitakuvia.Add("dodge_left", Content.Load<Texture2D>(@"sprites\characters\kommando\dodge-left"));
            Kommando.muitakuvia.Add("dodge_right", Content.Load<Texture2D>(@"sprites\characters\kommando\dodge-right"));

            Kommando.die = new List<Animation>();

            Kommando.die.Add(new Animation(@"sprites\characters\kommando\die1", false, 140));
            Kommando.die.Add(new Animation(@"sprites\characters\kommando\die2", false, 140));


            veikon_luut = Content.Load<Texture2D>(@"sprites\characters\boner\luut");

            // One-shot effect animations run at 60 or 100 ms per frame.
            roiske1 = new Animation(@"sprites\animations_other\blood_small", false, 60);
            paskaroiske1 = new Animation(@"sprites\animations_other\paskalentaa", false, 60);
            rajahdys1 = new Animation(@"sprites\animations_other\rajahdys", false, 100);

            // The laser sight animation loops continuously at 50 ms per frame.
            laser = new Animation(@"sprites\animations_other\lasersight", true, 50);
        }
    }
}
