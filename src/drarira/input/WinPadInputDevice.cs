/*
 * Marks the state of one joystick in the shared buffer. The first input overload picks the
 * joystick, either GameManager.controllerIndex when manualSelectController is set or otherwise the
 * lowest connected index, and reads nothing when none is found. The second maps the X and Y axes
 * beyond a dead zone, optionally the first hat, and the joystick buttons listed in buttonIndex
 * onto b1 to b5.
 */
using Microsoft.Xna.Framework.Input;
using drarira.canvas;
using winJoypad;

namespace drarira.input
{
    /// <summary>
    /// ジョイパッド (MonoGameのJoystick)。設定はconfig.txtからGameManagerに読まれたもの
    /// </summary>
    public class WinPadInputDevice : InputDevice
    {
        /// <summary>
        /// Entry i names the joystick button that drives buffer slot i; the default maps buttons 0
        /// to 4 straight through until config replaces it.
        /// </summary>
        private int[] buttonIndex = { 0, 1, 2, 3, 4 };

        /// <summary>
        /// b1～b5にするジョイスティックのボタン番号
        /// </summary>
        public void config(int b1, int b2, int b3, int b4, int b5)
        {
            buttonIndex = new int[] { b1, b2, b3, b4, b5 };
        }

        public void input(InputInfoBuffer buff)
        {
            int index = GameManager.controllerIndex;
            if (!GameManager.manualSelectController)
            {
                //最初に繋がっているジョイスティック
                index = -1;
                for (int i = 0; i <= Joystick.LastConnectedIndex; i++)
                {
                    if (Joystick.GetCapabilities(i).IsConnected)
                    {
                        index = i;
                        break;
                    }
                }
            }
            if (index >= 0)
            {
                input(buff, Joystick.GetState(index));
            }
        }

        /// <summary>
        /// ジョイスティックの状態をバッファに書く (繋がっていなければ何もしない)
        /// </summary>
        public void input(InputInfoBuffer buff, JoystickState state)
        {
            if (!state.IsConnected)
            {
                return;
            }
            //遊び: 全体の controllerAllowance/1000 までは倒していないことにする
            float allowance = 32768f * GameManager.controllerAllowance / 1000f;
            int[] axes = state.Axes;
            if (axes.Length > (int)JoystickAxis.Y)
            {
                int x = axes[(int)JoystickAxis.X];
                int y = axes[(int)JoystickAxis.Y];
                if (x < -allowance) buff.left = true;
                if (x > allowance) buff.right = true;
                if (y < -allowance) buff.up = true;
                if (y > allowance) buff.down = true;
            }
            if (GameManager.useHatSwitch && state.Hats.Length > 0)
            {
                JoystickHat hat = state.Hats[0];
                if (hat.Up == ButtonState.Pressed) buff.up = true;
                if (hat.Down == ButtonState.Pressed) buff.down = true;
                if (hat.Left == ButtonState.Pressed) buff.left = true;
                if (hat.Right == ButtonState.Pressed) buff.right = true;
            }
            for (int i = 0; i < buttonIndex.Length; i++)
            {
                int b = buttonIndex[i];
                // A negative index, or one beyond the joystick's button count, is skipped and
                // leaves that slot unmapped.
                if (b >= 0 && b < state.Buttons.Length && state.Buttons[b] == ButtonState.Pressed)
                {
                    buff.button[i] = true;
                }
            }
        }
    }
}
