/*
 * Severity of echoed debug text; numbering starts at 1, not 0.
 */
namespace GameDebug
{
    /// <summary>
    /// デバッグメッセージ
    /// </summary>
    public enum DebugCommandMessage
    {
        Standard = 1,
        Error = 2,
        Warning = 3,
    }
}
