namespace GameDebug
{
    /// <summary>
    /// 文字を表示するインターフェイス
    /// </summary>
    public interface IDebugEchoListner
    {
        /// <summary>
        /// 文字を表示する
        /// </summary>
        /// <param name="messageType">メッセージのタイプ</param>
        /// <param name="text">文字列</param>
        void Echo(DebugCommandMessage messageType, string text);
    }
}
