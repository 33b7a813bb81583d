namespace drarira.effect
{
    /// <summary>
    /// 頂点管理データ
    /// </summary>
    public class VertexManagerData
    {
        /// <summary>
        /// 開始位置
        /// </summary>
        public int cacheIndex;

        /// <summary>
        /// サイズ
        /// </summary>
        public int size;

        /// <summary>
        /// 現在位置
        /// </summary>
        public int nowPos;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cacheIndex">開始位置</param>
        /// <param name="size">サイズ</param>
        public VertexManagerData(int cacheIndex, int size)
        {
            // nowPos is not assigned here, so every new instance starts with nowPos at 0, the int
            // default.
            this.cacheIndex = cacheIndex;
            this.size = size;
        }
    }
}
