/*
 * Turns saved strings back into items and enemies, and enemies back into strings. Items are looked
 * up by display name in a table of sample instances, and an optional '$count' suffix restores a
 * weapon's loaded rounds. Enemies map by class name to their type and are built through Activator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zombie
{
    using Microsoft.Xna.Framework.Graphics;

    public class ItemFactory
    {
        /// <summary>
        /// Keys come from each sample's name, so names must be unique or the static initializer
        /// throws on a duplicate key.
        /// </summary>
        private static Dictionary<String, Item> mapping = new Dictionary < String, Item >(){
				{ new item_9mm_ammo().name , new item_9mm_ammo()},
				{ new item_AK_ammo().name , new item_AK_ammo()},
				{ new item_shotgun_ammo().name , new item_shotgun_ammo()},
				{ new item_45mm_ammo().name , new item_45mm_ammo()},
				{ new item_44mm_ammo().name , new item_44mm_ammo()},
				{ new item_rifle_ammo().name , new item_rifle_ammo()},
				{ new item_grenades().name , new item_grenades()},
				{ new item_green_herb().name , new item_green_herb()},
				{ new item_goo().name , new item_goo()},
				{ new AK().name , new AK()},
				{ new Shotgun().name , new Shotgun()},
				{ new HuntingRifle().name , new HuntingRifle()},
				{ new GrenadeLauncher().name , new GrenadeLauncher()},
				{ new Pistol().name , new Pistol()},
				{ new Revolver().name , new Revolver()},
				{ new TommyGun().name , new TommyGun()},
				{ new Colt().name , new Colt()},
				{ new SawedShotgun().name , new SawedShotgun()},
				{ new Mine().name , new Mine()}};
        private static Dictionary<String, Type> eMapping = new Dictionary < String, Type>(){
						{typeof(Boner).Name,typeof(Boner)},
						{typeof(Handman).Name,typeof(Handman)},
						{typeof(ZombiValkoinen).Name,typeof(ZombiValkoinen)},
						{typeof(ZombiPunainen).Name,typeof(ZombiPunainen)},
						{typeof(ZombiMusta).Name,typeof(ZombiMusta)},
						{typeof(ZombiRuskea).Name,typeof(ZombiRuskea)},
						{typeof(Kommando).Name,typeof(Kommando)},
						{typeof(ZombiPuolikasValkoinen).Name,typeof(ZombiPuolikasValkoinen)},
						{typeof(ZombiPuolikasMusta).Name,typeof(ZombiPuolikasMusta)}
		};
        public static Item StringToItem(String x) {
            string ammoString = "";
            // For example, "Grenade launcher$5" splits into the name "Grenade launcher" and the
            // count "5", which is the form Weapon.toString writes.
            if (x.Contains('$')) {
                ammoString = x.Split('$')[1];
                x = x.Split('$')[0];
            }
            x = x.Trim();
            try {
                
                // Stackable items come back as the shared sample object itself. Other items get a
                // fresh instance of the sample's type, which needs a public parameterless
                // constructor.
                if (ItemFactory.mapping[x].stackable) {
                    return ItemFactory.mapping[x];
                } else if (ammoString.Length == 0) {
                    return (Item)Activator.CreateInstance(ItemFactory.mapping[x].GetType());
                } else {
                    // A count is applied only to non-stackable entries, and the entry must be a
                    // Weapon for this cast to succeed.
                    Weapon wpn = (Weapon)Activator.CreateInstance(ItemFactory.mapping[x].GetType());
                    wpn.shotsInThisMag = int.Parse(ammoString);
                    return wpn;
                    
                }
            } catch (KeyNotFoundException) {
                Routines.Warning("ItemFactory: KeyNotFoundException: "+x);
            }
            // An unknown name falls through to a new grenade launcher after the warning.
            return new GrenadeLauncher();
        }
        public static Enemy StringToEnemy(String x){
            return (Enemy)Activator.CreateInstance(ItemFactory.eMapping[x]);
        }
        /// <summary>
        /// Searches the registered types one by one; an unregistered type reports an error and
        /// returns null.
        /// </summary>
        public static String EnemyToString(Enemy x) {
            foreach (String s in eMapping.Keys){
                if (eMapping[s]==x.GetType()){
                    return s;
                }
            }
            Routines.Error("Unexplainable error in Fucktory",true);
            return null;
        }
        public static void dumpItemStrings() {
        }
    }
}
