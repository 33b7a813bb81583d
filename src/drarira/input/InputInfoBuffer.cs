/*
 * Keyboard and joystick devices only set entries to true, so clear has to run first each frame or
 * the previous frame's presses would stick.
 */
namespace drarira.input
{
    /// <summary>
    /// 各入力装置が今押されているものを書き込むバッファ (button[0]がb1)
    /// </summary>
    public class InputInfoBuffer
    {
        public bool[] button = new bool[5];
        public bool up, down, left, right;

        public void clear()
        {
            for (int i = 0; i < button.Length; i++)
            {
                button[i] = false;
            }
            up = down = left = right = false;
        }
    }
}
