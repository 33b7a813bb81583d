/*
 * Flies a lock-on laser head from the player to a target along a randomized four-point curve for
 * 30 frames, then lingers until frame 50. init reads the target once, builds the control points
 * into fVal[0..7] and starts a laser effect chosen by iVal[0]; move evaluates the curve each frame
 * and feeds the offset from the start into that effect. There is no collision box, so the object
 * itself hits nothing.
 */
namespace drarira.game_object{
	using System;
	using Microsoft.Xna.Framework;
	using drarira.effect;
	using drarira.util;
	using drarira.canvas;

	/// <summary>
	/// プレイヤーのロックオンレーザー。
	/// </summary>
	public class LockOnLaser:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			info.image.init("player_bullet",drarira.image.GameImage.ImageDiv.Animation,0);
			info.image.a = 0;
			info.screenDeathFlag = false;
			info.bounding.div = Bounding.NONE;
			GameObjectInfo target = GameObjectManager.getGameObject(info.target);
			// A size value built from the horizontal and vertical gaps to the target; it sets how
			// far the second control point may swing sideways.
			double length = Math.Sqrt(Math.Abs(target.pos.X - info.pos.X) * 2 + Math.Abs(target.pos.Y - info.pos.Y) * 2);
			float ra = 0.5f;
			float cX = (1 - ra) * info.pos.X + ra * target.pos.X;
			float cY = (1 - ra) * info.pos.Y + ra * target.pos.Y;
			float d = (float)Math.Atan2(info.pos.Y - cY,info.pos.X - cX);
			float clr = 60 * (float)length;
			// lx/ly and rx/ry lie on either side of the start–target midpoint, perpendicular to
			// that line at distance clr, and c1 is a random point between them.
			float lx = (float)(cX + clr * Math.Cos(d + (Math.PI/2)));
			float ly = (float)(cY + clr * Math.Sin(d + (Math.PI/2)));
			float rx = (float)(cX + clr * Math.Cos(d - (Math.PI/2)));
			float ry = (float)(cY + clr * Math.Sin(d - (Math.PI/2)));
			ra = GameManager.effectRandom.randFloat(1f);
			float c1x = (1 - ra) * lx + ra * rx;
			float c1y = (1 - ra) * ly + ra * ry;
			cX = info.pos.X;
			cY = 300 + info.pos.Y;
			d = (float)Math.Atan2(info.pos.Y - cY,info.pos.X - cX);
			clr = 1000;
			lx = (float)(cX + clr * Math.Cos(d + (Math.PI/2)));
			ly = (float)(cY + clr * Math.Sin(d + (Math.PI/2)));
			rx = (float)(cX + clr * Math.Cos(d - (Math.PI/2)));
			ry = (float)(cY + clr * Math.Sin(d - (Math.PI/2)));
			ra = GameManager.effectRandom.randFloat(1f);
			float c0x = (1 - ra) * lx + ra * rx;
			float c0y = (1 - ra) * ly + ra * ry;
			// Layout of the stored points: start (0,1), c0 (2,3), target (4,5), c1 (6,7); move
			// passes them to Util.bezier in this order.
			info.fVal[0] = info.pos.X;
			info.fVal[1] = info.pos.Y;
			info.fVal[2] = c0x;
			info.fVal[3] = c0y;
			info.fVal[4] = target.pos.X;
			info.fVal[5] = target.pos.Y;
			info.fVal[6] = c1x;
			info.fVal[7] = c1y;
			// iVal[0] chooses the laser effect: 0 and 1 get their own effect names, and every
			// other value uses the third.
			if(info.iVal[0] == 0){
				info.lockEffectHandle = EffectManager.effect("player_hacking_laser_1",info.pos.X,info.pos.Y,0,Vector3.Zero,GameObjectHandle.Null);
			}else if(info.iVal[0] == 1){
				info.lockEffectHandle = EffectManager.effect("player_hacking_laser_2",info.pos.X,info.pos.Y,0,Vector3.Zero,GameObjectHandle.Null);
			}else{
				info.lockEffectHandle = EffectManager.effect("player_hacking_laser_3",info.pos.X,info.pos.Y,0,Vector3.Zero,GameObjectHandle.Null);
			}
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			if(info.frame < 30){
				// t runs from 0 to 29/30, so the head is always short of the parameter's end value
				// of 1.
				Vector2 p = Util.bezier(new Vector2(info.fVal[0],info.fVal[1]),new Vector2(info.fVal[2],info.fVal[3]),new Vector2(info.fVal[4],info.fVal[5]),new Vector2(info.fVal[6],info.fVal[7]),(float)info.frame / 30);
				info.pos.X = p.X;
				info.pos.Y = p.Y;
				info.lockEffectHandle.setManualAction("laser",delegate(EffectData data){
					// The effect receives the head's offset from the start, with Y negated to suit
					// the effect's coordinate axes.
					StateValue.setManualValue(info.pos.X - info.fVal[0],data.coordinateMoveXSVD);
					StateValue.setManualValue(-(info.pos.Y - info.fVal[1]),data.coordinateMoveYSVD);
				});
			}
			info.frame++;
			// After the curve ends the object idles for 20 frames, then dies.
			if(info.frame >= 50){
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
