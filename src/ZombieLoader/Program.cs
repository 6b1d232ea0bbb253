using System;
using System.Diagnostics;
using System.IO;

namespace ZombieLoader
{
    /// <summary>
    /// Starts the game from the loader's own folder.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zombie.exe"), "dolaunch");
        }
    }
}
