/*
 * A pixel rectangle that check tests against the player's position on each call. Without a prompt,
 * it runs its script on the call where the player steps in. With a prompt, it only registers
 * itself as Runtime.onKeyPress while the player is inside, and a call of activate does the rest. A
 * stash trigger opens a trade screen instead of a script, and a one-time trigger that has fired
 * makes check report it done.
 */
namespace Zombie
{
    public class Trigger
    {
        private int x, y, leveys, korkeus;
        private string skripti;
        private bool kertakaikkiaan;
        private bool lauennut;
        private bool sisalla;
        private ItemStash stash;

        public string aPrompt { get; private set; }

        /// <summary>
        /// A pixel rectangle that runs a script. With a prompt, it waits for the action key.
        /// </summary>
        public Trigger(int x, int y, int width, int height, string script, bool kertakaikkiaan, string prompt)
        {
            this.x = x;
            this.y = y;
            leveys = width;
            korkeus = height;
            skripti = script;
            this.kertakaikkiaan = kertakaikkiaan;
            // prompt must not be null, because check reads its Length; an empty string means no
            // prompt.
            aPrompt = prompt;
        }

        /// <summary>
        /// Opens the stash it surrounds.
        /// </summary>
        public Trigger(int x, int y, ItemStash stash)
            : this(x - 50, y - 50, 100, 100, null, false, "Search the stash")
        {
            this.stash = stash;
        }

        /// <summary>
        /// Returns true when the trigger has done its work and can be removed.
        /// </summary>
        public bool check()
        {
            // Keeping the previous state lets a trigger without a prompt fire only on the step in,
            // not on every check while the player is inside.
            bool oliSisalla = sisalla;
            sisalla = isInside(Runtime.player.position.X, Runtime.player.position.Y);
            if (sisalla)
            {
                if (aPrompt.Length > 0)
                    Runtime.onKeyPress = this;
                else if (!oliSisalla)
                    activate();
            }
            else if (Runtime.onKeyPress == this)
            {
                // This is cleared only when this trigger holds it, so another trigger's prompt is
                // kept.
                Runtime.onKeyPress = null;
            }

            if (lauennut && kertakaikkiaan)
            {
                if (Runtime.onKeyPress == this)
                    Runtime.onKeyPress = null;
                return true;
            }
            return false;
        }

        public void activate()
        {
            if (lauennut && kertakaikkiaan)
                return;
            lauennut = true;
            if (stash != null)
                Runtime.runInstance(new Instances.TradeScreen(stash.inventaario, false));
            else
                Runtime.runScript(skripti);
        }

        private bool isInside(float px, float py)
        {
            // The range is half-open: a stash trigger at (300, 300) covers 250 <= px < 350.
            return px >= x && px < x + leveys && py >= y && py < y + korkeus;
        }
    }
}
