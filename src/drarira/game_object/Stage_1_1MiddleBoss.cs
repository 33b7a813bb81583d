/*
 * A mid-stage boss with three difficulty levels. init picks images and hit points by level,
 * publishes the object as the current boss through ShootingInfo, and seeds the iVal and fVal
 * scratch slots. move then reads and updates those same slots on every call to run a hacking
 * countdown, an attack cycle that alternates between a bullet barrage and twin lasers, and a
 * figure-eight hover around the point where the entry mover stopped. After 2110 calls it stops
 * attacking and leaves on a new mover. death fades every effect handle the boss owns; on a kill it
 * also pays out score and element stones and turns every live enemy bullet into stones.
 */
namespace drarira.game_object
{
    using System;
    using Microsoft.Xna.Framework;
    using drarira.canvas;
    using drarira.effect;
    using drarira.image;
    using drarira.shooting_info;
    using drarira.sound;
    using drarira.util;

    public class Stage_1_1MiddleBoss : GameObject
    {
        /// <summary>
        /// Sets the shared boss globals first so the HUD and other code see this object as the
        /// active boss from its first frame. bossGageIn starts at 0 and viewHpFlag starts off.
        /// </summary>
        public override void init(GameObjectInfo info)
        {
            ShootingInfo.bossFlag = true;
            info.bossFlag = true;
            ShootingInfo.bossGageIn = 0;
            info.viewHpFlag = false;
            ShootingInfo.boss = info;
            info.level = ShootingInfo.enemyLevel;
            // Level 1 and level 2 differ only in hit points (2000 and 4000). Every level other
            // than 1 and 2 falls to the powered branch with 8000 hit points, and that branch also
            // sets trialBestFlag.
            if (info.level == 1)
            {
                info.image.init("golem_robo.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImageFlag = 2;
                info.childImage[0].init("golem_robo_l.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImage[1].init("golem_robo_r.png", GameImage.ImageDiv.AnimationImage, 0);
                info.hp = 2000;
            }
            else if (info.level == 2)
            {
                info.image.init("golem_robo.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImageFlag = 2;
                info.childImage[0].init("golem_robo_l.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImage[1].init("golem_robo_r.png", GameImage.ImageDiv.AnimationImage, 0);
                info.hp = 4000;
            }
            else
            {
                info.image.init("golem_robo_powered.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImageFlag = 4;
                info.childImage[0].init("golem_robo_powered_l.png", GameImage.ImageDiv.AnimationImage, 0);
                info.childImage[1].init("golem_robo_powered_r.png", GameImage.ImageDiv.AnimationImage, 0);
                info.hp = 8000;
                ShootingInfo.trialBestFlag = 1;
            }
            // bossMaxHp is copied after the level branch, so it matches whichever hit-point value
            // was chosen. The stock counters start at zero.
            ShootingInfo.bossMaxHp = info.hp;
            ShootingInfo.bossHpStockAttack = 0;
            ShootingInfo.bossHpStock = 0;
            // The hitbox is a 150 by 130 box, wide enough to cover the body and both arms.
            info.bounding.div = Bounding.BOX;
            info.bounding.w = 150;
            info.bounding.h = 130;
            // Each arm image sits on a small circle of radius 4 around an offset of (-140, 50) or
            // (140, 50) from the body. The right arm's angle is negated and shifted by 180 degrees
            // so it mirrors the left. For example, at frame 0 the left arm is at (-136, 50) and
            // the right arm is at (136, 50).
            info.childImage[0].x = (4f * ((float) Math.Cos(MathHelper.ToRadians(info.frame * 8)))) - 140f;
            info.childImage[0].y = (4f * ((float) Math.Sin(MathHelper.ToRadians(info.frame * 8)))) + 50f;
            info.childImage[1].x = (4f * ((float) Math.Cos(MathHelper.ToRadians((-info.frame * 8) + 180)))) + 140f;
            info.childImage[1].y = (4f * ((float) Math.Sin(MathHelper.ToRadians((-info.frame * 8) + 180)))) + 50f;
            // iVal[0] is the hover state (0 while the entry mover runs, 1 once hovering). iVal[1]
            // is the attack phase. iVal[5] to iVal[8] are the level 3 spiral timers, and iVal[5]
            // starts at 40 so the blue spiral opens without waiting.
            info.iVal[0] = 0;
            info.iVal[1] = 0;
            info.iVal[5] = 40;
            info.iVal[6] = 0;
            info.iVal[7] = 0;
            info.iVal[8] = 0;
            // fVal[4] and fVal[5] are the rotating barrage angles. fVal[6] and fVal[7] are the
            // spiral ring offsets, and the red one starts at 8.2 so the two spirals do not line
            // up.
            info.fVal[4] = 0f;
            info.fVal[5] = 0f;
            info.fVal[6] = 0f;
            info.fVal[7] = 8.2f;
            info.screenDeathFlag = false;
            // The entry mover takes the dd, s, a and aLimit values already stored on info. Setting
            // goInfo ties the mover back to this object's handle.
            info.moverInfo = BasicMover.create(info.dd, info.s, info.a, info.aLimit);
            info.moverInfo.info.goInfo = info.getHandle();
            // These are placeholder hover anchors. They are overwritten with the real position
            // once the boss stops.
            info.fVal[0] = 30f;
            info.fVal[1] = 150f;
            // iVal[10] counts damage checks during hacking at level 3. iVal[11] counts every move
            // call and drives the retreat.
            info.iVal[9] = 0;
            info.iVal[10] = 0;
            info.iVal[11] = 0;
            info.lockDefense = 1f;
            // This effect is attached to the boss handle and faded in death.
            info.effectHandle = EffectManager.effect("zako_osa_effect", info.pos.X, info.pos.Y, 0f, new Vector3(0f, 0f, 0f), info.getHandle());
        }

        /// <summary>
        /// The attack code runs before the hover code, and the phase-0 checks read iVal[0]. As a
        /// result, attacks start on the call after the hover state switches to 1.
        /// </summary>
        protected override void move(GameObjectInfo info)
        {
	        int count;
	        float baseAngle;
	        float angle;
            // While hacked, any damage since the last call triggers a counterattack that depends
            // on level. The damage count is then cleared, so each call reacts at most once.
            if (info.hackingFlag)
            {
                if (info.hackingDamageCount > 0)
                {
                    if (info.level != 1)
                    {
                        if (info.level == 2)
                        {
                            // Level 2 fires one red bullet aimed at the player at speed 3. Level 1
                            // does not counterattack.
                            GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "red_vec_bullet"), BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 3f));
                            NormalEnemyBullet.playBullet2Se();
                        }
                        else if (info.level == 3)
                        {
                            // The counter is tested before it is incremented. The first fan
                            // therefore fires on the fifth damaged call and every fourth damaged
                            // call after that (counter values 0,1,2,3 → 4 fires and resets).
                            if (info.iVal[10] > 3)
                            {
                                float aimAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                                float spread = 20f;
                                count = 8;
                                // This spreads 8 bullets evenly across 20 degrees centred on the
                                // player. The step is 20/7 ≈ 2.86 degrees, running from aim−10 to
                                // aim+10.
                                baseAngle = aimAngle - (spread / 2f);
                                for (int i = 0; i < count; i++)
                                {
                                    angle = baseAngle + ((spread / (count - 1)) * i);
                                    GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(angle, 6f));
                                }
                                NormalEnemyBullet.playBullet2Se();
                                info.iVal[10] = 0;
                            }
                            info.iVal[10]++;
                        }
                    }
                    info.hackingDamageCount = 0;
                }
                // The hacking sound plays whenever the remaining time is a multiple of 30, which
                // is about every 30 calls.
                if ((info.hackingTime % 30) == 0)
                {
                    SoundManager.playSE("enemy_hacking", true);
                }
                info.hackingTime--;
                // When the countdown reaches zero, hacking ends and its effect fades over 30
                // frames.
                if (info.hackingTime <= 0)
                {
                    info.hackingFlag = false;
                    info.bossHackingEffectHandle.delete(30);
                }
            }
            info.iVal[11]++;
            // From call 2051 to 2109 the attack patterns stop but the hover logic below keeps
            // running. This copy of it mirrors the one in the attack branch.
            if (info.iVal[11] > 2050)
            {
                if (info.iVal[11] < 2110)
                {
                    if (info.iVal[0] == 0)
                    {
                        if (info.frame == info.stopTime)
                        {
                            info.movingFlag = false;
                            info.iVal[0] = 1;
                            info.fVal[0] = info.pos.X;
                            info.fVal[1] = info.pos.Y;
                            info.fVal[2] = 0f;
                            info.fVal[3] = 0f;
                        }
                    }
                    else if (info.iVal[0] == 1)
                    {
                        float rangeX = 350f;
                        float rangeY = 100f;
                        float period = 450f;
                        // The hover is a 1:2 Lissajous figure-eight. X swings ±350/π ≈ ±111 px and
                        // Y swings ±100/π ≈ ±32 px around the anchor. X completes one cycle every
                        // 450 calls, and Y, advancing twice as fast, completes two.
                        info.pos.X = ((rangeX * ((float) Math.Sin(info.fVal[2]))) / MathHelper.Pi) + info.fVal[0];
                        info.pos.Y = ((rangeY * ((float) Math.Sin(info.fVal[3]))) / MathHelper.Pi) + info.fVal[1];
                        info.fVal[2] += (float) ((2.0 * Math.PI) / period);
                        info.fVal[3] += (float) ((2.0 * 2.0 * Math.PI) / period);
                    }
                }
                else if (info.iVal[11] == 2110)
                {
                    GameObjectManager.moverManager.dispose(info.moverInfo);
                    info.movingFlag = true;
                    info.moverInfo = BasicMover.create(300f, 0.2f, 0.05f, 18f);
                    info.moverInfo.info.goInfo = info.getHandle();
                }
            }
            else
            {
                // Attack phases: 0 waits for the hover to begin, 1 is the barrage and 2 is the
                // laser. iVal[3] is the phase timer. Each switch resets it to 0 before the
                // trailing increment, so a new phase really starts at 1.
                if (info.level == 1)
                {
                    if (info.iVal[1] == 0)
                    {
                        if (info.iVal[0] == 1)
                        {
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                        }
                    }
                    else if (info.iVal[1] == 1)
                    {
                        // Over timer values 0 to 500 this fires at 0, 160, 320 and 480. On later
                        // cycles the timer starts at 1, so the first ring waits until 160. Each
                        // ring is six bullets per arm spaced 60 degrees apart, starting straight
                        // down at 90.
                        if ((info.iVal[3] % 160) == 0)
                        {
                            baseAngle = 90f;
                            count = 0;
                            while (count < 6)
                            {
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, "blue_maru_bullet"), BasicMover.create(baseAngle, 2f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, "blue_maru_bullet"), BasicMover.create(baseAngle, 2f));
                                baseAngle += 60f;
                                count++;
                            }
                            NormalEnemyBullet.playBullet2Se();
                        }
                        // This fires an aimed needle from the body every 60 timer ticks.
                        if ((info.iVal[3] % 60) == 0)
                        {
                            GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "red_needle_bullet"), BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 3.5f));
                        }
                        if (info.iVal[3] == 500)
                        {
                            info.iVal[1] = 2;
                            info.iVal[3] = 0;
                        }
                        info.iVal[3]++;
                    }
                    else if (info.iVal[1] == 2)
                    {
                        // At tick 10 the charge-up effects appear on both arms. At tick 130 the
                        // fire sound plays. The handles are kept in effectHandleList so they can
                        // be faded at 350 or in death.
                        if (info.iVal[3] == 10)
                        {
                            info.effectHandleList[0] = EffectManager.effect("laser2", info.pos.X + 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            info.effectHandleList[1] = EffectManager.effect("laser2", info.pos.X - 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.iVal[3] == 130)
                        {
                            SoundManager.playSE("bullet1", true);
                        }
                        // Laser segments spawn from each arm on every tick that is a multiple of 3
                        // between 130 and 350. That is ticks 132 to 348, or 73 pairs. The last
                        // argument is the arm's horizontal offset.
                        if ((((info.iVal[3] >= 130) && (info.iVal[3] <= 350)) && ((info.iVal[3] % 3) == 0)))
                        {
                            LaserEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, info.getHandle(), 140f);
                            LaserEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, info.getHandle(), -140f);
                        }
                        if (info.iVal[3] == 350)
                        {
                            info.effectHandleList[0].delete(60);
                            info.effectHandleList[1].delete(60);
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                        }
                        info.iVal[3]++;
                    }
                }
                else if (info.level == 2)
                {
                    if (info.iVal[1] == 0)
                    {
                        if (info.iVal[0] == 1)
                        {
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                        }
                    }
                    else if (info.iVal[1] == 1)
                    {
                        // Every 10 ticks the left arm's angle turns +19 degrees and the right
                        // arm's turns −19 degrees, so the two crosses spin in opposite directions.
                        // The angles still advance while the boss is off-screen, but no bullets
                        // spawn then.
                        if ((info.iVal[3] % 10) == 0)
                        {
                            info.fVal[4] += 19f;
                            info.fVal[5] -= 19f;
                            if ((((info.pos.X >= 0f) && (info.pos.Y >= 0f)) && (info.pos.X <= GameManager.width)) && (info.pos.Y <= GameManager.height))
                            {
                                // Each arm fires a four-way cross at 90-degree steps from its
                                // current angle.
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[4], 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[4] + 90f, 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[4] + 180f, 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[4] + 270f, 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[5], 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[5] + 90f, 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[5] + 180f, 3.5f));
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, "red_ring_bullet"), BasicMover.create(info.fVal[5] + 270f, 3.5f));
                                NormalEnemyBullet.playBullet2Se();
                            }
                        }
                        if (info.iVal[3] == 500)
                        {
                            info.iVal[1] = 2;
                            info.iVal[3] = 0;
                            // iVal[4] is the needle-burst timer for the laser phase. It must start
                            // at 0 here so the bursts line up with the laser.
                            info.iVal[4] = 0;
                        }
                        info.iVal[3]++;
                    }
                    else if (info.iVal[1] == 2)
                    {
                        if (info.iVal[3] == 10)
                        {
                            info.effectHandleList[0] = EffectManager.effect("laser2", info.pos.X + 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            info.effectHandleList[1] = EffectManager.effect("laser2", info.pos.X - 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.iVal[3] == 130)
                        {
                            SoundManager.playSE("bullet1", true);
                        }
                        if ((((info.iVal[3] >= 130) && (info.iVal[3] <= 350)) && ((info.iVal[3] % 3) == 0)))
                        {
                            LaserEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, info.getHandle(), 140f);
                            LaserEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, info.getHandle(), -140f);
                        }
                        // iVal[4] only advances once iVal[3] reaches 150 and is checked before it
                        // is incremented. So the player sees needle bursts at iVal[3] 210–240 and
                        // 300–330, each one needle per call for 31 calls. The aim angle is moved
                        // by −15 plus randFloat(30), and the needles accelerate by 0.01 up to a
                        // limit of 16.
                        if ((((info.iVal[4] >= 60) && (info.iVal[4] <= 90)) && ((info.iVal[4] % 1) == 0)))
                        {
                            angle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                            angle = angle - 15f + GameObjectManager.random.randFloat(30f);
                            GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_needle_bullet"), BasicMover.create(angle, 1f, 0.01f, 16f));
                            NormalEnemyBullet.playBullet2Se();
                        }
                        // Resetting at 90 restarts the 60-call wait, which gives the second burst
                        // in the same laser phase.
                        if (info.iVal[4] == 90)
                        {
                            info.iVal[4] = 0;
                        }
                        if (info.iVal[3] == 350)
                        {
                            info.effectHandleList[0].delete(60);
                            info.effectHandleList[1].delete(60);
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                        }
                        if (info.iVal[3] >= 150)
                        {
                            info.iVal[4]++;
                        }
                        info.iVal[3]++;
                    }
                }
                else if (info.level == 3)
                {
                    if (info.iVal[1] == 0)
                    {
                        if (info.iVal[0] == 1)
                        {
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                            // The starting angles point left-down (135) and right-down (45). They
                            // are bumped by ±19 before the first shot, so the first rotating
                            // bullets leave at 154 and 26.
                            info.fVal[4] = 135f;
                            info.fVal[5] = 45f;
                        }
                    }
                    else if (info.iVal[1] == 1)
                    {
                        if ((info.iVal[3] % 10) == 0)
                        {
                            info.fVal[4] += 19f;
                            info.fVal[5] -= 19f;
                            // The bool tells RotBullet which arm fired. Unlike level 2, there is
                            // no on-screen check here.
                            RotBullet.create(info.pos.X - 140f, info.pos.Y + 50f, info.fVal[4], false);
                            RotBullet.create(info.pos.X + 140f, info.pos.Y + 50f, info.fVal[5], true);
                            NormalEnemyBullet.playBullet2Se();
                        }
                        if (info.iVal[3] == 500)
                        {
                            // All spiral counters and offsets are reloaded so each laser phase
                            // replays the same spiral timing.
                            info.iVal[1] = 2;
                            info.iVal[3] = 0;
                            info.iVal[4] = 0;
                            info.iVal[5] = 40;
                            info.iVal[6] = 0;
                            info.iVal[7] = 0;
                            info.iVal[8] = 0;
                            info.fVal[6] = 0f;
                            info.fVal[7] = 8.2f;
                        }
                        info.iVal[3]++;
                    }
                    else if (info.iVal[1] == 2)
                    {
                        // The two spirals start only after tick 200. Each ring is 10 bullets 36
                        // degrees apart. The blue ring turns its offset by −18.3 and the red by
                        // +18.3 per ring, and their RotateMover spin values have opposite signs.
                        if (info.iVal[3] > 200)
                        {
                            // A ring fires when the burst counter is even and nonzero, checked
                            // before the counter moves. That gives 30 rings per burst (iVal[6] at
                            // 2, 4, …, 60).
                            if (((info.iVal[6] % 2) == 0) && (info.iVal[6] != 0))
                            {
                                info.fVal[6] -= 18.3f;
                                for (count = 0; count < 10; count++)
                                {
                                    angle = ((360 / 10) * count) + info.fVal[6];
                                    GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), RotateMover.create(info.pos.X, info.pos.Y, angle, 1.5f, 0f, 0f, 2f, 0.2f, 12f));
                                }
                            }
                            if (((info.iVal[8] % 2) == 0) && (info.iVal[8] != 0))
                            {
                                info.fVal[7] += 18.3f;
                                for (count = 0; count < 10; count++)
                                {
                                    angle = ((360 / 10) * count) + info.fVal[7];
                                    GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "red_maru_bullet"), RotateMover.create(info.pos.X, info.pos.Y, angle, -1.5f, 0f, 0f, 2f, 0.2f, 12f));
                                }
                            }
                            // Each spiral idles while its outer timer climbs to 40, then runs its
                            // burst counter up to 61 and resets both. Blue starts at 40, so it
                            // opens on the first call past tick 200. Red starts at 0 and opens 40
                            // calls later.
                            info.iVal[5]++;
                            if (info.iVal[5] > 40)
                            {
                                if (info.iVal[5] == 41)
                                {
                                    SoundManager.playSE("bullet1", true);
                                }
                                info.iVal[6]++;
                                if (info.iVal[6] > 60)
                                {
                                    info.iVal[5] = 0;
                                    info.iVal[6] = 0;
                                }
                            }
                            info.iVal[7]++;
                            if (info.iVal[7] > 40)
                            {
                                if (info.iVal[7] == 41)
                                {
                                    SoundManager.playSE("bullet1", true);
                                }
                                info.iVal[8]++;
                                if (info.iVal[8] > 60)
                                {
                                    info.iVal[7] = 0;
                                    info.iVal[8] = 0;
                                }
                            }
                        }
                        if (info.iVal[3] == 10)
                        {
                            info.effectHandleList[0] = EffectManager.effect("laser2", info.pos.X + 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            info.effectHandleList[1] = EffectManager.effect("laser2", info.pos.X - 140f, info.pos.Y + 50f, 0f, new Vector3(0f, 0f, 270f), info.getHandle());
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.iVal[3] == 130)
                        {
                            SoundManager.playSE("bullet1", true);
                        }
                        // Level 3's laser lasts longer, to tick 480. This phase also ends at 480,
                        // so the spirals fire for ticks 201 to 480.
                        if ((((info.iVal[3] >= 130) && (info.iVal[3] <= 480)) && ((info.iVal[3] % 3) == 0)))
                        {
                            LaserEnemyBullet.create(info.pos.X + 140f, info.pos.Y + 50f, info.getHandle(), 140f);
                            LaserEnemyBullet.create(info.pos.X - 140f, info.pos.Y + 50f, info.getHandle(), -140f);
                        }
                        if (info.iVal[3] == 480)
                        {
                            info.effectHandleList[0].delete(60);
                            info.effectHandleList[1].delete(60);
                            // The barrage angles are put back to 135 and 45 here. Otherwise phase
                            // 1 would continue from wherever the previous barrage left them.
                            info.fVal[4] = 135f;
                            info.fVal[5] = 45f;
                            info.iVal[1] = 1;
                            info.iVal[3] = 0;
                        }
                        info.iVal[3]++;
                    }
                }
                // When the entry mover reaches stopTime, the current position becomes the hover
                // anchor and both oscillator phases restart at 0. This means the hover begins
                // without a jump.
                if (info.iVal[0] == 0)
                {
                    if (info.frame == info.stopTime)
                    {
                        info.movingFlag = false;
                        info.iVal[0] = 1;
                        info.fVal[0] = info.pos.X;
                        info.fVal[1] = info.pos.Y;
                        info.fVal[2] = 0f;
                        info.fVal[3] = 0f;
                    }
                }
                else if (info.iVal[0] == 1)
                {
                    float rangeX = 350f;
                    float rangeY = 100f;
                    float period = 450f;
                    info.pos.X = ((rangeX * ((float) Math.Sin(info.fVal[2]))) / MathHelper.Pi) + info.fVal[0];
                    info.pos.Y = ((rangeY * ((float) Math.Sin(info.fVal[3]))) / MathHelper.Pi) + info.fVal[1];
                    info.fVal[2] += (float) ((2.0 * Math.PI) / period);
                    info.fVal[3] += (float) ((2.0 * 2.0 * Math.PI) / period);
                }
            }
            // The arm orbit is updated every call so the arms keep circling the body.
            info.childImage[0].x = (4f * ((float) Math.Cos(MathHelper.ToRadians(info.frame * 4)))) - 140f;
            info.childImage[0].y = (4f * ((float) Math.Sin(MathHelper.ToRadians(info.frame * 4)))) + 50f;
            info.childImage[1].x = (4f * ((float) Math.Cos(MathHelper.ToRadians((-info.frame * 4) + 180)))) + 140f;
            info.childImage[1].y = (4f * ((float) Math.Sin(MathHelper.ToRadians((-info.frame * 4) + 180)))) + 50f;
            info.frame++;
        }

        /// <summary>
        /// The effect handles are faded whether or not the boss was killed, so no laser, lock or
        /// hacking effect outlives the boss.
        /// </summary>
        public override bool death(GameObjectInfo info)
        {
            info.effectHandle.delete(10);
            info.effectHandleList[0].delete(10);
            info.effectHandleList[1].delete(10);
            info.lockEffectHandle.delete(30);
            info.bossHackingEffectHandle.delete(30);
            // The rewards run only when hit points reached zero, not for any other removal.
            if (info.hp <= 0)
            {
                EffectManager.effect("middle_boss_death", info.pos.X, info.pos.Y, 0f, new Vector3(0f, 0f, 0f), GameObjectHandle.Null);
                SoundManager.playSE("zako_death", true);
                SoundManager.playSE("element_field_end2", true);
                GameManager.shake(6, 10f, 40f, 3, GameManager.ShakeTarget.Shooting);
                GameObjectManager.shockBlur(info.pos.X, info.pos.Y);
                // The score is set to the product of info.score and ShootingInfo.elementPow.
                ShootingInfo.score = (long) info.score * ShootingInfo.elementPow;
                // Stone count is elementPow × enemyLevel × 10 × enemyBulletRate, clamped to
                // 1..9999. For example, 2 × 3 × 10 × 1.0 = 60 stones for the boss and 60 / 10 = 6
                // per bullet. Below 10 the integer division gives 0 stones per bullet.
                int stoneCount = (int) MathHelper.Clamp((info.elementPow * (ShootingInfo.enemyLevel * 10)) * ShootingInfo.enemyBulletRate, 1f, 9999f);
                GameObjectManager.createElementStone(stoneCount, info.stoneLevel, info.pos.X, info.pos.Y);
                // The count is read once up front and each pass handles enemyBList[0]. The loop
                // therefore expects GameObjectManager.death to take that entry out of the list
                // before the next pass.
                int bulletCount = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < bulletCount; i++)
                {
                    GameObjectManager.createElementStone(stoneCount / 10, info.stoneLevel, GameObjectManager.enemyBList[0].pos.X, GameObjectManager.enemyBList[0].pos.Y);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
            }
            // Both boss flags are cleared on every exit path. Returning true reports that the
            // death was handled.
            info.bossFlag = false;
            ShootingInfo.bossFlag = false;
            return true;
        }
    }
}
