/*
 * Keeps an in-game time of day that advances with real elapsed time scaled by a multiplier, and
 * derives from it a text form, a lighting factor, a colour tint and an analog clock drawing. The
 * current time lives in one field that every method reads; a second copy taken at construction is
 * kept only to measure how much game time has passed. Both textures come from Loaded.miscSprites
 * in the constructor, so those sprites must be loaded before any Clock is built.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Zombie
{
    public class Clock
    {

        private const char delimiter = ':';
        /// <summary>
        /// Current game time; its Days part grows past midnight, but Hours and Minutes wrap.
        /// </summary>
        private TimeSpan    aika;
        private TimeSpan    luontiaika;
        private double      time_since_add;
        private Texture2D   clockFaceTex;
        private Texture2D   pointerTex;
        private Vector2     clockFaceCenter;
        /// <summary>
        /// Game seconds per unit of elapsed input; the default 60 makes one elapsed second advance
        /// the clock one minute.
        /// </summary>
        private int         multiplier = 60;

        public Clock(int hours, int minutes)
        {
            this.time_since_add = 0;
            this.aika           = new TimeSpan(hours, minutes, 0);
            this.luontiaika     = new TimeSpan(hours, minutes, 0);
            this.clockFaceTex   = Loaded.miscSprites["clockFace"];
            this.pointerTex     = Loaded.miscSprites["clockPointer"];
            this.clockFaceCenter = new Vector2(this.clockFaceTex.Width / 2, this.clockFaceTex.Height / 2);
        }
        public Clock():this(22,0) { }

        public void setTimeAcceleration(int newMultiplier)
        {
            this.multiplier = newMultiplier;
        }

        public void skipTime(int hours, int minutes)
        {
            this.aika = this.aika.Add(new TimeSpan(hours, minutes, 0));
        }

        /// <summary>
        /// Fractions carry over between calls: with elapsed 0.016 and multiplier 60, the first call
        /// gives 0.96 and adds nothing, and the second reaches 1.92, adds one second and keeps
        /// 0.92.
        /// </summary>
        public void Update(double elapsed)
        {
            this.time_since_add += (elapsed*this.multiplier);
            if (this.time_since_add >= 1)
            {
                this.aika = this.aika.Add(new TimeSpan(0, 0, (int)this.time_since_add));
                this.time_since_add -= (int)this.time_since_add;
            }
        }

        public override string ToString()
        {
            // Hours are unpadded and minutes padded, so 9:05 rather than 09:05.
            return this.aika.Hours.ToString() + delimiter + this.aika.Minutes.ToString("00");
        }

        public TimeSpan getAsTimeSpan()
        {
            return this.aika;
        }

        /// <summary>
        /// Measures minutes from 02:00, wrapping times after 14:00 backward over midnight, and
        /// scales by 300. At 22:00, 1320 becomes -120, distance 240, giving 0.8; near 02:00 it
        /// clamps to 0.3 and near 14:00 to 1.7.
        /// </summary>
        public float getLightingFromMe()
        {
            double point = 120;
            double time  = this.aika.Hours * 60 + this.aika.Minutes;
            if (time > point + 720) { time = -(1440 - time); }
            double distanceFromPoint = Math.Abs(time - point);
            return MathHelper.Clamp((float)(distanceFromPoint / (60 * 5)), 0.3f, 1.7f);
        }

        public TimeSpan getPassedTime()
        {
            return this.aika.Subtract(this.luontiaika);
        }

        public Vector4 getColorEffectFromMe()
        {
            Vector4 vec = new Vector4(1, 1, 1,1);

            // From 16:00 to 19:59 the tint grows with minutes after 16:00, and from 20:00 it grows
            // with minutes left before midnight, both divided by 100. At 18:00, 120 minutes give
            // 1.2, so the result is (1.24, 1.12, 0.88, 1).
            if (this.aika.Hours > 15)
            {
                double minutesFurther;
                if (this.aika.Hours < 20)
                {
                    TimeSpan tempSpan = new TimeSpan(this.aika.Days, 16, 0, 0);
                    TimeSpan tempSpan2 = tempSpan.Subtract(this.aika);
                    minutesFurther = Math.Abs(tempSpan2.TotalMinutes) / 100;
                }
                else
                {
                    TimeSpan tempSpan = new TimeSpan(this.aika.Days, 24, 0, 0);
                    TimeSpan tempSpan2 = tempSpan.Subtract(this.aika);
                    minutesFurther = Math.Abs(tempSpan2.TotalMinutes) / 100;
                }
                return vec + new Vector4(0.2f, 0.1f, -0.1f, 0) * (float)(minutesFurther);
            }
            else
            {
                return vec;
            }
        }

        /// <summary>
        /// targetVec is the face's top-left, because the face center is added and then used as the
        /// origin. Both hands use one texture; the hour hand adds a twelfth of the minute angle, so
        /// at 3:30 it points at π/2 + π/12.
        /// </summary>
        public void DrawAnalogClockFace(Vector2 targetVec, float scale)
        {
            Runtime.sBatchi.Draw(this.clockFaceTex, targetVec + this.clockFaceCenter, null, Color.White, 0, this.clockFaceCenter, scale, SpriteEffects.None, 0);
            float minuteRadians = (float)(2 * Math.PI * ((float)this.aika.Minutes / 60));
            float hourRadians = (float)(2 * Math.PI * ((float)this.aika.Hours / 12)) + (minuteRadians / 12);
            Runtime.sBatchi.Draw(this.pointerTex, targetVec + this.clockFaceCenter, null, Color.White, minuteRadians, this.clockFaceCenter, scale, SpriteEffects.None, 0);
            Runtime.sBatchi.Draw(this.pointerTex, targetVec + this.clockFaceCenter, null, Color.White, hourRadians, this.clockFaceCenter, scale, SpriteEffects.None, 0);
        }


    }
}
