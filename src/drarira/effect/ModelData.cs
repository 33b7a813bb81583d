using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace drarira.effect
{
    /// <summary>
    /// 3Dモデルデータクラス
    /// </summary>
    public class ModelData
    {
        /// <summary>
        /// 描画モデル
        /// </summary>
        public Model model;

        /// <summary>
        /// ワールド行列
        /// </summary>
        public Matrix world;

        /// <summary>
        /// 描画色
        /// </summary>
        public Color color;
    }
}
