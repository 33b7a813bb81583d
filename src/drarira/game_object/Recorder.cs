using System;

namespace drarira.game_object
{
    /// <summary>
    /// 記録オブジェクト
    /// </summary>
    public interface Recorder
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="o"></param>
        void init(Object o);

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="o"></param>
        bool action(Object o);

        /// <summary>
        /// リセット
        /// </summary>
        /// <param name="o"></param>
        void reset(Object o);

        /// <summary>
        /// 破棄
        /// </summary>
        /// <param name="o"></param>
        void dispose(Object o);
   }
}
