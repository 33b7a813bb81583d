namespace drarira.game_object{
	using Microsoft.Xna.Framework;
	using drarira.image;

	/// <summary>
	/// プレイヤーの弱弾。
	/// </summary>
	public class PlayerBulletA2:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			// 属性を設定
			info.image.init("player_bullet",drarira.image.GameImage.ImageDiv.Animation,0);
			// Drawn partly transparent at 180, using animation index 0 of the shared image.
			info.image.a = 180;
			info.bounding.div = Bounding.BOX;
			// The box is 40 high but the step is 50, so successive boxes are 10 px apart along the
			// path.
			info.bounding.w = 40;
			info.bounding.h = 40;
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			info.pos.Y -= 50;
		}
		/// <summary>
		/// 死んでよいか。
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		/// <returns>真で死ぬ</returns>
		public override bool death(GameObjectInfo info){
			return true;
		}
	}
}
