/*
 * Runs a round small enemy that steers with a SearchMover toward the player and shoots aimed
 * bullets whose rate and speed depend on the enemy level taken at spawn. While hacked, it stops,
 * shakes, and only fires in response to hacking damage; when hackingTime runs out it returns to
 * normal fire. iVal[3] is the shared fire counter for both modes.
 */
namespace drarira.game_object{
	using Microsoft.Xna.Framework;
	using drarira.util;
	using drarira.sound;

	/// <summary>
	/// ステージ1-1の丸型雑魚。
	/// </summary>
	public class Stage_1_1MaruZako:GameObject{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override public void init(GameObjectInfo info){
			info.image.init("maru_zako",drarira.image.GameImage.ImageDiv.Animation,0);
			info.image.scale(1.2f);
			info.bounding.div = Bounding.BOX;
			info.bounding.w = 40;
			info.bounding.h = 40;
			info.screenDeathFlag = false;
			info.level = shooting_info.ShootingInfo.enemyLevel;
			// The mover gets the player handle and the spawn's steering values, and is linked back
			// to this object so it can move it.
			info.moverInfo = SearchMover.create(GameObjectManager.player.getHandle(),info.dd,info.turnD,(int)info.curvePow,(int)info.turnA,info.s,0,0);
			info.moverInfo.info.goInfo = info.getHandle();
		}
		/// <summary>
		/// 移動処理
		/// </summary>
		/// <param name="info">ゲームオブジェクト属性</param>
		override protected void move(GameObjectInfo info){
			// Hacked mode: movingFlag is cleared every frame, and shots happen only on frames
			// where hacking damage arrived.
			if(info.hackingFlag){
				info.movingFlag = false;
				if(info.hackingDamageCount > 0){
					if(info.level == 1){
						// 何も生成しない
					}else if(info.level == 2){
						// 一定時間を立たねば、撃たない。
						if(info.iVal[3] > 5){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"red_vec_bullet"),BasicMover.create(Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y),2));
							NormalEnemyBullet.playBullet2Se();
							info.iVal[3] = 0;
						}
					}else if(info.level == 3){
						// 常に撃つ
						GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"red_vec_bullet"),BasicMover.create(Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y),2));
						NormalEnemyBullet.playBullet2Se();
					}
					// This also advances the counter for levels 1 and 3, so hacking damage shifts
					// when normal fire resumes.
					info.iVal[3]++;
					info.hackingDamageCount = 0;
				}
				// Every third hacking frame the sprite shakes horizontally by randFloat(10) minus
				// 5.
				if(info.hackingTime % 3 == 0){
					info.image.x = canvas.GameManager.effectRandom.randFloat(10) - 5;
				}
				if(info.hackingTime % 30 == 0){
					SoundManager.playSE("enemy_hacking",true);
				}
				info.hackingTime --;
				// When hacking expires, the lock effect is told to delete over 30.
				if(info.hackingTime <= 0){
					info.hackingFlag = false;
					info.lockEffectHandle.delete(30);
				}
			}else{
				// 通常の撃ち方
				if(info.level == 1){
					// Level 1 fires once, when the counter equals exactly 120, and never resets
					// it.
					if(info.iVal[3] == 120){
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"red_vec_bullet"),BasicMover.create(Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y),2));
							NormalEnemyBullet.playBullet2Se();
						}
					}
				}else if(info.level == 2){
					// The counter resets even when off screen, so level 2 keeps a 41-frame rhythm
					// at speed 3; level 3 uses 21 frames at speed 6.
					if(info.iVal[3] > 40){
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"red_vec_bullet"),BasicMover.create(Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y),3));
							NormalEnemyBullet.playBullet2Se();
						}
						info.iVal[3] = 0;
					}
				}else if(info.level == 3){
					if(info.iVal[3] > 20){
						if(info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height){
							GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X,info.pos.Y,"red_vec_bullet"),BasicMover.create(Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y),6));
							NormalEnemyBullet.playBullet2Se();
						}
						info.iVal[3] = 0;
					}
				}
				// The sprite turns to face the player every normal frame.
				info.image.d = drarira.util.Util.toDegrees(info.pos.X,info.pos.Y,GameObjectManager.player.pos.X,GameObjectManager.player.pos.Y);
				info.iVal[3]++;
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
