/*
 * Draws a flat textured quad facing +Z, raised to a set height, centred on a 2D position and
 * turned by a rotation. The constructor derives the half-size and corner angle from the texture,
 * and then makeVertices builds the four vertices. setPos recomputes the corners whenever position,
 * rotation, height or texture size change. Draw hands the vertices and texture to the effect.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework;
namespace Zombie {
    public class DrawableThing:IDrawable {
        internal Texture2D tekstuuri;
        /// <summary>
        /// Corner vertices of the sprite quad, plus a shadow set whose texture coordinates are
        /// filled in makeVertices but whose positions are not set in this class.
        /// </summary>
        internal VertexPositionNormalTexture[] verteksit,varjoVerteksit;
        /// <summary>
        /// Half the texture size in pixels. Its length is the half-diagonal, and centerAngle is its
        /// direction.
        /// </summary>
        internal Vector2 center;
        public Vector2 position { get; internal set; }
        internal float centerAngle;
        public float rotation { get; set; }
        public DrawableThing(Texture2D kuva, Vector2 paikka, float kulma):this(kuva,paikka,kulma,1.7f){
        }
        internal float height = 1;
        public DrawableThing(Texture2D kuva, Vector2 paikka, float kulma, float korkeus) {
            tekstuuri = kuva;
            position = paikka;
            rotation = kulma;
            this.height = korkeus;
            // Integer division: a 65x33 texture gives center (32,16).
            center = new Vector2(kuva.Width / 2, kuva.Height / 2);
            centerAngle = MathRoutines.getRotationByComponents(center);
            makeVertices();
        }
        /// <summary>
        /// Leaves the vertex arrays null, so Draw returns at once and setPos would throw until
        /// vertices exist.
        /// </summary>
        public DrawableThing(){
        }
        public void draw(Effect fx, bool useOnlyStaticLight) {
            this.Draw(fx);
        }
        public virtual void Draw(Effect fx) {
            if (verteksit == null) return;
            fx.Parameters["xTexture"].SetValue(tekstuuri);
            fx.CommitChanges();
            // Two triangles fanned from vertex 0, (0,1,2) and (0,2,3), cover the quad.
            Runtime.gDevice.DrawUserPrimitives < VertexPositionNormalTexture>(PrimitiveType.TriangleFan,verteksit, 0, 2); 
        }
        internal void SwitchImage(Texture2D newImage) {
            // Corners are rebuilt only when the size changes; a same-size swap keeps them, since
            // texture coordinates stay 0..1.
            if (newImage.Width != tekstuuri.Width || newImage.Height != tekstuuri.Height) {
                center = new Vector2(newImage.Width /2,newImage.Height/2);
                centerAngle = MathRoutines.getRotationByComponents(center);
                this.setPos(this.position);
            }
            tekstuuri = newImage;
        }
        /// <summary>
        /// vx and vy are half-diagonals at rotation plus and minus centerAngle, so corners 0 and 2
        /// and corners 1 and 3 are opposite pairs. For example, center (32,16) has length about
        /// 35.8, so every corner lies 35.8 units from newPos. A new rotation or height shows only
        /// after this runs.
        /// </summary>
        public virtual void setPos(Vector2 newPos) {
            position = newPos;
            float ray = center.Length();
            Vector2 vx = MathRoutines.getComponentsByRotation(rotation + centerAngle) * ray;
            Vector2 vy = MathRoutines.getComponentsByRotation(rotation - centerAngle) * ray;
            Vector3 heightOff = new Vector3(0,0,height);
            verteksit[0].Position = Routines.toV3(newPos - vx)+heightOff;
            verteksit[1].Position = Routines.toV3(newPos - vy)+heightOff;
            verteksit[2].Position = Routines.toV3(newPos + vx)+heightOff;
            verteksit[3].Position = Routines.toV3(newPos + vy)+heightOff;
        }
        private void makeVertices() {
            Vector2[] corners = Routines.getCornerPoints(rotation, position, center);
            verteksit = new VertexPositionNormalTexture[4];
            varjoVerteksit = new VertexPositionNormalTexture[4];
            Vector3 heightOff = new Vector3(0, 0, height);
            //insert texture and model coordinates
            verteksit[0].Position = Routines.toV3(corners[0])+heightOff;
            verteksit[0].TextureCoordinate.X = 0;
            verteksit[0].TextureCoordinate.Y = 0;
            verteksit[0].Normal = new Vector3(0, 0, 1);
            verteksit[1].Position = Routines.toV3(corners[1])+heightOff;
            verteksit[1].TextureCoordinate.X = 1;
            verteksit[1].TextureCoordinate.Y = 0;
            verteksit[1].Normal = new Vector3(0, 0, 1);
            verteksit[2].Position = Routines.toV3(corners[2])+heightOff;
            verteksit[2].TextureCoordinate.X = 1;
            verteksit[2].TextureCoordinate.Y = 1;
            verteksit[2].Normal = new Vector3(0, 0, 1);
            verteksit[3].Position = Routines.toV3(corners[3])+heightOff;
            verteksit[3].TextureCoordinate.X = 0;
            verteksit[3].TextureCoordinate.Y = 1;
            verteksit[3].Normal = new Vector3(0, 0, 1);
            //Shadow startup positions.
            varjoVerteksit[0].TextureCoordinate.X = 1;
            varjoVerteksit[0].TextureCoordinate.Y = 1;
            varjoVerteksit[0].Normal = new Vector3(0, 0, 1);
            varjoVerteksit[1].TextureCoordinate.X = 0;
            varjoVerteksit[1].TextureCoordinate.Y = 1;
            varjoVerteksit[1].Normal = new Vector3(0, 0, 1);
            varjoVerteksit[2].TextureCoordinate.X = 0;
            varjoVerteksit[2].TextureCoordinate.Y = 0;
            varjoVerteksit[2].Normal = new Vector3(0, 0, 1);
            varjoVerteksit[3].TextureCoordinate.X = 1;
            varjoVerteksit[3].TextureCoordinate.Y = 0;
            varjoVerteksit[3].Normal = new Vector3(0, 0, 1);
        }
    }
}
