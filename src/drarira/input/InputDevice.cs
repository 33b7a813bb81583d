using winJoypad;
namespace drarira.input
{
    /// <summary>
    /// 入力装置のインターフェース
    /// </summary>
    public interface InputDevice
    {
        /// <summary>
		/// 入力データを取得して返す
		/// </summary>
		/// <returns></returns>
        void input(InputInfoBuffer buff);

    }
}
