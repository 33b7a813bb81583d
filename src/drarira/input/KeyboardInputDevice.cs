/*
 * Polls the keyboard once per call and marks held keys in the shared buffer: buttonKeys maps slots
 * 0 to 4 to Z, X, C, V and Escape, and the arrow keys set the four directions. Nothing is cleared
 * here, so input from other devices in the same frame survives.
 */
using Microsoft.Xna.Framework.Input;

namespace drarira.input
{
    /// <summary>
    /// キーボード (矢印:移動 Z:ショット X:低速 C:ロックオン V:ボム/魔法 Esc:タイトルへ)
    /// </summary>
    public class KeyboardInputDevice : InputDevice
    {
        private static readonly Keys[] buttonKeys = { Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Escape };

        public void input(InputInfoBuffer buff)
        {
            KeyboardState key = Keyboard.GetState();
            for (int i = 0; i < buttonKeys.Length; i++)
            {
                if (key.IsKeyDown(buttonKeys[i]))
                {
                    buff.button[i] = true;
                }
            }
            if (key.IsKeyDown(Keys.Up)) buff.up = true;
            if (key.IsKeyDown(Keys.Down)) buff.down = true;
            if (key.IsKeyDown(Keys.Left)) buff.left = true;
            if (key.IsKeyDown(Keys.Right)) buff.right = true;
        }
    }
}
