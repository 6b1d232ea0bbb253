using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zombie
{
    /// <summary>
    /// On-screen text: short messages in the HUD that fade out after a while.
    /// </summary>
    public class OST
    {
        private const double kesto = 6; // seconds of elapsedTotalTime a message stays

        private List<string> viestit;
        /// <summary>
        /// Holds the Add time of the message at the same index. Both lists are kept in step and in
        /// insertion order.
        /// </summary>
        private List<double> ajat;

        public OST()
        {
            viestit = new List<string>();
            ajat = new List<double>();
        }

        public void Add(string teksti)
        {
            viestit.Add(teksti);
            ajat.Add(Runtime.elapsedTotalTime);
        }

        public void removeOlds()
        {
            // Times only ever increase down the list, so stopping at the first message that is
            // still young is enough.
            while (ajat.Count > 0 && Runtime.elapsedTotalTime - ajat[0] > kesto)
            {
                viestit.RemoveAt(0);
                ajat.RemoveAt(0);
            }
        }

        /// <summary>
        /// Draws the messages one under the other, newest last. Runtime.sBatchi must be begun.
        /// </summary>
        public void draw()
        {
            Vector2 piste = new Vector2(10, 40);
            foreach (string viesti in viestit)
            {
                Runtime.sBatchi.DrawString(Runtime.fontti, viesti, piste, Color.White);
                // Each line moves down by its own measured height, so multi-line messages push
                // later ones further down.
                piste.Y += Runtime.fontti.MeasureString(viesti).Y;
            }
        }
    }
}
