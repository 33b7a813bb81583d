namespace drarira.game_object
{
    /// <summary>
    /// 記録情報サブルーチンインターフェース
    /// </summary>
    public interface RecorderInfoSub
    {
        // 記録時のルーチン
        void init();
   }
}
