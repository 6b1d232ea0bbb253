/*
 * Drains a queue of textures, saving each as a JPEG numbered by a counter that grows from 0. The
 * running flag makes a nested call return at once, and finally resets it even when a save throws.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.IO;using System.Threading;using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Graphics;
 namespace Zombie { class tiedostoonKirjoitin { public Queue<Texture2D> kirjoitettavat = new Queue<Texture2D>();
        private int laskuri;
        private bool running;
        public void kirjoita()
        {
            
           if (!running)
            { running = true; try { while (this.kirjoitettavat.Count > 0)
                {
                    var curr = kirjoitettavat.Dequeue();
                    curr.Save(@"z:\tmp\brainless\" + laskuri++ + ".jpg", ImageFileFormat.Jpg);
                }
               } finally { running = false; }

            }
        }




        } }
