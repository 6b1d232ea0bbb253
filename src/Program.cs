using System;
using Microsoft.Xna.Framework.Storage;

namespace Zombie {
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        public static Game1 game;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args){
        #if !DEBUG
            if (args.Length > 0 && args[0].Trim().ToLower() == "dolaunch")
            {
        #endif
            try {
                using (game = new Game1()){
                    game.Run();
                }
            } catch (Exception) {
                System.Windows.Forms.MessageBox.Show("Sorry, but something went wrong :(. Error was logged to\n" + StorageContainer.TitleLocation +@"\error.log","Brainless failed!");
            }
        #if !DEBUG
            } else {
                System.Diagnostics.Process.Start("ZombieLoader.exe");
                System.Windows.Forms.Application.Exit();
            }
        #endif
        }
    }
}
