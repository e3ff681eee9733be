// Stand-in for an Xbox 360 controller, which these machines do not have. It attaches one SDL virtual
// game controller, which MonoGame's GamePad reads as PlayerIndex.One, and each frame holds its
// buttons, sticks and triggers from the keyboard (see README.md for the keys), together with
// whatever a test holds on it directly.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    public class VirtualGamePad : GameComponent
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// SDL's game controller button order, with the key that holds each.
        /// </summary>
        static readonly Buttons[] ButtonOrder = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
        static readonly Keys[] ButtonKeys = { Keys.Enter, Keys.Escape, Keys.X, Keys.Y, Keys.Tab, Keys.None, Keys.Space,
            Keys.F, Keys.H, Keys.Q, Keys.E, Keys.Up, Keys.Down, Keys.Left, Keys.Right };

        IntPtr joystick;

        /// <summary>
        /// Held by a test, on top of the keyboard. Sticks run -1 to 1 with Y up, triggers 0 to 1.
        /// </summary>
        public Buttons Held;
        public Vector2 LeftStick, RightStick;
        public float LeftTrigger, RightTrigger;

        public VirtualGamePad(Game game) : base(game)
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            Set(new KeyboardState());
        }

        public override void Update(GameTime gameTime)
        {
            Set(Keyboard.GetState());
            base.Update(gameTime);
        }

        void Set(KeyboardState keys)
        {
            for (int i = 0; i < ButtonOrder.Length; i++)
                SDL_JoystickSetVirtualButton(joystick, i, (byte)((Held & ButtonOrder[i]) != 0 || (ButtonKeys[i] != Keys.None && keys.IsKeyDown(ButtonKeys[i])) ? 1 : 0));

            Vector2 left = LeftStick + Direction(keys, Keys.D, Keys.A, Keys.W, Keys.S);
            Vector2 right = RightStick + Direction(keys, Keys.L, Keys.J, Keys.I, Keys.K);
            SDL_JoystickSetVirtualAxis(joystick, 0, Axis(left.X));
            SDL_JoystickSetVirtualAxis(joystick, 1, Axis(-left.Y));
            SDL_JoystickSetVirtualAxis(joystick, 2, Axis(right.X));
            SDL_JoystickSetVirtualAxis(joystick, 3, Axis(-right.Y));
            // A trigger's axis runs from -32768 released to 32767 pulled.
            SDL_JoystickSetVirtualAxis(joystick, 4, Axis(2 * Math.Max(LeftTrigger, keys.IsKeyDown(Keys.Z) ? 1 : 0) - 1));
            SDL_JoystickSetVirtualAxis(joystick, 5, Axis(2 * Math.Max(RightTrigger, keys.IsKeyDown(Keys.C) ? 1 : 0) - 1));
        }

        static Vector2 Direction(KeyboardState keys, Keys right, Keys left, Keys up, Keys down)
        {
            return new Vector2((keys.IsKeyDown(right) ? 1 : 0) - (keys.IsKeyDown(left) ? 1 : 0), (keys.IsKeyDown(up) ? 1 : 0) - (keys.IsKeyDown(down) ? 1 : 0));
        }

        static short Axis(float value)
        {
            return (short)MathHelper.Clamp(value * 32768, -32768, 32767);
        }
    }
}
