/*
 * Shows a floating number at a collected stone's spot that counts up to elementPow, drifts away on
 * fixed curves and fades out, removing itself after 120 frames. elementPow is set by the creator
 * just after create returns.
 */
namespace drarira.game_object{
	using Microsoft.Xna.Framework;

	/// <summary>
	/// ゲージ描画にオブジェクトを貸す。
	/// </summary>
	public class ElementStoneCounter:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			info.image.init("font_A_",drarira.image.GameImage.ImageDiv.Msg,0);
			info.image.msg = "0";
			info.image.scale(0.5f);
			info.image.a = 255;
			info.image.anchor = drarira.image.GameImage.Anchor.Right;
			info.screenDeathFlag = false;
			info.fVal[0] = info.pos.Y + 50;
			info.fVal[1] = info.pos.X;
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			int exFrame = 120;
			int noteFrame = 60;
			int dieFrame = 20;
			if(noteFrame > info.frame){
				int p = 0;
				if(info.frame != 0){
					// The shown value climbs linearly over 60 frames: for elementPow 300 at frame
					// 30 it reads 150, and from frame 60 on it shows the full value.
					p = (int)((float)info.elementPow / noteFrame * info.frame);
				}
				info.image.msg = p + "";
			}else{
				info.image.msg = info.elementPow + "";
			}
			float a = -0.04f;
			float v0 = 2;
			// Y starts 50 px below the spawn point, moves down at 2 px/frame and curves back up; X
			// drifts left at 2.3 px/frame while easing rightward.
			info.pos.Y = info.fVal[0] + v0 * info.frame + 0.5f * a * info.frame * info.frame;
			v0 = -2.3f;
			a = 0.02f;
			info.pos.X = info.fVal[1] + v0 * info.frame + 0.5f * a * info.frame * info.frame;
			if(exFrame - info.frame < dieFrame){
				// Alpha fades over the last 20 frames: at frame 110 it is 10 × 12.75 ≈ 127.
				info.image.a = (byte)((exFrame - info.frame) * (255f / dieFrame));
			}
			info.frame++;
			if(info.frame >= exFrame){
				info.hp = 0;
			}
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
