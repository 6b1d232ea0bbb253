using System.Linq;

namespace Zombie {
    /// <summary>
    /// In this context, an Instance is used for any context in the program where different things - such as keyboard routines,
    /// elapsed time in seconds, and drawing functions - work together to create a single point(Instance) of the game.
    /// The Instance base class contains basic methods for a subclass to inherit from.
    /// </summary>
    public class Instance {
        /// <summary>
        /// Only Terminate sets this, so overrides of Terminate must call the base or done stays
        /// false.
        /// </summary>
        public bool done { get; private set; }
        public virtual void Update() {}
        public virtual void Terminate() {
            this.done = true;
        }
        /// <summary>
        /// Input hooks do nothing by default; subclasses override only the keys they use.
        /// </summary>
        public virtual void UpPressed() { }
        public virtual void DownPressed() { }
        public virtual void LeftPressed() { }
        public virtual void RightPressed() { }
        public virtual void EscapePressed() { }
        public virtual void APressed() { }
        public virtual void BPressed() { }
    }
}
