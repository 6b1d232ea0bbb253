/*
 * Models a short-lived sprite that drifts, spins, rises and grows over its lifespan. Update adds
 * acceleration into velocity and velocity into position, and it scales the quad through center
 * before setPos rebuilds the corners. It then ages the particle, and IsTooOld reports when the age
 * passes the lifespan.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Zombie.particles;

namespace Zombie {
    public class Particle:DrawableThing {
        private Vector2 nopeus;
        private Vector2 kiihtyvyys;
        private float pyorimisnopeus;
        private double elinaika;
        private double aikaa_aloituksesta;
        private float kokokerroin;
        Vector2 alkup_center;

        public Particle(Texture2D tex, float lifeSpan, float rotatespeed, Vector2 pos, Vector2 speed, Vector2 acc)
            : base(tex, pos, 0) {
            nopeus = speed;
            kiihtyvyys = acc;
            elinaika = lifeSpan;
            pyorimisnopeus = rotatespeed;
            aikaa_aloituksesta = 0;
            alkup_center = this.center;
            kokokerroin = 1;
        }
        public void setSizeMultiplier(float n) {
            this.kokokerroin = n;
        }
        public bool IsTooOld() {
            return ageFraction()>1;
        }
        public float ageFraction() {
            return (float)(aikaa_aloituksesta / elinaika);
        }
        public void Update() {
            for (int i = 0; i < 4; i++) {
                // Normal.X carries a fade factor of 1 − age³: it is 1 at birth, 0.875 at half life
                // and 0 at the end.
                this.verteksit[i].Normal.X = 1 - (float)Math.Pow(ageFraction(), 3);
            }
            
            // Size runs from 20% of the texture at birth to 120% at the end, times the size
            // multiplier.
            this.center = alkup_center*(ageFraction()+0.2f)*kokokerroin;
            
            nopeus = nopeus + kiihtyvyys * (float)Runtime.elapsedTime;
            rotation += pyorimisnopeus * (float)Runtime.elapsedTime;
            // Height rises by the distance travelled in this frame.
            height += nopeus.Length() * (float)Runtime.elapsedTime;
            setPos(position + nopeus * (float)Runtime.elapsedTime);

            aikaa_aloituksesta = aikaa_aloituksesta + Runtime.elapsedTime;
        }
        public void DrawWithSpriteBatch(SpriteBatch batsi) {
            Runtime.sBatchi.Draw(this.tekstuuri, this.position,null,new Color(0,0,0,1-this.ageFraction()-0.1f),this.rotation,this.alkup_center,this.ageFraction()*2, SpriteEffects.None,0);
        }
    }
}
