/*
 * Builds the per-frame InputInfo from every registered device. input clears the private buffer and
 * lets each device, in registration order, mark what it sees, so a button counts as held if any
 * device holds it. It then derives edge flags by comparing the buffer with the Press flags left in
 * inputInfo by the previous call; a second call in the same frame clears Type and Release before
 * anyone reads them.
 */
using System.Collections.Generic;

namespace drarira.input
{
    /// <summary>
    /// 登録された入力装置をまとめて毎フレームの入力状態を作る
    /// </summary>
    public static class InputManager
    {
        public static List<InputDevice> deviceList = new List<InputDevice>();
        public static InputInfo inputInfo = new InputInfo();
        private static InputInfoBuffer buff = new InputInfoBuffer();

        public static void regist(InputDevice device)
        {
            deviceList.Add(device);
        }

        /// <summary>
        /// 全装置の入力を合わせ、前フレームとの差から押した瞬間・離した瞬間を求める
        /// </summary>
        public static void input()
        {
            buff.clear();
            foreach (InputDevice device in deviceList)
            {
                device.input(buff);
            }
            InputInfo info = inputInfo;
            // Type and Release read the old Press flags, so they must be set before Press is
            // overwritten below; e.g. held last frame but not now gives b1Release true and b1Type
            // false.
            info.b1Type = buff.button[0] && !info.b1Press;
            info.b2Type = buff.button[1] && !info.b2Press;
            info.b3Type = buff.button[2] && !info.b3Press;
            info.b4Type = buff.button[3] && !info.b4Press;
            info.b5Type = buff.button[4] && !info.b5Press;
            info.b1Release = !buff.button[0] && info.b1Press;
            info.b2Release = !buff.button[1] && info.b2Press;
            info.b3Release = !buff.button[2] && info.b3Press;
            info.b4Release = !buff.button[3] && info.b4Press;
            info.b5Release = !buff.button[4] && info.b5Press;
            info.b1Press = buff.button[0];
            info.b2Press = buff.button[1];
            info.b3Press = buff.button[2];
            info.b4Press = buff.button[3];
            info.b5Press = buff.button[4];
            info.uPress = buff.up;
            info.dPress = buff.down;
            info.lPress = buff.left;
            info.rPress = buff.right;
        }
    }
}
