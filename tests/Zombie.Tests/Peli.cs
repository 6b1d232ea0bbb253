using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zombie.Tests
{
    /// <summary>
    /// A player for one run of the game, started as Program.Main starts it: each step is a frame's keys on
    /// standard input, or a check or a move of the test's own, done between two frames.
    /// </summary>
    class Peli : TextReader
    {
        /// <summary>Frames the splash takes before the main menu is up.</summary>
        public const int splash = 620;

        /// <summary>
        /// Holds strings (one frame's keys), Func&lt;string&gt; (keys decided when the frame reads
        /// them) and Action (run between frames, taking no frame).
        /// </summary>
        private readonly Queue<object> askeleet = new Queue<object>();
        private StringWriter tuloste = new StringWriter();

        /// <summary>What the game has printed so far.</summary>
        public string Tuloste { get { return tuloste.ToString(); } }

        /// <summary>
        /// Each empty line is a frame with no key down.
        /// </summary>
        public Peli Odota(int frameja)
        {
            for (int i = 0; i < frameja; i++)
                askeleet.Enqueue("");
            return this;
        }

        /// <summary>Holds the keys down for the frames.</summary>
        public Peli Pida(string napit, int frameja)
        {
            for (int i = 0; i < frameja; i++)
                askeleet.Enqueue(napit);
            return this;
        }

        /// <summary>Presses and releases each key in turn.</summary>
        public Peli Paina(params string[] napit)
        {
            // The empty line after each key releases it, so every press costs two frames.
            foreach (string nappi in napit)
            {
                askeleet.Enqueue(nappi);
                askeleet.Enqueue("");
            }
            return this;
        }

        /// <summary>Presses Down until the screen shows the line ">" + nimi (the lists of the menus).</summary>
        public Peli Valitse(string nimi)
        {
            // Always takes ten frames; each check runs when the game reads that frame's line, so
            // it sees the screen of the previous frame, and it gives up after five Downs.
            for (int i = 0; i < 5; i++)
            {
                askeleet.Enqueue(new Func<string>(() => Naytolla.Contains(">" + nimi) ? "" : "Down"));
                askeleet.Enqueue("");
            }
            return this;
        }

        public Peli Tee(Action teko)
        {
            askeleet.Enqueue(teko);
            return this;
        }

        /// <summary>What the screen shows now: the text of the last frame printed.</summary>
        public string Naytolla
        {
            get
            {
                string t = Tuloste;
                int i = t.LastIndexOf("== frame");
                // Text after the last "== frame" header line; if that header has no newline,
                // IndexOf gives -1 and the whole text comes back.
                return i < 0 ? "" : t.Substring(t.IndexOf('\n', i) + 1);
            }
        }

        /// <summary>Forgets what was printed so far.</summary>
        public Peli Unohda()
        {
            // As a step, it clears only at that point of the run.
            return Tee(() => tuloste.GetStringBuilder().Clear());
        }

        /// <summary>From the main menu into the test campaign's map, as the campaign list starts a campaign.</summary>
        public Peli Kampanja(string nimi)
        {
            return Odota(splash).Tee(() => Runtime.startCampaign(nimi)).Odota(2);
        }

        /// <summary>Runs the game to the end of the steps (or until it exits) and returns what it printed.</summary>
        public string Aja()
        {
            // Relative Content paths are resolved from the test output folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            // The console is restored in finally even if the game throws, so later tests print
            // normally.
            Console.SetIn(this);
            Console.SetOut(tuloste);
            try
            {
                Program.game = new Game1();
                Program.game.Run();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return Tuloste;
        }

        /// <summary>
        /// Actions run without returning, so several Tee steps in a row happen between the same two
        /// frames.
        /// </summary>
        public override string ReadLine()
        {
            while (askeleet.Count > 0)
            {
                object askel = askeleet.Dequeue();
                if (askel is string)
                    return (string)askel;
                if (askel is Func<string>)
                    return ((Func<string>)askel)();
                ((Action)askel)();
            }
            // null tells the game that input has ended.
            return null;
        }

        /// <summary>
        /// A nonzero value after Aja means the game exited before all steps were read.
        /// </summary>
        public int Jaljella { get { return askeleet.Count; } }

        public static Instance Paallimmainen
        {
            // null when the stack is empty, which is the state while the map is being played.
            get { return Runtime.InstanceStack.Count > 0 ? Runtime.InstanceStack.Peek() : null; }
        }

        /// <summary>The player facing the given way, rotation 0 being up the screen.</summary>
        public static void Kaanna(float kulma)
        {
            Runtime.player.rotation = kulma;
            Runtime.player.setPos(Runtime.player.position);
        }
    }
}
