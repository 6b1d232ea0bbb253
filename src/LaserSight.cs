/*
 * Draws the laser beam as a thin quad from the owner's gun barrel along the aim direction,
 * stopping where clear sight breaks. The on/off state is the underlying animation's started flag.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Graphics;

namespace Zombie {
    public class LaserSight:DrawableAnimation {
        private Vector2 alkupiste;
        private Vector2 loppupiste;
        private Player owner;
        public LaserSight(Player owner):base(Loaded.laser,Vector2.Zero){
            this.owner = owner;
        }
    
        public void update() {
	        updateFrame();
	        alkupiste = owner.gunBarrelPos;
	        // The beam reaches at most 600 units before clipping. The side vector is 2 units wide
	        // and at right angles to the barrel direction.
	        loppupiste = owner.gunBarrelPos+MathRoutines.getComponentsByRotation(owner.rotation+owner.gunBarrelDir) * 600;
	        loppupiste = Routines.clearSightBreaksAt(alkupiste,loppupiste);
	        Vector2 leveys = MathRoutines.getComponentsByRotation(owner.rotation+owner.gunBarrelDir+(float)(Math.PI/2.0)) * 2;
	        verteksit[0].Position = Routines.toV3(loppupiste);
	        verteksit[1].Position = Routines.toV3(loppupiste)+Routines.toV3(leveys);
	        verteksit[3].Position = Routines.toV3(alkupiste);
	        verteksit[2].Position = Routines.toV3(alkupiste)+Routines.toV3(leveys);
            // Every corner is fixed at Z 10, so the beam floats at that height.
            for (int i = 0; i < 4; i++)
                verteksit[i].Position.Z = 10;
        }
    
        public bool isOn() {
	        return started();
        }
        public void turnOn() {
            animaatio.Start();
        }
        public void turnOff() {
            animaatio.started = false;
        }
    }
}
