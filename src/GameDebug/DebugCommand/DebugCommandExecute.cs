using System.Collections.Generic;

namespace GameDebug
{
    /// <summary>
    /// デバッグコマンドを実行する
    /// </summary>
    /// <param name="host">デバッグコマンドを実行するホスト</param>
    /// <param name="command">コマンド文字列</param>
    /// <param name="arguments">引数</param>
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);
}
