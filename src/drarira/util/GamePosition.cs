using Microsoft.Xna.Framework;

namespace drarira.util
{
	/// <summary>
	/// ゲームオブジェクトが座標を持つためのインターフェース
	/// </summary>
	public interface GamePosition
	{
		/// <summary>
		/// 座標を入手する
		/// </summary>
		/// <returns></returns>
		Vector2 getPos();

	}
}
