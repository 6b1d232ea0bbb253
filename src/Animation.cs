/*
 * Plays a frame sequence loaded from a content folder, advancing one frame each time delay seconds
 * have passed on Runtime.elapsedTotalTime. Shared template animations are built from a folder. The
 * copy constructor reuses a template's frames for one enemy and starts immediately. When a
 * non-looping run ends, it tells that enemy through animationDone, while looping runs restart from
 * frame zero.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;
namespace Zombie
{
    public class Animation
    {
        int currentState;
        double delay;
        double last_updated;
        bool loop;
        Enemy attachedTo;

        public Texture2D[] frame { get; private set; }
        public bool started { get; set; }

        public Animation(string kansio, bool toisto, double viive)
        {
            // The constructor takes milliseconds and stores seconds; 250 becomes 0.25.
            delay = viive * 0.001;
            last_updated = 0;
            started = false;
            loop = toisto;
            frame = LoadFrames(kansio);
        }
        public Animation()
        {
            started = false;
        }
        public Animation(Animation viite, Enemy sender)
        {
            // The frame array is shared by reference, so copies do not reload textures.
            this.frame = viite.frame;
            this.delay = viite.delay;
            this.currentState = 0;
            this.loop = viite.loop;
            this.started = true;
            this.last_updated = 0;
            this.attachedTo = sender;
        }
        public void Start()
        {
            currentState = 0;
            started = true;
            last_updated = Runtime.elapsedTotalTime;
        }
        public void UpdateSprite()
        {
            if (Runtime.elapsedTotalTime < last_updated + delay)
                return;
            // GetUpperBound(0) is the last index, so after the last frame's delay the animation
            // ends or restarts instead of stepping past the array.
            if (currentState == frame.GetUpperBound(0))
            {
                this.End();
                return;
            }

            last_updated = Runtime.elapsedTotalTime;
            currentState++;
        }
        public void End()
        {
            if (loop)
            {
                this.Start();
                return;
            }
            started = false;

            if (attachedTo != null)
                attachedTo.animationDone();
        }
        public Texture2D GetSprite()
        {
            return frame[currentState];
        }
        /// <summary>
        /// Unlike the constructor, this stores the value as given, in seconds.
        /// </summary>
        public void setDelay(double v)
        {
            delay = v;
        }
        public double getProgress()
        {
            // Fraction of the whole run elapsed: with 4 frames, a 0.25 s delay, frame 2, and 0.1 s
            // since the last step, the result is (0.5 + 0.1) / 1.0 = 0.6.
            return ((currentState * delay) + (Runtime.elapsedTotalTime - last_updated)) / (delay * frame.Length);
        }
        public static Texture2D[] LoadFrames(string kansio)
        {
            int i = 0;
            List<Texture2D> frames = new List<Texture2D>();
            try
            {
                // Frames must be named 0, 1, 2 and so on without gaps; loading stops at the first
                // missing .xnb file or after 15 frames.
                while (i < 15 && File.Exists(Path.Combine(Program.game.Content.RootDirectory, kansio.Replace('\\', '/') + "/" + i + ".xnb")))
                {
                    Texture2D tex = Program.game.Content.Load<Texture2D>(kansio + "\\" + i);
                    Routines.fixTexture(tex);
                    frames.Add(tex);
                    i++;
                }
                if (i < 1)
                {
                    Routines.Error("Whoopsie in Animation.cs: Failed to find any animation frames from requested folder '" + kansio + "'", false);
                }
            }
            catch
            {
                // Any exception is reported without stopping, and the frames loaded so far are
                // still returned.
                Routines.Error("Whoopsie in Animation.cs: File reading failed '" + kansio + "'", false);
            }
            return frames.ToArray();

        }
    }
}
