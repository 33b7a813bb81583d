/*
 * Runs a three-phase boss as a per-frame state machine. init stores the boss in ShootingInfo, sets
 * its hit points by level and starts its entry move. move handles the bomb barrier and hacking
 * counterfire, then branches on ShootingInfo.bossHpStockAttack. Within a phase, iVal[0] is the
 * step, iVal[4] the sub-attack and info.count the frame within a step. death ends each phase: it
 * clears enemy bullets, then either refills hit points and returns false, or sets
 * ShootingInfo.clearCount and returns true.
 */
using Microsoft.Xna.Framework;
using drarira.shooting_info;
using drarira.image;
using drarira.util;
using drarira.canvas;
using drarira.effect;

namespace drarira.game_object
{
    public class Stage_1_1Boss : GameObject
    {

        /// <summary>
        /// Sets up the first phase. The level comes from ShootingInfo.enemyLevel: level 1 gets 2000
        /// hit points, level 2 gets 3000 and any other value 4000. bossMaxHp copies that figure.
        /// </summary>
        public override void init(GameObjectInfo info)
        {
            info.bossFlag = true;
            ShootingInfo.bossFlag = true;
            ShootingInfo.bossGageIn = 0;
            info.viewHpFlag = false;

            info.level = ShootingInfo.enemyLevel;
            if (info.level == 1)
            {
                info.image.init("ono", GameImage.ImageDiv.Animation, 1);
                info.hp = 2000;
                ShootingInfo.bossHpStock = 2;
            }

            else if (info.level == 2)
            {
                info.image.init("ono", GameImage.ImageDiv.Animation, 1);
                info.hp = 3000;
                ShootingInfo.bossHpStock = 2;
            }

            else
            {
                info.image.init("ono", GameImage.ImageDiv.Animation, 1);
                info.hp = 4000;
                ShootingInfo.bossHpStock = 2;
                // At levels other than 1 and 2, each init flips trialBestFlag: 1 becomes 2 and any
                // other value becomes 1. death opens the third phase only when the flag is 2. If
                // the flag starts at 0 and nothing else writes it, the third phase appears on the
                // second such fight, the fourth, and so on.
                if (ShootingInfo.trialBestFlag == 1)
                {
                    ShootingInfo.trialBestFlag = 2;
                }
                else
                {
                    ShootingInfo.trialBestFlag = 1;
                }
            }

            ShootingInfo.bossHpStockAttack = 0;
            // bossTime is reset to 3600 here and at each phase change in death. death checks
            // whether it is above 0 to decide if destroyed bullets turn into stones and score.
            ShootingInfo.bossTime = 3600;
            ShootingInfo.bossMaxHp = info.hp;
            ShootingInfo.boss = info;

           
            info.bounding.div = Bounding.BOX;
            info.bounding.w = 130;
            info.bounding.h = 120;

            // iVal[0] is the step, iVal[1] the entry wait counter, iVal[4] the first-phase
            // sub-attack and iVal[8] a frame counter while the barrier is up. iVal[11] marks that
            // frame 0 has been restored after arriving. iVal[5] starts at 40, so the level 3 burst
            // alternation in the second phase begins on an even value and fires 4 first.
            info.iVal[0] = 0;
            info.iVal[1] = 0;
            info.iVal[4] = 0;
            info.iVal[5] = 40;
            info.iVal[6] = 0;
            info.iVal[7] = 0;
            info.iVal[8] = 0;

            info.fVal[4] = 0.0f;
            info.fVal[5] = 0.0f;
            info.iVal[11] = 0;
            info.fVal[6] = 0.0f;
            info.fVal[7] = 8.2f;

            info.screenDeathFlag = false;

            // Sends the boss from its spawn point toward (290, 150) at starting speed 15 with
            // acceleration -0.035. The distance to that point goes in with BasicMover.STOP_LEN,
            // and goInfo ties the mover back to this boss's handle.
            info.moverInfo = BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 290.0f, 150.0f), 15.0f, -0.035f, 3.0f, BasicMover.STOP_LEN, Util.length(info.pos.X, info.pos.Y, 290.0f, 150.0f));
            info.moverInfo.info.goInfo = info.getHandle();

            // fVal[1] is overwritten with 320 at count 5 of every charged-spiral attack, before
            // any shot reads it.
            info.fVal[0] = 30.0f;
            info.fVal[1] = 150.0f;
            // iVal[9] records whether the barrier effect is up. iVal[10] counts hacking-damage
            // frames for the level 3 counter-fan.
            info.iVal[9] = 0;
            info.iVal[10] = 0;
            info.lockDefense = 1.0f;
            // This effect is bound to the boss's handle. death deletes it only when the fight
            // ends, not on the first phase change.
            info.effectHandle = EffectManager.effect("zako_osa_effect", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
        }

        protected override void move(GameObjectInfo info)
        {
            // In the code shown, bombShieldFlag is set only by death when the third phase starts.
            // While ShootingInfo.bombingCount is 0 or more, the barrier is raised once as iVal[9]
            // goes from 0 to 1. effectHandleList[0] is then deleted if iVal[2] is 0, which means
            // it is live. When bombingCount turns negative, the barrier is deleted and that effect
            // recreated.
            if (info.bombShieldFlag == true)
            {
                if (ShootingInfo.bombingCount >= 0)
                {

                    if (info.iVal[9] == 0)
                    {
                        drarira.sound.SoundManager.playSE("ba-ria", true);
                        info.effectHandleList[1] = EffectManager.effect("boss_baria", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
                        info.iVal[9] = 1;
                        if (info.iVal[2] == 0)
                        {
                            info.effectHandleList[0].delete(10);
                            info.iVal[2] = 1;
                        }
                        info.iVal[8] = 0;
                    }

                    // iVal[8] counts frames since the barrier went up and restarts at 0 on each
                    // raise. A value of -1 stops the count.
                    if (info.iVal[8] != -1)
                    {
                        info.iVal[8]++;
                    }
                }

                else
                {

                    if (info.iVal[9] == 1)
                    {
                        info.effectHandleList[1].delete(10);
                        info.iVal[9] = 0;
                        if (info.iVal[2] == 1)
                        {
                            info.effectHandleList[0] = EffectManager.effect("ono_effect_6", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                            info.iVal[2] = 0;
                        }
                    }

                }

            }

            // Any frame with hacking damage triggers one counterattack, then hackingDamageCount is
            // zeroed, so several hits in one frame fire once. Level 2 fires a single bullet at the
            // player at speed 3, level 3 a fan, and other levels nothing.
            if (info.hackingFlag == true)
            {
                if (info.hackingDamageCount > 0)
                {
                    if (info.level == 2)
                    {
                        GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "red_vec_bullet"), BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 3.0f));
                        NormalEnemyBullet.playBullet2Se();
                    }

                    else if (info.level == 3)
                    {
                        // iVal[10] is tested before it is incremented. Starting from 0, the fan
                        // fires on the fifth hit frame; the counter is then reset to 0 and bumped
                        // to 1, so it fires on every fourth hit frame after that.
                        if (info.iVal[10] > 3)
                        {
                            var dir = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                            float spread = 20.0f;
                            var bulletNum = 8;
                            // The fan spans 20 degrees centred on the player. With the player at 0
                            // degrees, the eight bullets run from -10 to +10 degrees in steps of
                            // 20/7, about 2.86 degrees.
                            var startDir = dir - spread / 2.0f;
                            for (int i = 0; i < bulletNum; i++)
                            {
                                var deg = startDir + (spread / (bulletNum - 1)) * i;
                                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "blue_maru_bullet"), BasicMover.create(deg, 6.0f));
                            }

                            NormalEnemyBullet.playBullet2Se();
                            info.iVal[10] = 0;
                        }

                        info.iVal[10]++;

                    }



                    info.hackingDamageCount = 0;
                }


                // The hacking sound repeats whenever hackingTime is a multiple of 30 before the
                // decrement. Once the time reaches 0, hacking ends and its effect is deleted with
                // 30 passed to delete.
                if (info.hackingTime % 30 == 0)
                {
                    drarira.sound.SoundManager.playSE("enemy_hacking", true);
                }
                info.hackingTime--;
                if (info.hackingTime <= 0)
                {
                    info.hackingFlag = false;
                    info.bossHackingEffectHandle.delete(30);
                }
            }

            if (ShootingInfo.bossHpStockAttack == 0)
            {

                if (info.iVal[0] == 0)
                {
                    //上に登場

                    if (info.movingFlag != true)
                    {
                        info.image.animeNo = 0;
                        if (info.iVal[1] == 1)
                        {
                            drarira.sound.SoundManager.playSound("stage1_boss", 0, true);
                        }
                        info.iVal[1]++;
                        if (info.iVal[1] == 60)
                        {
                            info.iVal[0] = 1;
                            info.count = 0;
                        }
                    }
                }

                else if (info.iVal[0] == 1)
                {
                    // isAttackEnd marks that the current attack is over and triggers the
                    // reposition at the end of this step.
                    var isAttackEnd = false;

                    // While a reposition is running, the count is held at 0, so every attack
                    // timing below counts from arrival.
                    if (info.movingFlag == true)
                    {
                        info.count = 0;
                    }
                    else
                    {

                        // iVal[11] makes the reset to frame 0 happen once per arrival. The
                        // reposition code sets a travel frame and clears the flag again.
                        if (info.iVal[11] == 0)
                        {
                            info.image.animeNo = 0;
                            info.iVal[11] = 1;
                        }

                        //ため攻撃
                        if (info.iVal[4] == 0)
                        {

                            // On the first charge frame, iVal[12] gets the number of rounds (2, 3,
                            // 4 or 5 by level) and iVal[13] the throws in the first round. Level 1
                            // alternates 3 and 4 through iVal[14]; higher levels draw from
                            // randInt. After 120 frames the boss switches to throwing and
                            // repositions first.
                            if (info.count == 1)
                            {
                                EffectManager.effect("boss_tame", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                                drarira.sound.SoundManager.playSE("power_tame", true);

                                if (info.level == 1)
                                {
                                    info.iVal[12] = 2;
                                }
                                else if(info.level == 2)
                                {
                                    info.iVal[12] = 3;
                                }
                                else if (info.level == 3)
                                {
                                    info.iVal[12] = 4;
                                }
                                else if (info.level == 4)
                                {
                                    info.iVal[12] = 5;
                                }


                                if (info.level == 1)
                                {
                                    info.iVal[13] = ((info.iVal[14]++) % 2 == 0) ? 3 : 4;
                                }
                                else if (info.level == 2)
                                {
                                    info.iVal[13] = GameObjectManager.random.randInt(3, 5);
                                }
                                else if (info.level == 3)
                                {
                                    info.iVal[13] = GameObjectManager.random.randInt(3, 6);
                                }
                                else if (info.level == 4)
                                {
                                    info.iVal[13] = GameObjectManager.random.randInt(2, 6);
                                }
                            }

                            if (info.count >= 120)
                            {
                                info.iVal[4] = 1;
                                isAttackEnd = true;
                            }
                        }

                        //弾攻撃
                        else if (info.iVal[4] == 1)
                        {

                            if (info.count == 1)
                            {
                                EffectManager.effect("ono_effect_1", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                            }

                            if (info.count == 5)
                            {
                                drarira.sound.SoundManager.playSE("ono_furi", true);
                            }

                            if (info.count == 10)
                            {
                                info.image.animeNo = 1;
                            }

                            if (info.count == 18)
                            {
                                info.image.animeNo = 0;
                            }

                            var frame = 0;

                            if (info.level == 1)
                            {
                                frame = 20;
                            }
                            else if (info.level == 2)
                            {
                                frame = 20;
                            }
                            else if (info.level == 3)
                            {
                                frame = 18;
                            }

                            // The axe goes out at count 20 for levels 1 and 2 and 18 for level 3.
                            // x and y place it 100 units from the boss along the line to the
                            // player; at 90 degrees that is pos + (0, 100).
                            if (info.count == frame)
                            {
                                var deg = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                                var x = (100.0f * (float)System.Math.Cos(MathHelper.ToRadians(deg))) + info.pos.X;
                                var y = (100.0f * (float)System.Math.Sin(MathHelper.ToRadians(deg))) + info.pos.Y;
                                OnoBullet.create(x, y, deg, info.level);
                            }

                            var frame2 = 0;
                            if (info.level == 1)
                            {
                                frame2 = 60;
                            }
                            else if (info.level == 2)
                            {
                                frame2 = 30;
                            }
                            else if (info.level == 3)
                            {
                                frame2 = 18;
                            }

                            // Each throw finishes at frame2 (60, 30 or 18 by level) and uses one
                            // of iVal[13]. When those run out, one round of iVal[12] is spent: the
                            // next round opens with a charged spiral and fresh throws, or with a
                            // new charge once no rounds remain. At level 1, starting with iVal[14]
                            // even, this gives: charge, 3 throws, spiral, 4 throws, charge. Every
                            // throw ends with a reposition.
                            if (info.count >= frame2)
                            {
                                info.iVal[13]--;

                                if (info.iVal[13] <= 0)
                                {
                                    info.iVal[12]--;
                                    if (info.iVal[12] <= 0)
                                    {
                                        info.iVal[4] = 0;
                                    }
                                    else
                                    {
                                        info.iVal[4] = 2;

                                        if (info.level == 1)
                                        {
                                            info.iVal[13] = ((info.iVal[14]++) % 2 == 0) ? 3 : 4;
                                        }
                                        else if (info.level == 2)
                                        {

                                            info.iVal[13] = GameObjectManager.random.randInt(3, 5);
                                        }
                                        else if (info.level == 3)
                                        {
                                            info.iVal[13] = GameObjectManager.random.randInt(3, 6);
                                        }
                                        else if (info.level == 4)
                                        {
                                            info.iVal[13] = GameObjectManager.random.randInt(2, 6);
                                        }
                                    }
                                }

                                isAttackEnd = true;

                            }
                        }

                        //ため砲弾
                        else if (info.iVal[4] == 2)
                        {

                            if (info.count == 1)
                            {
                                EffectManager.effect("boss_tame_small", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                                drarira.sound.SoundManager.playSE("tame_small", true);
                            }

                            if (info.count == 40)
                            {
                                EffectManager.effect("ono_effect_2", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                            }

                            if (info.count == 45)
                            {
                                drarira.sound.SoundManager.playSE("ono_furi_big", true);
                            }

                            if (info.count == 49)
                            {
                                info.image.animeNo = 1;
                            }

                            if (info.count == 57)
                            {
                                info.image.animeNo = 0;
                            }

                            // The spiral state is set at count 5, well before the first shot at
                            // count 50 or later. fVal[1] is the angle, fVal[2] the angle step and
                            // fVal[3] the distance from the boss.
                            if (info.count == 5)
                            {
                                info.fVal[1] = 320.0f;
                                info.fVal[2] = -15.0f;
                                info.fVal[3] = 80.0f;
                            }

                            var frame = 50;
                            var oneFireNum = 2;
                            var attackEndFrame = 70.0f;

                            if (info.level == 1)
                            {
                                frame = 70;
                                oneFireNum = 3;
                                attackEndFrame = 120.0f;
                            }
                            else if (info.level == 2)
                            {
                                frame = 60;
                                oneFireNum = 3;
                                attackEndFrame = 100.0f;
                            }
                            else if (info.level == 3)
                            {
                                frame = 50;
                                oneFireNum = 2;
                                attackEndFrame = 70.0f;
                            }
                            else if (info.level == 4)
                            {
                                frame = 50;
                                oneFireNum = 1;
                                attackEndFrame = 70.0f;
                            }

                            // Shots fall in the 20 frames after frame, on every count divisible by
                            // oneFireNum. Both steps are multiplied by oneFireNum, so the spiral
                            // turns at the same rate per frame whatever the fire rate. Level 1
                            // fires at 72, 75 … 90: seven shots, 45 degrees apart, each 9 units
                            // further out. Level 3 fires eleven shots 30 degrees apart. Each
                            // bullet gets direction angle + 180, which points back at the boss's
                            // centre.
                            if (info.count >= frame && info.count <= frame + 20 && info.count % oneFireNum == 0)
                            {
                                var x = (info.fVal[3] * (float)System.Math.Cos(MathHelper.ToRadians(info.fVal[1]))) + info.pos.X;
                                var y = (info.fVal[3] * (float)System.Math.Sin(MathHelper.ToRadians(info.fVal[1]))) + info.pos.Y;

                                if (info.level == 1)
                                {
                                    GameObjectManager.initMover(NormalEnemyBullet.create(x, y, "red_maru_bullet"), RotateMover.create(x, y, info.fVal[1] + 180, 0.6f, 0f, 0.0f, 2.0f, 0.1f, 6.0f));
                                }
                                else
                                {
                                    RotBullet.create(x, y, info.fVal[1] + 180.0f, true);
                                }

                                info.fVal[1] += info.fVal[2] * oneFireNum;
                                info.fVal[3] += 3.0f * oneFireNum;
                            }

                            // The spiral ends at attackEndFrame (120, 100 or 70) and hands back to
                            // throwing. The remaining throw count was already chosen in the throw
                            // branch.
                            if (info.count >= attackEndFrame)
                            {
                                info.iVal[4] = 1;
                                isAttackEnd = true;
                            }
                        }

                        // After each attack, the running mover is disposed and a new one heads to
                        // one of two fixed points. The pair depends on whether x is below 150,
                        // above 350, or in between, and the randInt(1) == 0 test picks one. The
                        // two trips that cross to the far side use speed 18, the rest 11. iVal[11]
                        // is cleared so frame 0 returns on arrival.
                        if (isAttackEnd)
                        {
                            GameObjectManager.moverManager.dispose(info.moverInfo);
                            info.movingFlag = true;


                            var x = 0.0f;
                            var y = 0.0f;
                            var speed = 0.0f;

                            if (info.pos.X < 150)
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 483.0f;
                                    y = 145.0f;
                                    speed = 18.0f;
                                    info.image.animeNo = 1;
                                }
                                else
                                {
                                    x = 277.0f;
                                    y = 194.0f;
                                    speed = 11.0f;
                                    info.image.animeNo = 1;
                                }
                            }
                            else if (info.pos.X > 350)
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 265.0f;
                                    y = 218.0f;
                                    speed = 11.0f;
                                    info.image.animeNo = 2;
                                }
                                else
                                {
                                    x = 132.0f;
                                    y = 242.0f;
                                    speed = 18.0f;
                                    info.image.animeNo = 2;
                                }
                            }
                            else
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 447.0f;
                                    y = 230.0f;
                                    speed = 11.0f;
                                    info.image.animeNo = 1;
                                }
                                else
                                {
                                    x = 96.0f;
                                    y = 121.0f;
                                    speed = 11.0f;
                                    info.image.animeNo = 2;
                                }
                            }

                            info.moverInfo = BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, x, y), speed, -0.05f, 3.0f, BasicMover.STOP_LEN, Util.length(info.pos.X, info.pos.Y, x, y));
                            info.moverInfo.info.goInfo = info.getHandle();
                            info.iVal[11] = 0;
                        }
                    }
                }

            }


            //単なる白鳥ビームモードに
            else if (ShootingInfo.bossHpStockAttack == 1)
            {

                // Second phase: step 0 clears slots left over from the first phase and step 1
                // waits 60 frames. Step 2 charges and picks the shot count, and step 3 throws the
                // large object and keeps its handle in info.target. Step 4 alternates a shot with
                // a reposition until the shots run out. Step 5 waits for the thrown object to
                // vanish, then cools down and returns to step 2.
                if (info.iVal[0] == 0)
                {

                    info.count = 0;
                    info.iVal[0] = 1;
                    info.iVal[2] = 1;
                    info.iVal[4] = 0;
                    info.iVal[11] = 0;

                }

                //消えセリフウエイトセット
                else if (info.iVal[0] == 1)
                {
                    if (info.count >= 60)
                    {
                        info.iVal[0] = 2;
                        info.count = 0;
                    }
                }


                //ため攻撃
                else if (info.iVal[0] == 2)
                {


                    // The charge lasts 110, 90 or 80 frames by level. The shot count iVal[13] is
                    // drawn at count 1, with level 1 alternating 5 and 7 through iVal[14].
                    var frame = 0;
                    if (info.level == 1)
                    {
                        frame = 110;
                    }
                    else if (info.level == 2)
                    {
                        frame = 90;
                    }
                    else if (info.level == 3)
                    {
                        frame = 80;
                    }
                
                    if (info.count == 1)
                    {
                        EffectManager.effect("boss_tame", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                        drarira.sound.SoundManager.playSE("power_tame", true);

                        if (info.level == 1)
                        {
                            info.iVal[13] = ((info.iVal[14]++) % 2 == 0) ? 5 : 7;
                        }
                        else if (info.level == 2)
                        {
                            info.iVal[13] = GameObjectManager.random.randInt(5, 8);
                        }
                        else if (info.level == 3)
                        {
                            info.iVal[13] = GameObjectManager.random.randInt(6, 10);
                        }
                        else if (info.level == 4)
                        {
                            info.iVal[13] = GameObjectManager.random.randInt(6, 10);
                        }
                    }

                    else if (info.count >= frame)
                    {
                        info.iVal[0] = 3;
                        info.count = 0;
                    }
                }

                //白鳥ビーム攻撃
                else if (info.iVal[0] == 3)
                {

                    if (info.count == 1)
                    {
                        EffectManager.effect("ono_effect_2", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                    }

                    if (info.count == 5)
                    {
                        drarira.sound.SoundManager.playSE("ono_nage1", true);
                        drarira.sound.SoundManager.playSE("ono_nage2", true);
                    }

                    if (info.count == 10)
                    {
                        info.image.animeNo = 1;
                    }

                    // At count 18 the large object is thrown toward the player. Its handle goes
                    // into info.target so step 4, step 5 and death can reach it, and iVal[2] = 0
                    // arms step 5's wait.
                    if (info.count == 18)
                    {
                        info.image.animeNo = 3;
                        info.target = OnoDaiBullet.create(info.pos.X, info.pos.Y, Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), info.level, info.getHandle()).getHandle();
                        info.iVal[2] = 0;
                    }

                    // Step 3 ends at count 60, 40 or 20 by level, always after the throw at 18.
                    var frame = 0;

                    if (info.level == 1)
                    {
                        frame = 60;
                    }
                    else if (info.level == 2)
                    {
                        frame = 40;
                    }
                    else if (info.level == 3)
                    {
                        frame = 20;
                    }

                    if (info.count == frame)
                    {
                        info.iVal[0] = 4;
                        info.count = 0;
                    }
                }

                //通常弾攻撃
                else if (info.iVal[0] == 4)
                {
                    // iVal[4] is 0 only on the first visit after the phase setup, so that visit
                    // just repositions. Later visits, including re-entries from step 5 while the
                    // boss is stationary, fire at once. Each pass uses one of iVal[13]. A count of
                    // 5 gives four shots, the last of which also sets the thrown object's iVal[3].
                    // The fifth pass moves to step 5, setting the object's iVal[2] instead of
                    // firing.
                    var isAttackEnd = false;

                    if (info.movingFlag == true)
                    {
                        info.count = 0;
                    }

                    else
                    {


                        if (info.iVal[4] == 0)
                        {
                            isAttackEnd = true;
                            info.iVal[4] = 1;
                        }

                        else if (info.iVal[4] == 1)
                        {
                            info.iVal[13]--;

                            if (info.iVal[13] <= 0)
                            {
                                info.iVal[0] = 5;
                                info.image.animeNo = 3;
                                GameObjectManager.getGameObject(info.target).iVal[2] = 1;
                            }

                            else
                            {

                                if (info.iVal[13] == 1)
                                {
                                    GameObjectManager.getGameObject(info.target).iVal[3] = 1;
                                }
                               
                                if (info.level == 1)
                                {
                                    GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, "red_vec_bullet"), BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 1.0f, 0.01f, 8.0f));
                                }

                                else if (info.level == 2)
                                {
                                    RapidBullet.create(info.pos.X, info.pos.Y, Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 1, 6, 2, 0.0f, 8.0f, 0.0f, 0.0f, "red_needle_bullet", true);
                                }

                                else if (info.level == 3)
                                {
                                    // Level 3 alternates bursts of 4 and 5 through iVal[5], which
                                    // starts at 40.
                                    RapidBullet.create(info.pos.X, info.pos.Y, Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), ((info.iVal[5]++) % 2 == 0) ? 4 : 5, 6, 2, 60.0f, 8.0f, 0.0f, 0.0f, "red_needle_bullet", true);
                                }
                                drarira.sound.SoundManager.playSE("dekamaru_laser", true);
                                isAttackEnd = true;
                            }
                        }

                        // Uses the same destinations and speeds as the first phase's reposition,
                        // with frames 4 and 5 in place of 1 and 2.
                        if (isAttackEnd)
                        {

                            GameObjectManager.moverManager.dispose(info.moverInfo);

                            info.movingFlag = true;

                            var x = 0.0f;
                            var y = 0.0f;
                            var speed = 0.0f;

                            if (info.pos.X < 150)
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 483.0f;
                                    y = 145.0f;
                                    speed = 18.0f;

                                    info.image.animeNo = 4;
                                }
                                else
                                {
                                    x = 277.0f;
                                    y = 194.0f;
                                    speed = 11.0f;

                                    info.image.animeNo = 4;
                                }
                            }
                            else if (info.pos.X > 350)
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 265.0f;
                                    y = 218.0f;
                                    speed = 11.0f;

                                    info.image.animeNo = 5;
                                }
                                else
                                {
                                    x = 132.0f;
                                    y = 242.0f;
                                    speed = 18.0f;

                                    info.image.animeNo = 5;
                                }
                            }
                            else
                            {
                                if (GameObjectManager.random.randInt(1) == 0)
                                {
                                    x = 447.0f;
                                    y = 230.0f;
                                    speed = 11.0f;

                                    info.image.animeNo = 4;
                                }
                                else
                                {
                                    x = 96.0f;
                                    y = 121.0f;
                                    speed = 11.0f;

                                    info.image.animeNo = 5;
                                }
                            }

                            info.moverInfo = BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, x, y), speed, -0.05f, 3.0f, BasicMover.STOP_LEN, Util.length(info.pos.X, info.pos.Y, x, y));
                            info.moverInfo.info.goInfo = info.getHandle();
                            info.iVal[11] = 0;
                        }
                    }

                }

                else if (info.iVal[0] == 5)
                {
                    // While iVal[2] is 0, the boss waits until getGameObject returns null for
                    // info.target. It then restores frame 0, restarts the count and begins a
                    // cooldown of 30, 15 or 5 frames by level before charging again in step 2.
                    if (info.iVal[2] == 0)
                    {
                        if (GameObjectManager.getGameObject(info.target) == null)
                        {
                            EffectManager.effect("ono_effect_4", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                            info.image.animeNo = 0;
                            info.iVal[2] = 1;
                            info.count = 0;
                        }
                    }

                    else if (info.iVal[2] == 1)
                    {

                        var frame = 0;
                        if (info.level == 1)
                        {
                            frame = 30;
                        }
                        else if (info.level == 2)
                        {
                            frame = 15;
                        }
                        else if (info.level == 3)
                        {
                            frame = 5;
                        }

                        if (info.count == frame)
                        {
                            info.iVal[0] = 2;
                            info.count = 0;
                        }
                    }
                }
            }

            else if (ShootingInfo.bossHpStockAttack == 2)
            {
                // Third phase, entered only through death when trialBestFlag is 2. Step 0 disposes
                // the old mover, sends the boss to (290, 200) at speed 11 and sets iVal[2] = 1 so
                // step 3 recreates effectHandleList[0]. Step 1 waits for arrival, step 2 charges,
                // and step 3 fires until death ends the phase.
                if (info.iVal[0] == 0)
                {

                    info.count = 0;
                    info.iVal[0] = 1;
                    info.iVal[2] = 1;
                    info.iVal[4] = 0;
                    info.iVal[11] = 0;

                    GameObjectManager.moverManager.dispose(info.moverInfo);

                    info.movingFlag = true;

                    info.moverInfo = BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 290.0f, 200.0f), 11.0f, -0.05f, 3.0f, BasicMover.STOP_LEN, Util.length(info.pos.X, info.pos.Y, 290.0f, 200.0f));
                    info.moverInfo.info.goInfo = info.getHandle();

                    // The travel frame is 1 when the boss starts left of x = 290 and 2 otherwise.
                    if (info.pos.X < 290)
                    {
                        info.image.animeNo = 1;
                    }
                    else
                    {
                        info.image.animeNo = 2;
                    }
                }

                //待機状態の時ナナメになっていく感じに
                else if (info.iVal[0] == 1)
                {

                    // The step advances as soon as movingFlag is false, restoring frame 0 and
                    // restarting the count for the charge.
                    if (info.movingFlag == false)
                    {
                        info.iVal[0] = 2;
                        info.count = 0;
                        info.image.animeNo = 0;
                    }
                }

                //弾ふたつためモード
                else if (info.iVal[0] == 2)
                {

                    // The charge effect and sound play at count 100, and step 3 begins at 210.
                    if (info.count == 100)
                    {
                        EffectManager.effect("boss_tame", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                        drarira.sound.SoundManager.playSE("power_tame", true);

                    }

                    else if (info.count >= 210)
                    {
                        info.iVal[0] = 3;
                        info.count = 0;
                    }
                }

                //攻撃モード
                else if (info.iVal[0] == 3)
                {


                    // Every count divisible by 5 creates a WallRefrect5WayBullet at a random angle
                    // between 0 and 360.
                    if (info.count % 5 == 0)
                    {
                        WallRefrect5WayBullet.create(info.pos.X, info.pos.Y, GameObjectManager.random.randFloat(0.0f, 360.0f));
                    }



                    // Every count divisible by 20 plays an effect with random rotation and a
                    // sound. On the first of these, iVal[2] = 1 also recreates
                    // effectHandleList[0]; setting iVal[2] to 0 then lets the barrier logic delete
                    // it while the barrier is up.
                    if (info.count % 20 == 0)
                    {
                        if (info.iVal[2] == 1)
                        {
                            info.effectHandleList[0] = EffectManager.effect("ono_effect_6", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                            info.iVal[2] = 0;
                        }

                        EffectManager.effect("ono_effect_5", info.pos.X, info.pos.Y, 0.0f, new Vector3(GameObjectManager.random.randFloat(0.0f, 360.0f), GameObjectManager.random.randFloat(0.0f, 360.0f), GameObjectManager.random.randFloat(0.0f, 360.0f)), GameObjectHandle.Null);

                        drarira.sound.SoundManager.playSE("ono_furi", true);
                    }
                }
            }

            // info.frame advances on every call, whatever the phase or step.
            info.frame++;
        }

        /// <summary>
        /// Ends the current phase. If bossTime is above 0, every enemy bullet leaves stones and the
        /// score is set; if time has run out, bullets are removed with no reward. The phase then
        /// decides between refilling hit points and returning false, or ending the fight and
        /// returning true.
        /// </summary>
        public override bool death(GameObjectInfo info)
        {
            if (ShootingInfo.bossTime > 0)
            {
                // stoneCount is elementPow × enemyLevel × 10 × enemyBulletRate, clamped to 1..9999
                // and truncated. With elementPow 2, level 3 and rate 1.0 it is 60, so each bullet
                // leaves 6 and the boss 60. Any stoneCount under 10 gives each bullet 0 through
                // integer division.
                int stoneCount = (int)MathHelper.Clamp(info.elementPow * (ShootingInfo.enemyLevel * 10) * ShootingInfo.enemyBulletRate, 1, 9999);
                // The bullet count is read once, and each pass works on whatever bullet is then at
                // index 0 of enemyBList.
                int bulletCount = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < bulletCount; i++)
                {
                    GameObjectManager.createElementStone(stoneCount / 10, info.stoneLevel, GameObjectManager.enemyBList[0].pos.X, GameObjectManager.enemyBList[0].pos.Y);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                // The score is assigned, not added: info.score times ShootingInfo.elementPow.
                ShootingInfo.score = (long)info.score * ShootingInfo.elementPow;
                GameObjectManager.createElementStone(stoneCount, info.stoneLevel, info.pos.X, info.pos.Y);
            }
            else
            {
                int bulletCount = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < bulletCount; i++)
                {
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
            }

            // The lock and hacking effects are deleted and their flags cleared at every phase
            // change, not only at the end of the fight.
            info.lockEffectHandle.delete(30);
            info.bossHackingEffectHandle.delete(30);
            info.hackingFlag = false;
            info.deathLockFlag = false;

            // First phase over: hit points refill to the level's starting value, the phase counter
            // advances and bossTime resets. iVal[0] = 0 makes the next move call run the second
            // phase's setup step. Returning false goes with the refill, so the boss carries on.
            if (ShootingInfo.bossHpStockAttack == 0)
            {

                if (info.level == 1)
                {
                    info.hp = 2000;
                }
                else if (info.level == 2)
                {
                    info.hp = 3000;
                }
                else
                {
                    info.hp = 4000;
                }

                ShootingInfo.bossHpStockAttack++;
                ShootingInfo.bossTime = 3600;
                ShootingInfo.bossMaxHp = info.hp;
                info.count = 0;
                info.iVal[0] = 0;


                EffectManager.effect("middle_boss_death", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                drarira.sound.SoundManager.playSE("zako_death", true);

                drarira.sound.SoundManager.playSE("element_field_end2", true);
                GameManager.shake(4, 10, 30, 3, GameManager.ShakeTarget.Shooting);
                GameObjectManager.shockBlur(info.pos.X, info.pos.Y, 1.6f, 12.0f, 0.4f);
                
                info.movingFlag = false;
                info.image.animeNo = 0;

                return false;
            }

            //各属性ルート攻撃モードに

            else if (ShootingInfo.bossHpStockAttack == 1)
            {
                EffectManager.effect("middle_boss_death", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                drarira.sound.SoundManager.playSE("zako_death", true);

                drarira.sound.SoundManager.playSE("element_field_end2", true);
                GameManager.shake(4, 10, 30, 3, GameManager.ShakeTarget.Shooting);
                GameObjectManager.shockBlur(info.pos.X, info.pos.Y, 1.6f, 12.0f, 0.4f);

                // The large thrown object from the second phase is ended by setting its hit points
                // to -1 if it still exists.
                if (GameObjectManager.getGameObject(info.target) != null)
                {
                    GameObjectManager.getGameObject(info.target).hp = -1;
                }

                
                // With trialBestFlag at 2, the third phase gets 8000 hit points and the barrier is
                // enabled. Otherwise effectHandle is deleted, clearCount is set to 200 and true is
                // returned.
                if (drarira.shooting_info.ShootingInfo.trialBestFlag == 2)
                {
                    info.hp = 8000;

                    ShootingInfo.bossHpStockAttack++;
                    ShootingInfo.bossTime = 3600;
                    ShootingInfo.bossMaxHp = info.hp;
                    info.count = 0;
                    info.iVal[0] = 0;

                    info.bombShieldFlag = true;

                    info.movingFlag = false;
                    info.image.animeNo = 0;

                    return false;
                }
                else
                {
                    info.effectHandle.delete(10);
                    ShootingInfo.clearCount = 200;
                    return true;
                }
            }


            else if (ShootingInfo.bossHpStockAttack == 2)
            {
                EffectManager.effect("middle_boss_death", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                drarira.sound.SoundManager.playSE("zako_death", true);
                drarira.sound.SoundManager.playSE("element_field_end2", true);
                GameManager.shake(4, 10, 30, 3, GameManager.ShakeTarget.Shooting);
                GameObjectManager.shockBlur(info.pos.X, info.pos.Y, 1.6f, 12.0f, 0.4f);
                // The third phase ends the fight. Its effect from step 3 and the bound
                // effectHandle are deleted, and effectHandleList[1] too when iVal[9] shows the
                // barrier is up.
                info.effectHandleList[0].delete(10);
                info.effectHandle.delete(10);
                if (info.iVal[9] == 1)
                {
                    info.effectHandleList[1].delete(10);
                }
				ShootingInfo.clearCount = 200;
                return true;
            }



            // Reached only when bossHpStockAttack is outside 0 to 2.
            return true;
        }
    }
}
