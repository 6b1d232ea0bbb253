using System;
using Microsoft.Xna.Framework;

namespace Zombie
{
    public static class MathRoutines
    {
        /// <summary>
        /// Suuntavektori kulmasta: 0 on ylös ruudulla (-Y), kulma kasvaa myötäpäivään.
        /// </summary>
        public static Vector2 getComponentsByRotation(float r)
        {
            // Angle 0 gives (0, -1), straight up on screen, and pi/2 gives (1, 0), to the right,
            // because screen Y grows downward.
            return new Vector2((float)Math.Sin(r), -(float)Math.Cos(r));
        }

        /// <summary>
        /// Vektorin kulma väliltä (-pi, pi].
        /// </summary>
        public static float getRotationByComponents(Vector2 v)
        {
            // Inverse of getComponentsByRotation: (0, -1) gives 0 and (1, 0) gives pi/2.
            return (float)Math.Atan2(v.X, -v.Y);
        }

        /// <summary>
        /// Sama kulma väliltä (-pi, pi].
        /// </summary>
        public static float simplifyRotation(float r)
        {
            // IEEERemainder returns a value in [-pi, pi]. For example, 3*pi gives -pi, which is
            // moved to +pi to keep the range half-open.
            double kulma = Math.IEEERemainder(r, 2 * Math.PI);
            if (kulma <= -Math.PI)
                kulma += 2 * Math.PI;
            return (float)kulma;
        }

        public static double getDistance(Vector2 a, Vector2 b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static bool circleContainsPoint(Vector2 keskipiste, double sade, Vector2 piste)
        {
            return getDistance(keskipiste, piste) <= sade;
        }

        /// <summary>
        /// Kääntää pistettä origon ympäri kulman verran, samaan suuntaan kuin kulmat yllä.
        /// </summary>
        public static Vector2 projectWithRotation(Vector2 piste, Vector2 origo, float kulma)
        {
            Vector2 v = piste - origo;
            float cos = (float)Math.Cos(kulma);
            float sin = (float)Math.Sin(kulma);
            // This is the usual rotation matrix. With Y pointing down, a positive angle turns
            // clockwise on screen, so (0, -1) rotated by pi/2 becomes (1, 0).
            return origo + new Vector2(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos);
        }

        /// <summary>
        /// Janojen a1-a2 ja b1-b2 leikkauspiste, Vector2.Zero jos ne eivät leikkaa.
        /// </summary>
        public static Vector2 lineIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
        {
            Vector2 r = a2 - a1;
            Vector2 s = b2 - b1;
            // A zero cross product means the segments are parallel or collinear, and that is
            // reported as no hit.
            float nimittaja = r.X * s.Y - r.Y * s.X;
            if (nimittaja == 0)
                return Vector2.Zero;

            Vector2 q = b1 - a1;
            float t = (q.X * s.Y - q.Y * s.X) / nimittaja;
            float u = (q.X * r.Y - q.Y * r.X) / nimittaja;
            // t and u are fractions along each segment. Both must lie in [0, 1], endpoints
            // included, for the hit to lie on both segments.
            if (t < 0 || t > 1 || u < 0 || u > 1)
                return Vector2.Zero;

            return a1 + r * t;
        }

        public static int rajoitaInt(int arvo, int min, int max)
        {
            // Max is applied before min, so if min > max the result is min.
            if (arvo > max)
                arvo = max;
            if (arvo < min)
                arvo = min;
            return arvo;
        }
    }
}
