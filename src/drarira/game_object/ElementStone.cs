/*
 * Drives a collectible stone that first rises on a slowing upward arc, then homes in on the player
 * and is collected on contact. init picks the sprite and starting scale from stoneLevel and stores
 * the launch Y in fVal[0]; move reuses fVal[0] as homing speed once the arc ends, and keeps scale
 * in fVal[1] and alpha in fVal[2]. When hp reaches zero, death spawns an ElementStoneCounter
 * carrying the same elementPow, adds that value to the ShootingInfo totals, raises the lock gauge
 * and plays the pickup sound.
 */
namespace drarira.game_object{
	using System;
	using Microsoft.Xna.Framework;
	using drarira.sound;
	using drarira.shooting_info;
	using drarira.util;

	/// <summary>
	/// エレメントストーン。
	/// </summary>
	public class ElementStone:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			// Level 1 draws at scale 0.6 and level 2 at 0.8; any other level, including 0 or above
			// 2, falls to the last branch at full size.
			if(info.stoneLevel == 1){
				info.image.init("element_stone_y",drarira.image.GameImage.ImageDiv.Animation,0);
				info.fVal[1] = 0.6f;
			}
			else if(info.stoneLevel == 2){
				info.image.init("element_stone_high",drarira.image.GameImage.ImageDiv.Animation,0);
				info.fVal[1] = 0.8f;
			}else{
				info.image.init("element_stone_p",drarira.image.GameImage.ImageDiv.Animation,0);
				info.fVal[1] = 1.0f;
			}
			info.screenDeathFlag = false;
			info.image.scale(info.fVal[1]);
			info.image.a = 200;
			info.fVal[2] = 200;
			// fVal[0] holds the launch Y only for the arc phase; from frame 42 on, move overwrites
			// it with the homing speed.
			info.fVal[0] = info.pos.Y;
			info.iVal[0] = 0;
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			// With v0 = -4 and a = 0.05, velocity is -4 + 0.05t and would only reach zero at frame
			// 80, so the stone rises the whole phase; at frame 41 it sits about 122 px above the
			// launch point.
			if(info.frame < 42){
				float a = 0.05f;
				float v0 = -4;
				info.pos.Y = info.fVal[0] + v0 * info.frame + 0.5f * a * info.frame * info.frame;
			}else{
				if(info.iVal[0] == 0){
					// iVal[0] makes the switch run once: the homing speed starts at 25 and drops
					// by 0.05 per frame until it goes just below 15, about 200 frames later.
					info.fVal[0] = 25;
					info.iVal[0] = 1;
				}
				float rd = Util.toRadian(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y);
				info.pos.X += info.fVal[0] * (float)Math.Cos(rd);
				info.pos.Y += info.fVal[0] * (float)Math.Sin(rd);
				if(info.fVal[0] > 15){
					info.fVal[0] -= 0.05f;
				}
				float l = Util.length(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y);
				// The stone counts as caught once it is closer than one step plus a pixel, so a
				// fast stone cannot step past the player.
				if(l < info.fVal[0] + 1){
					info.hp = 0;
				}
				// Within 150 px, each frame scale drops 0.1 (floor 0.1) and alpha drops 20 (floor
				// 10), so a full-size stone shrinks to its floor in about 9 frames.
				if(l < 150){
					info.fVal[1] = Math.Max(0.1f,info.fVal[1] - 0.1f);
					info.fVal[2] = Math.Max(10,info.fVal[2] - 20);
				}
				info.image.scale(info.fVal[1]);
				info.image.a = (byte)info.fVal[2];
			}
			info.frame++;
		}
		/// <summary>
		/// 死んでよいか。
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		/// <returns>真で死ぬ</returns>
		public override bool death(GameObjectInfo info){
			GameObjectManager.create("ElementStoneCounter",info.pos.X,info.pos.Y,1,5,GameObjectManager.createElementStoneCounterEffect()).elementPow = info.elementPow;
			ShootingInfo.elementPow += info.elementPow;
			ShootingInfo.nowFrameExp += info.elementPow;
			ShootingInfo.lockGage += 100;
			// The gauge is capped at lockCountList for the current level times 1000; level is
			// 1-based, hence the -1.
			if(ShootingInfo.lockGage > Player.lockCountList[ShootingInfo.level - 1] * 1000){
				ShootingInfo.lockGage = Player.lockCountList[ShootingInfo.level - 1] * 1000;
			}
			SoundManager.playSE("element_get",true);
			return true;
		}
	}
}
