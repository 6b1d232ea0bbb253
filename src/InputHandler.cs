/*
 * Polls the keyboard, the first gamepad and the mouse, and turns newly pressed inputs into calls
 * on a screen Instance. StartRead shifts the current states into the last_ fields before reading
 * new ones, so every was* query compares this read with the one before it. StartRead therefore
 * runs once per frame, before any query. Handle resets mouse capture, reads, then tests each
 * action in turn, so several handlers can fire in one call.
 */
using Zombie.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Zombie.Instances;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;


namespace Zombie
{
    class InputHandler
    {
        private KeyboardState last_kState;
        private GamePadState last_gState;
        private MouseState last_mState;
        private KeyboardState kState;
        private GamePadState gState;
        private MouseState mState;
        public void Handle(Instance i)
        {
            // Capture is cleared before StartRead runs, so a Handle call never recentres the
            // cursor.
            Runtime.mouseCapture = false;
            StartRead();
            // Each action fires on a fixed key, a configured control key or a stick direction; up
            // and down also fire on a positive or negative wheel delta. A key press and a wheel
            // notch in the same frame still give only one call.
            if ((wasPressed(Keys.Up) || wasPressed(Runtime.controls.forward) || wasPressedPad(Buttons.LeftThumbstickUp))|| mouseScroll()>0)
            {
                i.UpPressed();
            }
            if ((wasPressed(Keys.Down) || wasPressed(Runtime.controls.backward) || wasPressedPad(Buttons.LeftThumbstickDown)) || mouseScroll() < 0)
            {
                i.DownPressed();
            }
            if ((wasPressed(Keys.Left) || wasPressed(Runtime.controls.strafeLeft) || wasPressedPad(Buttons.LeftThumbstickLeft)))
            {
                i.LeftPressed();
            }
            if ((wasPressed(Keys.Right) ||wasPressed(Runtime.controls.strafeRight) || wasPressedPad(Buttons.LeftThumbstickRight)))
            {
                i.RightPressed();
            }
            // Mouse button 1 is the left button and 2 is the right, as wasPressedMouse maps them.
            if ((wasPressed(Keys.Space) || wasPressed(Keys.Enter) || wasPressedPad(Buttons.A)) || wasPressedMouse(1))
            {
                i.APressed();
            }
            if ((wasPressed(Keys.E) || wasPressedPad(Buttons.B)) || wasPressedMouse(2))
            {
                i.BPressed();
            }
            if ((wasPressed(Keys.Escape) || wasPressedPad(Buttons.Back)))
            {
                i.EscapePressed();
            }
        }

        public void StartRead()
        {
            last_kState = kState;
            last_gState = gState;
            last_mState = mState;
            kState = Keyboard.GetState();
            gState = GamePad.GetState(PlayerIndex.One);
            mState = Mouse.GetState();

            // With capture on, the cursor is pulled back to the screen centre after reading, so
            // mouseMove measures the offset from the centre each frame.
            if (Runtime.mouseCapture)
            {
                Mouse.SetPosition(Runtime.screenWidth / 2, Runtime.screenHeight / 2);
            }
        }

        public bool isPressed(Keys key)
        {
            return kState.IsKeyDown(key);
        }

        /// <summary>
        /// True only on the read where the key goes down; a held key returns false from the next
        /// read on.
        /// </summary>
        public bool wasPressed(Keys key)
        {
            return (kState.IsKeyDown(key) && !last_kState.IsKeyDown(key));
        }

        public bool wasReleased(Keys key)
        {
            return (!kState.IsKeyDown(key) && last_kState.IsKeyDown(key));
        }


        public bool isPressedPad(Buttons key)
        {
            return gState.IsButtonDown(key);
        }
        public bool wasPressedPad(Buttons key)
        {
            return (gState.IsButtonDown(key) && !last_gState.IsButtonDown(key));
        }

        /// <summary>
        /// Cursor offset from the screen centre, scaled by sensitivity. At 800×600 with the cursor
        /// at (410, 290) and sensitivity 0.5, this returns (5, -5).
        /// </summary>
        public Vector2 mouseMove()
        {
            return new Vector2(mState.X-Runtime.screenWidth/2, mState.Y-Runtime.screenHeight/2)*Runtime.mouseSensitivity;
        }

        /// <summary>
        /// 1 selects the left button and 2 the right; any other number falls through to the middle
        /// button.
        /// </summary>
        public bool isPressedMouse(int ButtonNumber)
        {
            if (ButtonNumber==1)
            {
                return mState.LeftButton==ButtonState.Pressed;
            }
            if (ButtonNumber == 2)
            {
                return mState.RightButton == ButtonState.Pressed;
            }

            return mState.MiddleButton == ButtonState.Pressed;
        }

        public bool wasPressedMouse(int ButtonNumber)
        {
            if (ButtonNumber == 1)
            {
                return mState.LeftButton == ButtonState.Pressed && last_mState.LeftButton == ButtonState.Released;
            }
            if (ButtonNumber == 2)
            {
                return mState.RightButton == ButtonState.Pressed && last_mState.RightButton == ButtonState.Released;
            }

            return mState.MiddleButton == ButtonState.Pressed && last_mState.MiddleButton == ButtonState.Released;
        }

        /// <summary>
        /// Mirror of wasPressedMouse: true only on the read where the button goes up.
        /// </summary>
        public bool wasReleasedMouse(int ButtonNumber)
        {
            if (ButtonNumber == 1)
            {
                return mState.LeftButton == ButtonState.Released && last_mState.LeftButton == ButtonState.Pressed;
            }
            if (ButtonNumber == 2)
            {
                return mState.RightButton == ButtonState.Released && last_mState.RightButton == ButtonState.Pressed;
            }

            return mState.MiddleButton == ButtonState.Released && last_mState.MiddleButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Change in wheel value since the previous read; zero when the wheel did not move.
        /// </summary>
        public int mouseScroll()
        {
            return mState.ScrollWheelValue - last_mState.ScrollWheelValue;
        }
    }
}
