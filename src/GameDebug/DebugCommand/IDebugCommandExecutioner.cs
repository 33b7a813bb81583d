/*
 * Contract for any object that runs a debug command string.
 */
namespace GameDebug
{
    /// <summary>
    /// デバッグ実行者
    /// </summary>
    public interface IDebugCommandExecutioner
    {
        void ExecuteCommand(string command);
    }
}
