/*
 * Runs a tank-type small enemy built from a body sprite plus three child images: two tread rings
 * and a turret. The body follows a BasicMover and at stopTime switches to a second mover using the
 * turn settings. In normal mode the turret (dVal[0]) turns by the shorter way toward the player
 * and fires along it, with level setting the pattern. While hacked it stops, shakes all four
 * images together, and fires only when hit by hacking damage.
 */
namespace drarira.game_object{
	using System;
	using Microsoft.Xna.Framework;
	using drarira.util;
	using drarira.sound;
	using drarira.image;

	/// <summary>
	/// ステージ1-1の戦車型雑魚。
	/// </summary>
	public class Stage_1_1TankZako:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			info.image.init("tank_zako.png",drarira.image.GameImage.ImageDiv.AnimationImage,0);
			info.image.scale(1.2f);
			info.bounding.div = Bounding.BOX;
			info.bounding.w = 40;
			info.bounding.h = 40;
			info.screenDeathFlag = false;
			info.level = shooting_info.ShootingInfo.enemyLevel;
			info.moverInfo = BasicMover.create(info.dd,info.s);
			info.moverInfo.info.goInfo = info.getHandle();
			// 子画像利用
			info.childImageFlag = 3;
			// Child 2 is the turret; children 0 and 1 are the right and left treads.
			info.childImage[2].init("tank_zako_gun.png",drarira.image.GameImage.ImageDiv.AnimationImage,0);
			info.childImage[2].x = -1f;
			info.childImage[2].y = 1f;
			info.childImage[2].scale(1.2f);
			var dirLen = Util.length(0,0,26,0);
			info.childImage[0].init("tank_zako_ring_r.png",drarira.image.GameImage.ImageDiv.AnimationImage,0);
			// Treads sit 26 px from the center, at 90° either side of the travel angle dd; dd = 90
			// puts them at (26,0) and (-26,0).
			info.childImage[0].x = dirLen * (float)Math.Cos(MathHelper.ToRadians(info.dd - 90));
			info.childImage[0].y = dirLen * (float)Math.Sin(MathHelper.ToRadians(info.dd - 90));
			info.childImage[0].scale(1.2f);
			info.childImage[1].init("tank_zako_ring_l.png",drarira.image.GameImage.ImageDiv.AnimationImage,0);
			info.childImage[1].x = dirLen * (float)Math.Cos(MathHelper.ToRadians(info.dd + 90));
			info.childImage[1].y = dirLen * (float)Math.Sin(MathHelper.ToRadians(info.dd + 90));
			info.childImage[1].scale(1.2f);
			// The turret angle is kept 90° below the bullet angle, so shots use dVal[0] + 90;
			// fVal[1] and fVal[2] start at 99999 to mean "not yet set".
			info.dVal[0] = (info.dd - 90) % 360; // 本体左右の回転
			info.iVal[0] = (int)info.dd;	//　自国の回転
			info.fVal[1] = 99999;	// 等間隔での生成角度
			info.fVal[2] = 99999;	// 等間隔での生成角度
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			if(info.hackingFlag){
				info.movingFlag = false;
				if(info.hackingDamageCount > 0){
					if(info.level == 1){
						// 何も生成しない
					}else if(info.level == 2){
						// リングを2分の一angle分左右に回転させる
						info.dVal[0] += 18.5;
						GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create((float)info.dVal[0] + 90,2));
						NormalEnemyBullet.playBullet2Se();
						info.iVal[3] = 0;
					}else if(info.level == 3){
						// 45度左右に角度をとる
						if(info.fVal[1] == 99999){
							info.fVal[1] = (float)info.dVal[0] + 45 + 90;
							info.fVal[2] = (float)info.dVal[0] - 45 + 90;
						}
						// Each damage frame moves them 12.5° toward each other before firing, so
						// the first pair flies at ±32.5° and they cross after about four hits.
						info.fVal[1] += -1 * 25 * 0.5f;
						info.fVal[2] -= -1 * 25 * 0.5f;
						GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create(info.fVal[1],2));
						GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create(info.fVal[2],2));
						NormalEnemyBullet.playBullet2Se();
					}
					info.iVal[3]++;
					info.hackingDamageCount = 0;
				}
				// The shake offset is applied to the children as a difference from the body's old
				// offset, so the treads and turret keep their places relative to the body.
				if(info.hackingTime % 3 == 0){
					float x = canvas.GameManager.effectRandom.randFloat(10) - 5;
					for(int i = 0;i < 3;i++){
						info.childImage[i].x += x - info.image.x;
					}
					info.image.x = x;
				}
				if(info.hackingTime % 30 == 0){
					SoundManager.playSE("enemy_hacking",true);
				}
				info.hackingTime --;
				if(info.hackingTime <= 0){
					info.hackingFlag = false;
					info.lockEffectHandle.delete(30);
				}
			}else{
				// 通常の撃ち方
				if(info.level == 1){
					// As with the round enemy, level 1 fires only when the counter is exactly 120;
					// level 2 fires every 51 frames at speed 6.
					if(info.iVal[3] == 120){
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create((float)info.dVal[0] + 90,2));
							NormalEnemyBullet.playBullet2Se();
						}
					}
				}else if(info.level == 2){
					if(info.iVal[3] > 50){
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create((float)info.dVal[0] + 90,6));
							NormalEnemyBullet.playBullet2Se();
						}
						info.iVal[3] = 0;
					}
				}else if(info.level == 3){
					// Level 3 fires a burst on even counter values 0 to 14, eight frames with two
					// bullets 10° either side of fVal[0] + 90.
					if(info.iVal[3] % 2 == 0 && info.iVal[3] < 15){
						if(info.fVal[0] == 1E8){
							info.fVal[0] = (float)info.dVal[0];
						}
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create(info.fVal[0] + 90 - 10,6));
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"blue_ring_bullet"),BasicMover.create(info.fVal[0] + 90 + 10,6));
							NormalEnemyBullet.playBullet2Se();
						}
					}
					// Every 120 frames the counter restarts and fVal[0] is set to the 1E8 marker,
					// so the next burst takes the turret's current angle and holds it for the
					// whole burst.
					if(info.iVal[3] >= 120){
						info.fVal[0] = 1E8f;
						info.iVal[3] = 0;
					}
				}
				info.iVal[1] += 10;
				// 角度を回収
				float targetD = (drarira.util.Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y) - 90) % 360;
				// When the gap is 180° or more, the target is moved by 360° so the lerp goes the
				// short way: turret 10, target 350 gives -10, and turret 350, target 10 gives 370.
				if(Math.Abs(targetD - info.dVal[0]) >= 180){
					// 負へ
					if(targetD > info.dVal[0]){
						targetD = (360 - targetD) * -1;
					}else{
						targetD = targetD + 360;
					}
				}
				// 最短距離回転のアルゴリズム
				info.dVal[0] = MathHelper.Lerp((float)info.dVal[0],targetD,0.04f) % 360;
			
				info.image.d = info.iVal[0] - 90;
				info.childImage[2].d = (float)info.dVal[0];
				// リングを回転できるように
				info.childImage[0].d = info.iVal[1];
				info.childImage[1].d = -info.iVal[1];
				info.iVal[3]++;
				// At stopTime the first mover is released and replaced by one built from turnD,
				// turnSpeed, turnA and turnALimit.
				if(info.frame == info.stopTime){
					GameObjectManager.moverManager.dispose(info.moverInfo);
					info.moverInfo = BasicMover.create((float)info.turnD,info.turnSpeed,info.turnA,info.turnALimit);
					info.moverInfo.info.goInfo = info.getHandle();
					info.movingFlag = true;
				}
				// frame advances only in normal mode, so time spent hacked delays reaching
				// stopTime.
				info.frame ++;
			}
		}
		/// <summary>
		/// 死んでよいか。
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		/// <returns>真で死ぬ</returns>
		public override bool death(GameObjectInfo info){
			GameObjectManager.deathZako(info,false);
			return true;
		}
	}
}
