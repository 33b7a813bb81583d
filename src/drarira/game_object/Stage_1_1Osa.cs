/*
 * Drives one enemy that carries two child images at its sides, from setup through each frame's
 * update to its removal. init loads the images, box bounds, hp by difficulty level, the first
 * mover and an attached effect. move then runs every frame in one of two modes. While hackingFlag
 * is set, the enemy stands still, shakes, and at levels 2 and 3 fires aimed spreads as hacking
 * damage builds up. Otherwise it travels, stops at stopTime, fires a level-specific pattern around
 * that stop and then takes a new mover built from the turn values. The counter iVal[3], the sweep
 * angles fVal[0] and fVal[1], and frame are shared across both modes.
 */
namespace drarira.game_object {
	public class Stage_1_1Osa : GameObject {
		public override void init(GameObjectInfo info) {
			info.image.init("middle_zako", drarira.image.GameImage.ImageDiv.Animation, 0);
			info.image.scale(1.2f);
			info.bounding.div = Bounding.BOX;
			info.bounding.w = 200;
			info.bounding.h = 110;
			info.level = drarira.shooting_info.ShootingInfo.enemyLevel;
			info.screenDeathFlag = false;
			// The mover is created from dd, s, a and aLimit, and goInfo points it back at this
			// object's handle so the mover can act on it.
			info.moverInfo = BasicMover.create(info.dd, info.s, info.a, info.aLimit);
			info.moverInfo.info.goInfo = info.getHandle();
			// Two child images are set up as mirror copies 100 units to the left and right and 10
			// units up; move spins them in opposite directions.
			info.childImageFlag = 2;
			info.childImage[0].init("soldia_option.png", drarira.image.GameImage.ImageDiv.AnimationImage, 0);
			info.childImage[0].x = -100f;
			info.childImage[0].y = -10;
			info.childImage[0].scale(1.2f);
			info.childImage[1].init("soldia_option.png", drarira.image.GameImage.ImageDiv.AnimationImage, 0);
			info.childImage[1].x = 100f;
			info.childImage[1].y = -10;
			info.childImage[1].scale(1.2f);
			// Level 1 gives 250 hp and level 2 gives 500. Any other value, including 0 or 4, falls
			// through to 700. maxHp is copied after this branch so it always matches the starting
			// hp.
			if (info.level == 1) {
				info.hp = 250;
			}else if (info.level == 2) {
				info.hp = 500;
			}else {
				info.hp = 700;
			}
			info.maxHp = info.hp;
			// These are the two sweep angles used at levels 2 and 3. fVal[0] starts at 30 and is
			// raised, fVal[1] starts at 150 and is lowered, so the left and right streams turn in
			// opposite directions.
			info.fVal[0] = 30f;
			info.fVal[1] = 150f;
			// The effect is tied to this object's handle and is deleted in death.
			info.effectHandle = drarira.effect.EffectManager.effect("zako_osa_effect", info.pos.X, info.pos.Y, 0f, new Microsoft.Xna.Framework.Vector3(0f, 0, 0), info.getHandle());
		}
		protected override void move(GameObjectInfo info) {
			if (info.hackingFlag) {
				info.movingFlag = false;
				// iVal[3] counts frames on which hacking damage arrived, and hackingDamageCount is
				// cleared each time. At level 2, a volley fires once the counter is above 5. The
				// counter is then reset to 0 and raised to 1, so each later volley needs six more
				// damaged frames. Level 1 only counts and never fires here.
				if (info.hackingDamageCount > 0) {
					if (info.level != 1) {
						if (info.level == 2) {
							if (info.iVal[3] > 5) {
								float d = drarira.util.Util.toDegrees(info.pos.X, info.pos.Y, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y);
								float range = 10f;
								int ways = 4;
								// The spread is centered on the player's direction. At level 2 the
								// range is 10 over 4 ways, a step of 10/3, giving d-5, d-1.67,
								// d+1.67 and d+5. At level 3 the range is 20 over 8 ways, spanning
								// d-10 to d+10.
								float startD = d - range / 2f;
								for (int i = 0; i < ways; i++) {
									float degree = startD + range / (ways - 1) * i;
									game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(degree, 3f));
								}
								game_object.NormalEnemyBullet.playBullet2Se();
								info.iVal[3] = 0;
							}
						}else if (info.level == 3) {
							if (info.iVal[3] > 3) {
								float d = drarira.util.Util.toDegrees(info.pos.X, info.pos.Y, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y);
								float range = 20f;
								int ways = 8;
								float startD = d - range / 2f;
								for (int i = 0; i < ways; i++) {
									float degree = startD + range / (ways - 1) * i;
									game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(degree, 6f));
								}
								game_object.NormalEnemyBullet.playBullet2Se();
								info.iVal[3] = 0;
							}
						}
					}
					info.iVal[3]++;
					info.hackingDamageCount = 0;
				}
				// Every third frame the image is jolted horizontally by randFloat(5f) minus 2.5.
				if (info.hackingTime % 3 == 0) {
					info.image.x = drarira.canvas.GameManager.effectRandom.randFloat(5f) - 2.5f;
				}
				if (info.hackingTime % 30 == 0) {
					drarira.sound.SoundManager.playSE("enemy_hacking", true);
				}
				// hackingTime counts down to 0. At that point normal behavior resumes and the lock
				// effect is deleted.
				info.hackingTime--;
				if (info.hackingTime <= 0) {
					info.hackingFlag = false;
					info.lockEffectHandle.delete(30);
				}
			}else {
				if (info.level == 1) {
					// The level 1 window runs from stopTime to stopTime plus stopingTime. iVal[3]
					// is raised every frame, even outside the window. When iVal[3] is a multiple
					// of 100, each side fires a needle aimed at the player from its own position.
					// Each bullet fires only while this enemy's position lies within the screen
					// bounds.
					if (info.frame >= info.stopTime && info.frame <= info.stopTime + info.stopingTime) {
						if (info.iVal[3] % 100 == 0 && info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
							game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X + 100, info.pos.Y - 10, "red_needle_bullet"), BasicMover.create(util.Util.toDegrees(info.pos.X + 100, info.pos.Y - 10, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y), 2f));
							game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X - 100, info.pos.Y - 10, "red_needle_bullet"), BasicMover.create(util.Util.toDegrees(info.pos.X - 100, info.pos.Y - 10, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y), 2));
							game_object.NormalEnemyBullet.playBullet2Se();
						}
						// When iVal[3] mod 350 equals 250, three shots go out at the player's
						// angle and at 20 degrees to either side.
						if (info.iVal[3] % 350 == 250 && info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
							float d = util.Util.toDegrees(info.pos.X, info.pos.Y, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y);
							game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(d, 4f));
							game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(d + 20f, 4f));
							game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(d - 20f, 4f));
							game_object.NormalEnemyBullet.playBullet2Se();
						}
					}
					info.iVal[3]++;
				}else if (info.level == 2) {
					// Levels 2 and 3 open the window 60 frames before stopTime and raise iVal[3]
					// only inside it. Every fifth count the sweep angles move by 12 degrees, even
					// when off screen. This keeps the sweep continuous while firing is suppressed.
					if (info.frame >= info.stopTime - 60 && info.frame <= info.stopTime + info.stopingTime) {
						info.iVal[3]++;
						if (info.iVal[3] % 5 == 0) {
							info.fVal[0] += 12f;
							info.fVal[1] -= 12f;
							if (info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X - 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[0], 3.5f));
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X + 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[1], 3.5f));
								game_object.NormalEnemyBullet.playBullet2Se();
							}
						}
						if (info.iVal[3] % 50 == 0 && info.frame >= 150 && info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
							float d = drarira.util.Util.toDegrees(info.pos.X, info.pos.Y, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y);
							float range = 120f;
							int ways = 8;
							// Volleys alternate on iVal[3]/50. Even quotients fire 8 shots from
							// d-60 to d+60, a step of 120/7, about 17.14. Odd quotients fire 7
							// shots shifted by half a step, about 8.57, so they fill the gaps of
							// the previous volley. No volley fires before frame 150.
							if (info.iVal[3] / 50 % 2 == 0) {
								float startD = d - range / 2f;
								for (int i = 0; i < ways; i++) {
									float degree = startD + range / (ways - 1) * i;
									game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(degree, 4.5f));
								}
							}else {
								float startD = d - range / 2f + range / (ways - 1) / 2f;
								for (int i = 0; i < ways - 1; i++) {
									float degree = startD + range / (ways - 1) * i;
									game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "orange_ring_bullet"), BasicMover.create(degree, 4.5f));
								}
							}
							sound.SoundManager.playSE("bullet1", true);
						}
					}
				}else if (info.level == 3) {
					if (info.frame >= info.stopTime - 60 && info.frame <= info.stopTime + info.stopingTime) {
						info.iVal[3]++;
						if (info.iVal[3] % 5 == 0) {
							info.fVal[0] += 19f;
							info.fVal[1] -= 19f;
							if (info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X - 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[0], 4.5f));
								// Each side also fires directly opposite its sweep angle by adding
								// 180, which makes four streams per firing.
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X - 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[0] + 180f, 4.5f));
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X + 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[1], 4.5f));
								game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X + 100f, info.pos.Y - 10, "red_ring_bullet"), BasicMover.create(info.fVal[1] + 180f, 4.5f));
								game_object.NormalEnemyBullet.playBullet2Se();
							}
						}
						if (info.iVal[3] % 40 == 0 && info.frame >= 150 && info.pos.X >= 0 && info.pos.Y >= 0 && info.pos.X <= canvas.GameManager.width && info.pos.Y <= canvas.GameManager.height) {
							float d = drarira.util.Util.toDegrees(info.pos.X, info.pos.Y, game_object.GameObjectManager.player.pos.X, game_object.GameObjectManager.player.pos.Y);
							float range = 160f;
							int ways = 8;
							// As at level 2, volleys alternate between full and half-step-shifted
							// layouts, here every 40 counts over a range of 160. Each direction
							// becomes a cluster of 5 shots at offsets of -4, -2, 0, 2 and 4
							// degrees. That gives 40 or 35 bullets per volley.
							if (info.iVal[3] / 40 % 2 == 0) {
								float startD = d - range / 2f;
								for (int i = 0; i < ways; i++) {
									float degree = startD + range / (ways - 1) * i;
									for (int j = 0; j < 5; j++) {
										game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(degree - 4f + j * 2, 6f));
									}
								}
							}else {
								float startD = d - range / 2f + range / (ways - 1) / 2f;
								for (int i = 0; i < ways - 1; i++) {
									float degree = startD + range / (ways - 1) * i;
									for (int j = 0; j < 5; j++) {
										game_object.GameObjectManager.initMover(game_object.NormalEnemyBullet.create(info.pos.X, info.pos.Y, "orange_ring_bullet"), BasicMover.create(degree - 4f + j * 2, 6f));
									}
								}
							}
							sound.SoundManager.playSE("bullet1", true);
						}
					}
				}
				// These are exact-frame checks, so each fires on only one frame.
				if (info.frame == info.stopTime) {
					info.movingFlag = false;
				}
				if (info.frame == info.stopTime + info.stopingTime) {
					// The old mover is disposed through moverManager before its reference is
					// overwritten. The replacement is relinked with goInfo, as in init.
					game_object.GameObjectManager.moverManager.dispose(info.moverInfo);
					info.moverInfo = BasicMover.create((float)info.turnD, info.turnSpeed, info.turnA, info.turnALimit);
					info.moverInfo.info.goInfo = info.getHandle();
					info.movingFlag = true;
				}
			}
			// The child images spin in both modes, at 3 degrees per frame in opposite directions.
			info.childImage[0].d += 3f;
			info.childImage[1].d -= 3f;
			info.frame++;
		}
		/// <summary>
		/// Removes the attached effect, hands the object to deathZako and returns true.
		/// </summary>
		public override bool death(GameObjectInfo info) {
			info.effectHandle.delete(10);
			game_object.GameObjectManager.deathZako(info, true);
			return true;
		}
	}
}
