/*
 * Drives the player ship each frame and keeps most of its state in the static ShootingInfo fields
 * shared with other game code. move first resolves fired lock-on slots and advances the clear,
 * time-stop and bomb timers. It then runs exactly one of three phases: the respawn wait after a
 * death, the entry animation started by initPlayer, or normal play, where input moves the ship,
 * fires shots, grows the lock-on ring and starts magic. death absorbs hits while invulnerable or
 * entering, and otherwise takes a life and cancels unfired locks. Every grant of invulnerability
 * in this class goes through muteki.
 */
using System;
using drarira.util;
using drarira.image;
using drarira.canvas;
using drarira.shooting_info;
using drarira.input;
using Microsoft.Xna.Framework;
using drarira.effect;
using drarira.sound;

namespace drarira.game_object
{
    /// <summary>
    /// Driven through the GameObject overrides init, move and death. Per-object slots iVal[0],
    /// iVal[1] and fVal[0] hold the shot timers and the sway phase, while lock, bomb, magic and
    /// level state lives in ShootingInfo.
    /// </summary>
    public class Player : GameObject
    {
        /// <summary>
        /// Frames over which the lock-on ring grows to full radius; also the amount a boss's
        /// hackingTime grows per landed lock.
        /// </summary>
        public const int LOCK_TIME = 20;
        /// <summary>
        /// Frames between releasing the lock button and a locked slot dealing its damage; also the
        /// fade passed when a target's lock marker is deleted.
        /// </summary>
        public const int LOCK_SHOOT_TIME = 30;

        /// <summary>
        /// The per-level tables below are indexed by ShootingInfo.level - 1, so level 1 reads
        /// element 0 and level must stay within 1 to 10. This one holds the maximum lock-on ring
        /// radius.
        /// </summary>
        public static float[] lockRMaxList = new float[] { 200, 240, 300, 260, 280, 300, 320, 340, 360, 380 };
        /// <summary>
        /// Lock slots available per level; lockGage is capped each frame at this count times 1000.
        /// </summary>
        public static int[] lockCountList = new int[] { 6, 7, 8, 5, 6, 6, 7, 7, 8, 8 };
        /// <summary>
        /// Base damage of one lock, raised by the overlap power both when a lock lands and when
        /// pledged damage is estimated during locking.
        /// </summary>
        public static int[] lockAttack = new int[] { 5, 10, 20, 5, 6, 7, 8, 9, 10, 11 };
        /// <summary>
        /// Hit points each bomb frame takes from every enemy that has a hit area.
        /// </summary>
        public static int[] bombAttack = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Experience needed to leave each level; on level-up the surplus past the mark is
        /// subtracted from the new level's amount.
        /// </summary>
        public static int[] nextLevelExp = new int[] { 5000, 30000, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999 };
        private static EffectHandle.ManualAction ac = null;

        /// <summary>
        /// Sets up a fresh player with one hit point, the main animated image and a core child
        /// image drawn at the ship's own origin, then calls initPlayer for the start position and
        /// entry animation.
        /// </summary>
        public override void init(GameObjectInfo info)
        {
            info.hp = 1;
            info.image.init("hikaru", GameImage.ImageDiv.Animation, GameImage.INDEX_ANIME_C);
            initPlayer(info);
            // Resets a counter held on NormalEnemyBullet so it starts from zero for each new
            // player.
            NormalEnemyBullet.bullet2Counter = 0;

            info.childImageFlag = 1;
            info.childImage[0].init("player_core", GameImage.ImageDiv.Animation, 0);
            info.childImage[0].x = 0;
            info.childImage[0].y = 0;
            info.childImage[0].scale(1);
        }

        /// <summary>
        /// Runs once per frame. Lock resolution and the clear, time-stop and bomb timers run before
        /// the phase check, so they keep counting while the ship is dead or entering. Movement,
        /// firing, gauges, the invulnerability countdown and tilt run only in normal play.
        /// </summary>
        protected override void move(GameObjectInfo info)
        {
            // Net horizontal input this frame: negative for left, positive for right, zero for
            // neither or both. Only its sign is used, to pick the tilt direction at the end.
            int rotAdd = 0;

            // clearCount is -1 when idle. Once set it counts down; on the frame it reads 0 the
            // next canvas is requested, and the decrement that follows leaves it at -1, so the
            // switch is requested only once.
            if (ShootingInfo.clearCount != -1)
            {
                if (ShootingInfo.clearCount == 0)
                {
                    GameManager.next(new TrialCanvas(), "");
                }

                ShootingInfo.clearCount--;
            }

            // The aura effect and the bullet gauge object are created on the first frame and bound
            // to this object's handle. The gauge's handle is kept in info.target so death can find
            // it and set its hp to -1.
            if (info.firstFlag)
            {
                info.effectHandle = EffectManager.effect("player_ora_effect", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
                info.target = PlayerBulletGageEffect.create(info.pos.X, info.pos.Y, info.getHandle()).getHandle();
                info.firstFlag = false;
            }

            //ロック攻撃
            for (int i = 0; i < lockCountList[ShootingInfo.level - 1]; i++)
            {
                // Each slot in SHOOT state counts lockAttackList down from LOCK_SHOOT_TIME, and
                // the lock lands when it reaches 0. Damage is overlap^(2 - lockDefense) times the
                // level base: a second lock on an enemy with lockDefense 0 at level 1 deals 2² × 5
                // = 20.
                if (ShootingInfo.lockStateList[i] == ShootingInfo.LOCK_FLAG_SHOOT)
                {
                    ShootingInfo.lockAttackList[i]--;
                    if (ShootingInfo.lockAttackList[i] <= 0)
                    {
                        // If the target is gone, no damage is dealt, but the gauge is still
                        // charged and the slot still freed below.
                        GameObjectInfo target = GameObjectManager.getGameObject(ShootingInfo.lockTargetList[i]);
                        if (target != null)
                        {
                            // One fewer pending lock on this target. The red-marker state set
                            // during locking is cleared once no locks remain.
                            target.lockCount--;
                            if (target.deathLockFlag && target.lockCount == 0)
                            {
                                target.deathLockFlag = false;
                            }
                            // The target's lock marker is removed with a LOCK_SHOOT_TIME fade as
                            // each lock lands.
                            target.lockEffectHandle.delete(LOCK_SHOOT_TIME);
                            if (target.bossFlag)
                            {
                                if (target.hp > 0)
                                {
                                    // A boss takes lock damage unless a bomb is running and its
                                    // bombShieldFlag is set. In that shielded case, an iVal[8] of
                                    // 100 or more plays a sound and is set to -1.
                                    if (ShootingInfo.bombingCount < 0 || !target.bombShieldFlag)
                                    {
                                        target.hp -= (int)(Math.Pow(ShootingInfo.lockAttackOverlap[i], 2.0f - target.lockDefense) * lockAttack[ShootingInfo.level - 1]);
                                    }
                                    else if (target.iVal[8] >= 100)
                                    {
                                        SoundManager.playSE("heikidamon");
                                        target.iVal[8] = -1;
                                    }
                                }
                                // Bosses show a hit effect on every landed lock, even at 0 hp. It
                                // is offset by up to 15 units either way on each axis using the
                                // effect random source.
                                EffectManager.effect("player_hacking_fire", target.pos.X + GameManager.effectRandom.randFloat(30) - 15, target.pos.Y + GameManager.effectRandom.randFloat(30) - 15, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                                if (target.hp > 0)
                                {
                                    // While the boss still has hp, each landed lock adds LOCK_TIME
                                    // frames of hacking, so three locks add 60 frames. The hacking
                                    // effect is created only when hacking was not already on.
                                    if (!target.hackingFlag)
                                    {
                                        target.bossHackingEffectHandle = EffectManager.effect("hacking_boss", target.pos.X, target.pos.Y, 0.0f, new Vector3(0, 0, 0), target.getHandle());
                                    }
                                    target.hackingTime += LOCK_TIME;
                                    target.hackingFlag = true;
                                }
                            }
                            else
                            {
                                // Ordinary enemies take damage only while not hacking and still
                                // alive. The lock that brings hp to 0 or below switches the enemy
                                // into hacking for 90 frames with a shock effect, which also makes
                                // it fail the hackingFlag test used when choosing lock targets.
                                if (!target.hackingFlag && target.hp > 0)
                                {
                                    target.hp -= (int)(Math.Pow(ShootingInfo.lockAttackOverlap[i], 2.0f - target.lockDefense) * lockAttack[ShootingInfo.level - 1]);
                                    EffectManager.effect("player_hacking_fire", target.pos.X + GameManager.effectRandom.randFloat(30) - 15, target.pos.Y + GameManager.effectRandom.randFloat(30) - 15, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                                    if (target.hp <= 0)
                                    {
                                        target.hackingFlag = true;
                                        target.hackingTime = 90;
                                        target.lockEffectHandle = EffectManager.effect("player_hacking_shock", target.pos.X, target.pos.Y, 0.0f, new Vector3(0, 0, 0), target.getHandle());
                                    }
                                }
                            }
                        }
                        // Each landed slot spends 1000 of the lock gauge, whether or not its
                        // target still existed, and the slot returns to NULL for reuse.
                        ShootingInfo.lockGage -= 1000;
                        ShootingInfo.lockStateList[i] = ShootingInfo.LOCK_FLAG_NULL;
                        ShootingInfo.lockTargetList[i] = GameObjectHandle.Null;
                        SoundManager.playSE("player_hacking_attack");
                    }
                }
            }

            // magicStopTime is -1 when idle, and stopTime sets it to 300. It drops by one per
            // frame and cues sounds at 230, 210, 180, 35 and 15. At 30 it plays the closing effect
            // and grants 90 frames of invulnerability. On reaching 0 it is set to -1, and magic
            // input requires exactly -1.
            if (ShootingInfo.magicStopTime >= 0)
            {
                ShootingInfo.magicStopTime--;

                if (ShootingInfo.magicStopTime <= 0)
                {
                    ShootingInfo.magicStopTime = -1;
                }

                if (ShootingInfo.magicStopTime == 30)
                {
                    EffectManager.effect("magic_stop_time2", GameManager.width / 2, GameManager.height / 2, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                    muteki(info, 90);
                }
                if (ShootingInfo.magicStopTime == 35)
                {
                    SoundManager.playSE("element_field_end1");
                }
                if (ShootingInfo.magicStopTime == 15)
                {
                    SoundManager.playSE("element_field_end2");
                }
                if (ShootingInfo.magicStopTime == 230)
                {
                    SoundManager.playSE("element_field_start2");
                }
                if (ShootingInfo.magicStopTime == 180)
                {
                    SoundManager.playSE("magic_stop");
                }
                if (ShootingInfo.magicStopTime == 210)
                {
                    SoundManager.playSE("player_magic_voice_a");
                }
            }

            // bombingCount is -1 when idle, and bomb sets it to 310. It is decremented first, so
            // the values seen here run 309 down to 0. A sound plays on multiples of 4 between 171
            // and 229, then others at 170 and 140. A screen shake starts at 120, and below 120 a
            // fire sound plays every 10 frames.
            if (ShootingInfo.bombingCount >= 0)
            {
                ShootingInfo.bombingCount--;

                if (ShootingInfo.bombingCount < 120 && ShootingInfo.bombingCount % 10 == 0)
                {
                    SoundManager.playSE("player_bomb_fire");
                }
                if (ShootingInfo.bombingCount == 120)
                {
                    GameManager.shake(33, 5.0f, 10.0f, 3, GameManager.ShakeTarget.Shooting);
                }
                if (ShootingInfo.bombingCount == 170)
                {
                    SoundManager.playSE("player_bomb_2");
                }
                if (ShootingInfo.bombingCount == 140)
                {
                    SoundManager.playSE("player_bomb_voice_fire");
                }
                if (ShootingInfo.bombingCount < 230 && ShootingInfo.bombingCount > 170 && ShootingInfo.bombingCount % 4 == 0)
                {
                    SoundManager.playSE("player_bomb_1");
                }

                // Reaching 0 marks the bomb finished, but the rest of this block still runs on
                // this last frame with the count at -1.
                if (ShootingInfo.bombingCount <= 0)
                {
                    ShootingInfo.bombingCount = -1;
                }

                // Enemy bullets are removed on every bomb frame. The count is read once before the
                // loop and index 0 is passed each time, so exactly that many death calls are made.
                int enemyBCount;
                enemyBCount = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < enemyBCount; i++)
                {
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }

                // From 119 down, every enemy with a hit area loses bombAttack hp per frame, about
                // 120 hits at 1 each. Shielded enemies are skipped, except on the final frame:
                // there bombingCount is already -1, so the shield test passes.
                if (ShootingInfo.bombingCount < 120)
                {
                    foreach (GameObjectInfo enemy in GameObjectManager.enemyList)
                    {
                        if (enemy.bounding.div != Bounding.NONE)
                        {
                            if (ShootingInfo.bombingCount < 0 || !enemy.bombShieldFlag)
                            {
                                enemy.hp -= bombAttack[ShootingInfo.level - 1];
                            }
                        }
                    }
                }
            }

            // deathCount is set to 80 by death, and the ship waits those frames with no control.
            // At 0 it returns to -1 and initPlayer restores the position and hit area and starts
            // the entry animation. The aura and gauge are recreated because death removed them.
            if (ShootingInfo.deathCount >= 0)
            {
                ShootingInfo.deathCount--;

                if (ShootingInfo.deathCount <= 0)
                {
                    ShootingInfo.deathCount = -1;
                    initPlayer(info);
                    info.effectHandle = EffectManager.effect("player_ora_effect", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
                    info.target = PlayerBulletGageEffect.create(info.pos.X, info.pos.Y, info.getHandle()).getHandle();
                }
            }
            else if (ShootingInfo.startCount >= 0)
            {
                // Entry animation: startCount is set to 30 by initPlayer and is seen here from 29
                // down to 1. Over those frames the ship shrinks from scale 3.9 to 1.1 and fades
                // in. At 0 scale and alpha take their final values and the core image is shown.
                ShootingInfo.startCount--;

                if (ShootingInfo.startCount <= 0)
                {
                    ShootingInfo.startCount = -1;
                    info.image.scale(1.0f);
                    info.a = 255;
                    info.childImage[0].a = 255;
                }
                else
                {
                    // At startCount 20 this gives scale 3.0 and alpha 255 / 30 × 10 = 85.
                    info.image.scale(1.0f + 0.1f * ShootingInfo.startCount);
                    info.image.a = (byte)(255 / 30.0f * (30.0f - ShootingInfo.startCount));

                    // Ten frames before the end the ship gains 120 frames of invulnerability,
                    // which then counts down in normal play.
                    if (ShootingInfo.startCount == 10)
                    {
                        muteki(info, 120);
                    }
                }
            }
            else
            {

                InputInfo input = InputManager.inputInfo;

                // Holding B2 selects the slow speed. Each player type has its own slow and normal
                // speed in units per frame, and an unmatched playerType leaves the speed at 0.
                float scrollSpeed = 0;
                if (input.b2Press)
                {
                    if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                    {
                        scrollSpeed = 2.0f;
                    }
                    else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                    {
                        scrollSpeed = 1.5f;
                    }
                    else if (ShootingInfo.playerType == ShootingInfo.TYPE_C)
                    {
                        scrollSpeed = 2.5f;
                    }
                }
                else
                {
                    if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                    {
                        scrollSpeed = 6.5f;
                    }
                    else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                    {
                        scrollSpeed = 5.0f;
                    }
                    else if (ShootingInfo.playerType == ShootingInfo.TYPE_C)
                    {
                        scrollSpeed = 8.0f;
                    }
                }

                // Diagonals scale each axis by about 1/√2, so diagonal speed matches straight
                // speed; at type A's 6.5, each axis moves about 4.6. Opposite keys on one axis
                // cancel in the single-direction branch below.
                if (input.uPress && input.lPress)
                {
                    info.pos.X -= scrollSpeed * 0.707056f;
                    info.pos.Y -= scrollSpeed * 0.707056f;
                    rotAdd -= 1;
                }
                else if (input.uPress && input.rPress)
                {
                    info.pos.X += scrollSpeed * 0.707056f;
                    info.pos.Y -= scrollSpeed * 0.707056f;
                    rotAdd += 1;
                }
                else if (input.dPress && input.lPress)
                {
                    info.pos.X -= scrollSpeed * 0.707056f;
                    info.pos.Y += scrollSpeed * 0.707056f;
                    rotAdd -= 1;
                }
                else if (input.dPress && input.rPress)
                {
                    info.pos.X += scrollSpeed * 0.707056f;
                    info.pos.Y += scrollSpeed * 0.707056f;
                    rotAdd += 1;
                }
                else
                {
                    if (input.uPress)
                    {
                        info.pos.Y -= scrollSpeed;
                    }
                    if (input.dPress)
                    {
                        info.pos.Y += scrollSpeed;
                    }
                    if (input.lPress)
                    {
                        info.pos.X -= scrollSpeed;
                        rotAdd -= 1;
                    }
                    if (input.rPress)
                    {
                        info.pos.X += scrollSpeed;
                        rotAdd += 1;
                    }
                }

                // Keeps the image inside the screen. Every margin is 0 except the 5 at the
                // larger-Y edge, which lets the image hang 5 units past that edge. For a
                // 64-unit-high image on a 600-unit-high screen, the centre stops at 600 - 32 + 5 =
                // 573.
                int bottom = 0, left = 0, top = 5, right = 0;
                if (info.pos.X - info.image.width / 2f + left < 0)
                {
                    info.pos.X = (info.image.width / 2f) - left;
                }
                if (info.pos.X + info.image.width / 2f - right > GameManager.width)
                {
                    info.pos.X = GameManager.width - (info.image.width / 2f) + right;
                }

                if (info.pos.Y - info.image.height / 2f + bottom < 0)
                {
                    info.pos.Y = (info.image.height / 2f) - bottom;
                }
                if (info.pos.Y + info.image.height / 2f - top > GameManager.height)
                {
                    info.pos.Y = GameManager.height - (info.image.height / 2f) + top;
                }

                // The shot timers advance every frame even when not firing, so a press after a
                // pause fires on its first frame.
                info.iVal[0]++;
                info.iVal[1]++;

                // Shot pattern by level. Level 1 fires two side shots every 3 frames, swaying with
                // the sine of a phase that advances 25.5 degrees per volley. Level 2 widens the
                // sway from 30 to 60 and adds a centre shot every 4 frames. Higher levels also add
                // two fixed shots 105 units to each side.
                if (input.b1Press)
                {
                    if (ShootingInfo.level == 1)
                    {
                        if (info.iVal[1] >= 3)
                        {
                            info.fVal[0] += 25.5f;
                            // The pair mirror each other across the ship. A full sway takes about
                            // 14 volleys (360 / 25.5), roughly 42 frames.
                            float F = (float)System.Math.Sin(MathHelper.ToRadians(info.fVal[0])) * 30;
                            GameObjectManager.create("PlayerBulletA2", info.pos.X + F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            GameObjectManager.create("PlayerBulletA2", info.pos.X - F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            SoundManager.playSE("soldia_step");
                            info.iVal[1] = 0;
                        }
                    }
                    else if (ShootingInfo.level == 2)
                    {
                        if (info.iVal[0] >= 4)
                        {
                            //mainPos
                            GameObjectManager.create("PlayerBulletA1", info.pos.X, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            info.iVal[0] = 0;
                        }
                        if (info.iVal[1] >= 3)
                        {
                            info.fVal[0] += 25.5f;
                            float F = (float)System.Math.Sin(MathHelper.ToRadians(info.fVal[0])) * 60;
                            GameObjectManager.create("PlayerBulletA2", info.pos.X + F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            GameObjectManager.create("PlayerBulletA2", info.pos.X - F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            SoundManager.playSE("soldia_step");
                            info.iVal[1] = 0;
                        }
                    }
                    else
                    {
                        if (info.iVal[0] >= 4)
                        {
                            //mainPos
                            GameObjectManager.create("PlayerBulletA1", info.pos.X, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            info.iVal[0] = 0;
                        }
                        if (info.iVal[1] >= 3)
                        {
                            info.fVal[0] += 25.5f;
                            float F = (float)System.Math.Sin(MathHelper.ToRadians(info.fVal[0])) * 60;
                            GameObjectManager.create("PlayerBulletA2", info.pos.X + F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            GameObjectManager.create("PlayerBulletA2", info.pos.X - F, info.pos.Y, 1, 5, GameObjectManager.createPlayerBInfo());
                            GameObjectManager.create("PlayerBulletA2", info.pos.X + 105, info.pos.Y + 25, 1, 5, GameObjectManager.createPlayerBInfo());
                            GameObjectManager.create("PlayerBulletA2", info.pos.X - 105, info.pos.Y + 25, 1, 5, GameObjectManager.createPlayerBInfo());
                            SoundManager.playSE("soldia_step");
                            info.iVal[1] = 0;
                        }
                    }
                }

                // Pressing B3 starts a lock-on: the ring radius and timer restart and a ring
                // effect is attached to the ship. lockingFlag gates the hold and release branches,
                // so a hold or release without this press does nothing.
                if (input.b3Type)
                {
                    info.lockEffectHandle = EffectManager.effect("player_hacking_circle", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
                    ShootingInfo.lockR = 0;
                    ShootingInfo.lockT = 0;
                    ShootingInfo.lockingFlag = true;
                }
                else if (input.b3Press && ShootingInfo.lockingFlag)
                {
                    // For LOCK_TIME frames the radius is the y of Util.bezier at t = lockT / 20,
                    // times the level's maximum. The ring effect's inner and outer radii follow
                    // it, with the outer 10 units wider. After that the radius stays at the
                    // maximum.
                    if (ShootingInfo.lockT < LOCK_TIME)
                    {
                        ShootingInfo.lockT++;
                        float t = ShootingInfo.lockT / (float)LOCK_TIME;
                        float y = Util.bezier(new Vector2(0.0f, 0.0f), new Vector2(0.5f, 0.5f), new Vector2(1.0f, 1.0f), new Vector2(0.9f, 0.0f), t).Y;
                        ShootingInfo.lockR = lockRMaxList[ShootingInfo.level - 1] * y;

                        info.lockEffectHandle.setManualActionAll("ring", (EffectData data) =>
                        {
                            StateValue.setManualValue(ShootingInfo.lockR, data.drawRingInsideRSVD);
                            StateValue.setManualValue(ShootingInfo.lockR + 10, data.drawRingOutsideRSVD);
                        });
                    }
                    else
                    {
                        ShootingInfo.lockR = lockRMaxList[ShootingInfo.level - 1];
                    }
                    // Locks still affordable: one per full 1000 of gauge, minus slots already in
                    // LOCK or SHOOT. With lockGage 3500 and one slot in use, two more locks can be
                    // placed.
                    int rockOnCount = ShootingInfo.lockGage / 1000;

                    for (int i = 0; i < lockCountList[ShootingInfo.level - 1]; i++)
                    {
                        if (ShootingInfo.lockStateList[i] != ShootingInfo.LOCK_FLAG_NULL)
                        {
                            rockOnCount--;
                        }
                    }

                    if (rockOnCount > 0)
                    {
                        int levelLockAttack = lockAttack[ShootingInfo.level - 1];
                        for (int i = 0; i < GameObjectManager.enemyList.Count; i++)
                        {
                            GameObjectInfo enemy = GameObjectManager.enemyList[i];
                            // A candidate must be targetable, not hacking, alive, past a lockWait
                            // of 10 and within lockR. Squared distances are compared, so no square
                            // root is taken.
                            if (!enemy.noLockTargetFlag && !enemy.hackingFlag && (info.pos.X - enemy.pos.X) * (info.pos.X - enemy.pos.X) + (info.pos.Y - enemy.pos.Y) * (info.pos.Y - enemy.pos.Y) <= ShootingInfo.lockR * ShootingInfo.lockR && enemy.lockWait > 10 && enemy.hp > 0)
                            {
                                // lockAttackSUM is the damage already pledged by the enemy's
                                // current locks, counting lock j as j^(2 - lockDefense) × base. A
                                // lock is added only to an unlocked enemy or while the pledge is
                                // below its hp. At level 1 with lockDefense 0 and hp 30, the
                                // pledges run 5 then 25, so a third lock is taken (25 < 30) and a
                                // fourth refused (70 ≥ 30).
                                int lockAttackSUM = 0;
                                for (int j = 0; j < enemy.lockCount; j++)
                                {
                                    lockAttackSUM += (int)(Math.Pow(j + 1, 2.0f - enemy.lockDefense) * levelLockAttack);
                                }
                                if (enemy.lockCount == 0 || enemy.hp > lockAttackSUM)
                                {
                                    // The first free slot takes the lock. Its overlap records that
                                    // this is the enemy's n-th lock, which sets the power used
                                    // when it lands.
                                    for (int j = 0; j < lockCountList[ShootingInfo.level - 1]; j++)
                                    {
                                        if (ShootingInfo.lockStateList[j] == ShootingInfo.LOCK_FLAG_NULL)
                                        {
                                            ShootingInfo.lockStateList[j] = ShootingInfo.LOCK_FLAG_LOCK;
                                            ShootingInfo.lockTargetList[j] = enemy.getHandle();
                                            ShootingInfo.lockAttackOverlap[j] = enemy.lockCount + 1;
                                            break;
                                        }
                                    }

                                    // lockWait is reset, so this enemy fails the lockWait > 10
                                    // test until its value exceeds 10 again, spacing out repeat
                                    // locks on it.
                                    enemy.lockCount++;
                                    enemy.lockWait = 0;
                                    rockOnCount--;
                                    enemy.lockEffectHandle.delete(LOCK_SHOOT_TIME);
                                    // With the new lock counted, a normal marker shows if the
                                    // pledge still falls short of hp or the enemy is a boss.
                                    // Otherwise a red marker shows, and deathLockFlag records that
                                    // the pending locks reach its hp.
                                    lockAttackSUM += (int)(Math.Pow(enemy.lockCount, 2.0f - enemy.lockDefense) * levelLockAttack);
                                    if (enemy.hp > lockAttackSUM || enemy.bossFlag)
                                    {
                                        enemy.lockEffectHandle = EffectManager.effect("player_lock", enemy.pos.X, enemy.pos.Y, 0.0f, new Vector3(0, 0, 0), enemy.getHandle());
                                    }
                                    else
                                    {
                                        enemy.lockEffectHandle = EffectManager.effect("player_lock_red", enemy.pos.X, enemy.pos.Y, 0.0f, new Vector3(0, 0, 0), enemy.getHandle());
                                        enemy.deathLockFlag = true;
                                    }
                                    SoundManager.playSE("sandy_target");
                                }

                                // This is checked only after an in-range enemy, and scanning stops
                                // as soon as no affordable locks remain.
                                if (rockOnCount <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (input.b3Release && ShootingInfo.lockingFlag)
                {
                    // On release every LOCK slot becomes SHOOT with a LOCK_SHOOT_TIME countdown
                    // that the top of move resolves. Three LockOnLaser objects with iVal[0] set to
                    // 0, 1 and 2 are launched at each target still present. The ring is removed
                    // and lockingFlag cleared either way.
                    bool lockFlag = false;
                    for (int i = 0; i < lockCountList[ShootingInfo.level - 1]; i++)
                    {
                        if (ShootingInfo.lockStateList[i] == ShootingInfo.LOCK_FLAG_LOCK)
                        {
                            ShootingInfo.lockStateList[i] = ShootingInfo.LOCK_FLAG_SHOOT;
                            ShootingInfo.lockAttackList[i] = LOCK_SHOOT_TIME;

                            GameObjectInfo target = GameObjectManager.getGameObject(ShootingInfo.lockTargetList[i]);
                            if (target != null)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    GameObjectInfo effect = GameObjectManager.createEffectLowInfo();
                                    effect.target = ShootingInfo.lockTargetList[i];
                                    effect.iVal[0] = j;
                                    GameObjectManager.create("LockOnLaser", info.pos.X, info.pos.Y, 1, 1, effect);
                                }
                            }

                            lockFlag = true;
                        }
                    }
                    // The burst effect and sound play only if at least one slot was fired.
                    if (lockFlag)
                    {
                        EffectManager.effect("player_hacking_rappid", info.pos.X, info.pos.Y + 10, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                        SoundManager.playSE("player_hacking_rappid");
                        info.lockEffectHandle.delete(10);
                    }
                    else
                    {
                        info.lockEffectHandle.delete(10);
                    }
                    ShootingInfo.lockingFlag = false;
                }

                // A press spends one magicCount and gives 60 frames of invulnerability, but only
                // when neither a bomb nor a time stop is running. Spending the last count bombs at
                // once; otherwise a 30-frame window opens. Releasing within it bombs, while
                // holding until it expires spends a second count and stops time. With 3 counts, a
                // quick tap leaves 2 and bombs, and a hold leaves 1 and stops time.
                if (input.b4Type)
                {
                    if (ShootingInfo.magicCount > 0 && ShootingInfo.bombingCount == -1 && ShootingInfo.magicStopTime == -1)
                    {
                        ShootingInfo.magicCount--;
                        muteki(info, 60);
                        if (ShootingInfo.magicCount == 0)
                        {
                            bomb(info);
                        }
                        else
                        {
                            ShootingInfo.magicButtonTime = 30;
                        }
                    }
                }
                else if (input.b4Release)
                {
                    // magicButtonTime is -1 outside the window, so a release after a bomb or time
                    // stop does nothing.
                    if (ShootingInfo.magicButtonTime >= 0)
                    {
                        bomb(info);
                    }
                }
                else
                {
                    // Runs on frames with neither a press nor a release, so a held button counts
                    // the window down until it expires 30 frames after the press.
                    if (ShootingInfo.magicButtonTime >= 0)
                    {
                        ShootingInfo.magicButtonTime--;
                        if (ShootingInfo.magicButtonTime == 0)
                        {
                            ShootingInfo.magicCount--;
                            ShootingInfo.magicButtonTime = -1;
                            stopTime(info);
                        }
                    }
                }

                // The lock gauge refills by 2 per frame, so one lock's worth (1000) takes 500
                // frames. It is capped at the level's slot count × 1000, which is 6000 at level 1.
                ShootingInfo.lockGage += 2;
                if (ShootingInfo.lockGage > lockCountList[ShootingInfo.level - 1] * 1000)
                {
                    ShootingInfo.lockGage = lockCountList[ShootingInfo.level - 1] * 1000;
                }

                // Experience gained this frame is drained from the amount left to the next level,
                // and the surplus carries over. Ending 200 past the mark at level 1 leaves level 2
                // needing 30000 - 200 = 29800.
                ShootingInfo.nextLevelupExp -= ShootingInfo.nowFrameExp;
                ShootingInfo.nowFrameExp = 0;
                if (ShootingInfo.nextLevelupExp <= 0)
                {
                    int temp = Math.Abs(ShootingInfo.nextLevelupExp);
                    ShootingInfo.level++;
                    EffectManager.effect("levelup", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
                    EffectManager.effect("levelup_waku", -66, 90, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                    SoundManager.playSE("player_levelup", false);
                    SoundManager.playSE("player_levelup_effect", false);


                    ShootingInfo.nextLevelupExp = nextLevelExp[ShootingInfo.level - 1];
                    ShootingInfo.nextLevelupExp -= temp;
                }

                // The magic gauge fills by 1 per frame only while magicCount is under 6. Each 1000
                // frames yields one count and restarts the gauge.
                if (ShootingInfo.magicGage < 1000 && ShootingInfo.magicCount < 6)
                {
                    ShootingInfo.magicGage += 1;
                    if (ShootingInfo.magicGage >= 1000)
                    {
                        ShootingInfo.magicCount++;
                        ShootingInfo.magicGage = 0;
                    }
                }

                // Invulnerability counts down only here, in normal play. On expiry the shield
                // effect is removed and info.attack is set to 5, replacing the 0 that muteki set.
                if (ShootingInfo.mutekiTime >= 0)
                {
                    ShootingInfo.mutekiTime--;

                    if (ShootingInfo.mutekiTime <= 0)
                    {
                        ShootingInfo.mutekiTime = -1;
                        info.mutekiHandle.delete(30);
                        info.attack = 5;
                    }
                }

                // Tilt moves 1 per frame in the steered direction, or 3 while it is still on the
                // opposite side of 0, and is clamped to ±10. With no net horizontal input it
                // returns 2 per frame toward 0. From rot 4, steering left gives 1, -2, -3 and so
                // on down to -10.
                const int addition = 3;
                const int back = 2;
                const int step = 1;
                const int rotMax = 10;

                if (rotAdd < 0)
                {
                    if (info.rot > 0)
                    {
                        info.rot -= addition;
                    }
                    else
                    {
                        info.rot -= step;
                    }
                    if (info.rot < rotMax * -1)
                    {
                        info.rot = rotMax * -1;
                    }
                }
                else if (rotAdd > 0)
                {
                    if (info.rot < 0)
                    {
                        info.rot += addition;
                    }
                    else
                    {
                        info.rot += step;
                    }
                    if (info.rot > rotMax)
                    {
                        info.rot = rotMax;
                    }
                }
                else
                {
                    if (info.rot > 0)
                    {
                        info.rot -= back;
                        if (info.rot < 0)
                        {
                            info.rot = 0;
                        }
                    }
                    else if (info.rot < 0)
                    {
                        info.rot += back;
                        if (info.rot > 0)
                        {
                            info.rot = 0;
                        }
                    }
                }

                // The sprite frame follows the tilt: centre at 0, small-lean frames for 1 to 9
                // either way, and full-lean frames at ±10.
                if (info.rot == 0)
                {
                    info.image.animeNo = GameImage.INDEX_ANIME_C;
                }
                else if (info.rot < 0 && (-info.rot) < rotMax)
                {
                    info.image.animeNo = GameImage.INDEX_ANIME_LSMALL;
                }
                else if (info.rot < 0)
                {
                    info.image.animeNo = GameImage.INDEX_ANIME_L;
                }
                else if (info.rot > 0 && info.rot < rotMax)
                {
                    info.image.animeNo = GameImage.INDEX_ANIME_RSMALL;
                }
                else
                {
                    info.image.animeNo = GameImage.INDEX_ANIME_R;
                }
            }
        }

        /// <summary>
        /// Starts a 300-frame time stop that move counts and cues, grants 90 frames of
        /// invulnerability and notifies EnemyLevelManager. It is reached only when a held magic
        /// window expires, after two counts were spent.
        /// </summary>
        private void stopTime(GameObjectInfo info)
        {
            EffectManager.effect("magic_stop_time1", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
            muteki(info, 90);
            ShootingInfo.magicStopTime = 300;
            SoundManager.playSE("element_field_start1");
            EnemyLevelManager.stopMagic();
        }

        /// <summary>
        /// Starts a 310-frame bomb that move counts, with invulnerability lasting 60 frames longer
        /// (370). Setting magicButtonTime to -1 closes any open magic window, so a later release
        /// cannot bomb again.
        /// </summary>
        private void bomb(GameObjectInfo info)
        {
            muteki(info, (300 + 9 + 1) + 60);
            ShootingInfo.bombingCount = 300 + 9 + 1;
            EffectManager.effect("player_bomb", GameManager.width / 2f, GameManager.height / 2f, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
            GameObjectManager.fadeBackground(30, 10, 300, 200);
            SoundManager.playSE("player_bomb_voice_start", false);
            SoundManager.playSE("player_bomb_prev", false);
            ShootingInfo.magicButtonTime = -1;
            ShootingInfo.nobombFlag = false;
            EnemyLevelManager.bomb();
        }

        /// <summary>
        /// Grants invulnerability for at least mutekiTime frames. The shield effect is created only
        /// when none is running (mutekiTime -1), and a shorter request never cuts an active one:
        /// with 40 frames left, a 90 request sets 90 and a 30 request keeps 40. info.attack stays 0
        /// until move restores it on expiry.
        /// </summary>
        public void muteki(GameObjectInfo info, int mutekiTime)
        {
            info.attack = 0;
            if (ShootingInfo.mutekiTime == -1)
            {
                info.mutekiHandle = EffectManager.effect("player_shield", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), info.getHandle());
            }
            if (mutekiTime > ShootingInfo.mutekiTime)
            {
                ShootingInfo.mutekiTime = mutekiTime;
            }
        }

        /// <summary>
        /// Always returns false and sets hp back to 1. While invulnerable or in the entry animation
        /// the hit is simply absorbed. Otherwise the ship explodes, its aura is deleted, the gauge
        /// object's hp is set to -1, a life is lost and the 80-frame respawn wait starts. Dropping
        /// below 0 lives ends the game and moves to the title canvas.
        /// </summary>
        public override bool death(GameObjectInfo info)
        {
            if (ShootingInfo.mutekiTime >= 0 || ShootingInfo.startCount > 0)
            {
                info.hp = 1;
                return false;
            }
            else
            {
                ShootingInfo.deathCount = 80;
                SoundManager.playSE("player_miss");

                //dead
                EffectManager.effect("player_death", info.pos.X, info.pos.Y, 0.0f, new Vector3(0, 0, 0), GameObjectHandle.Null);
                info.childImage[0].a = 0;
                info.effectHandle.delete(10);
                GameObjectInfo target = GameObjectManager.getGameObject(info.target);
                if (target != null)
                {
                    target.hp = -1;
                }

                ShootingInfo.player--;

                if (ShootingInfo.player < 0)
                {
                    EnemyLevelManager.gameOver();
                    GameManager.next(new TitleCanvas(), "");
                }

                EnemyLevelManager.miss();
                ShootingInfo.nomissFlag = false;
            }
            // Reached only on a real death, since the absorbed-hit path returns earlier. The
            // player gains 2 magic counts, capped at 6, and hitting the cap clears the gauge, so 5
            // counts becomes 6.
            if (ShootingInfo.magicGage < 1000 && ShootingInfo.magicCount < 6)
            {
                ShootingInfo.magicCount += 2;
                if (ShootingInfo.magicCount >= 6)
                {
                    ShootingInfo.magicCount = 6;
                    ShootingInfo.magicGage = 0;
                }
            }
            // The ship is hidden and, with no hit area, cannot be hit again until initPlayer
            // restores the circle after the respawn wait.
            info.image.a = 0;
            info.hp = 1;
            info.bounding.div = Bounding.NONE;

            // Locks held but not yet released are cancelled, and each target's lock count, wait
            // and red state are reset. Slots already in SHOOT are left alone and still land.
            for (int i = 0; i < lockCountList[ShootingInfo.level - 1]; i++)
            {
                if (ShootingInfo.lockStateList[i] == ShootingInfo.LOCK_FLAG_LOCK)
                {
                    GameObjectInfo target = GameObjectManager.getGameObject(ShootingInfo.lockTargetList[i]);
                    if (target != null)
                    {
                        target.lockCount = 0;
                        target.lockWait = 0;
                        target.deathLockFlag = false;
                        target.lockEffectHandle.delete(10);
                    }

                    ShootingInfo.lockStateList[i] = ShootingInfo.LOCK_FLAG_NULL;
                    ShootingInfo.lockTargetList[i] = GameObjectHandle.Null;
                }
            }
            // The ring is removed and lockingFlag cleared, so a still-held B3 does nothing until
            // it is pressed again.
            info.lockEffectHandle.delete(10);

            ShootingInfo.lockingFlag = false;

            return false;
        }

        /// <summary>
        /// Puts the ship at (290, 450) with a circular hit area of radius 2, hidden and with attack
        /// 0. It then sets startCount to 30 so move runs the entry animation before control
        /// returns.
        /// </summary>
        public void initPlayer(GameObjectInfo info)
        {
            info.pos.X = 290;
            info.pos.Y = 450;
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 2;
            info.image.a = 0;
            info.attack = 0;
            info.image.animeNo = GameImage.INDEX_ANIME_C;
            ShootingInfo.startCount = 30;
        }
    }
}
