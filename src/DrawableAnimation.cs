/*
 * Keeps a drawn sprite in step with an Animation: the constructor starts from the animation's
 * first frame, and updateFrame advances the animation and then copies its current sprite into the
 * drawn texture.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework.Graphics;  using Microsoft.Xna.Framework;

namespace Zombie {
    
    public class DrawableAnimation:DrawableThing {
        internal Animation animaatio;
        public DrawableAnimation(){
        }
        public DrawableAnimation(Animation anim,Vector2 paikka):base(anim.frame[0],paikka,0) {
            animaatio = anim;
        }
        public void updateFrame() {
            animaatio.UpdateSprite();
            tekstuuri = animaatio.GetSprite();
        }
        public bool started() {
            return animaatio!=null && animaatio.started;
        }
    }

}
