/*
 * Runs the shooting screen. init sets up sound, bloom, game objects, effect managers, the stage
 * and the HUD text images. action advances the stage, game objects, the shock-blur and white-flash
 * timers, screen shake and effects once per frame. paint draws the stage with bloom into the
 * Shooting render target and layers a white overlay, game objects, the boss gauge and shock blur
 * onto it. It then copies that texture, offset by any shake, into the OffScreen target under the
 * background image and the HUD. Timers shared with other code live in static ShootingInfo fields;
 * the boss-gauge entry and magic-bar fade counters are advanced inside paint itself.
 */
using System;
using drarira.input;
using drarira.shooting_info;
using drarira.xna_component;
using drarira.animation;
using drarira.sound;
using drarira.posteffect;
using drarira.effect;
using drarira.image;
using drarira.graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using drarira.game_object;
using drarira.stage;

namespace drarira.canvas
{
    /// <summary>
    /// シューティング
    /// </summary>
    public class ShootingCanvas : GameCanvas
    {
        /// <summary>
        /// Static, so one StageManager is shared by every ShootingCanvas instance and outlives any
        /// single canvas; init re-initializes it each time.
        /// </summary>
        public static StageManager stageManager = new StageManager();

        /// <summary>
        /// HUD text images, all given the same font, half scale and centered anchor in init; paint
        /// changes the anchor and scale of some of them every frame.
        /// </summary>
        private GameImage magicGageMsg = new GameImage();
        private GameImage scoreMsg = new GameImage();
        private GameImage playerLevelMsg = new GameImage();
        private GameImage elementMsg = new GameImage();
        private GameImage nextExpMsg = new GameImage();
        private GameImage enemyLevelMsg = new GameImage();

        private GameImage[] debugMsg = new GameImage[10];

        private float bulletMeterYure;
        private bool bulletMeterYureFlag;
        private bool bulletMeterYureVector = true;
        private float bulletMeterBefore;
        private bool bulletMeterAretSFlag;
        private bool bulletMeterAretLFlag;
        private bool bulletMeterVector;
        private float bulletMeterAretGB = 255;
        private float bulletMeterBeforeAretGB = 255;

        /// <summary>
        /// Subsystems are initialized before the HUD text images are built. Bloom receives the
        /// game-area width, height and useBloomFlag.
        /// </summary>
        public override void init(ContentManager content)
        {
            //音の初期化
            SoundManager.init(false);

            //ブルームの初期化
            BloomPostEffect.init(GameManager.graphicsDevice, GameManager.masterContent, GameManager.width, GameManager.height, GameManager.useBloomFlag);

            //エフェクト初期化
            GameObjectManager.init(content);
            // Both vertex effect managers are sized to the same game-area width and height that
            // bloom receives.
            GameManager.lowVertexEffectManager.resize(GameManager.width, GameManager.height);
            GameManager.highVertexEffectManager.resize(GameManager.width, GameManager.height);

            //ステージの初期化
            stageManager.init(3, content);

            // Each debug image gets the message "0", full alpha and a right anchor, unlike the HUD
            // images below.
            for (int i = 0; i < debugMsg.Length; i++)
            {
                debugMsg[i] = new GameImage();
                debugMsg[i].init("font_B_", GameImage.ImageDiv.Msg, 0);
                debugMsg[i].msg = "0";
                debugMsg[i].scale(0.5f);
                debugMsg[i].a = 255;
                debugMsg[i].anchor = GameImage.Anchor.Right;
            }

            GameImage[] msgs = { magicGageMsg, scoreMsg, playerLevelMsg, elementMsg, nextExpMsg, enemyLevelMsg };
            foreach (GameImage msg in msgs)
            {
                msg.init("font_B_", GameImage.ImageDiv.Msg, 0);
                msg.scale(0.5f);
                msg.anchor = GameImage.Anchor.Center;
            }

            // Every field is reset here as well as in its initializer, so calling init again on
            // the same instance starts from the same values.
            bulletMeterYure = 0f;
            bulletMeterYureVector = true;
            bulletMeterYureFlag = false;
            bulletMeterBefore = 0;
            bulletMeterAretSFlag = false;
            bulletMeterAretLFlag = false;
            bulletMeterVector = false;
            bulletMeterAretGB = 255;
            bulletMeterBeforeAretGB = 255;
        }

        public override void initSound()
        {
        }

        public override void action()
        {
            // The stage is driven by GameObjectManager.frame, the same counter that starts the
            // music at frame 30 below.
            stageManager.update(GameObjectManager.frame);

            // Switching to the title canvas is only requested here; the rest of this frame's
            // update still runs afterwards.
            if (InputManager.inputInfo.b5Type)
            {
                GameManager.next(new TitleCanvas(), "");
            }

            // Effect coordinates are offset by minus half the width and plus half the height every
            // frame, before game objects and effects act.
            EffectManager.offset(-GameManager.width / 2f, GameManager.height / 2f);
            GameObjectManager.action();

            //ブラウン管エフェクト
            if (ShootingInfo.shockBlurCtrl == 1)
            {
                // Phase 1 raises blur power by 0.8 per frame until it exceeds 12, which takes
                // about 16 frames from 0 and ends near 12.8. Phase 2 then lowers it by 0.2 per
                // frame, about 65 more frames, until it drops below zero. Ctrl 0 then stops the
                // blur and the power is clamped back to 0.
                ShootingInfo.shockBlurPow += 0.8f;
                if (ShootingInfo.shockBlurPow > 12)
                {
                    ShootingInfo.shockBlurCtrl = 2;
                }
            }
            else if (ShootingInfo.shockBlurCtrl == 2)
            {
                ShootingInfo.shockBlurPow -= 0.2f;
                if (ShootingInfo.shockBlurPow < 0)
                {
                    ShootingInfo.shockBlurCtrl = 0;
                    ShootingInfo.shockBlurPow = 0;
                }
            }

            // A counter of -1 means no flash. Any value from 0 advances once per frame and returns
            // to -1 once it reaches out + stop + in; for example, counts 10, 5 and 20 end the
            // flash after 35 updates.
            if (ShootingInfo.whiteAlphaCounter >= 0)
            {
                ShootingInfo.whiteAlphaCounter++;
                if (ShootingInfo.whiteAlphaCounter >= ShootingInfo.whiteAlphaOutCount + ShootingInfo.whiteAlphaStopCount + ShootingInfo.whiteAlphaInCount)
                {
                    ShootingInfo.whiteAlphaCounter = -1;
                }
            }

            if (GameManager.shakeShooting.activeFlag)
            {
                GameManager.shakeShooting.action();
            }

            EffectManager.action();

            // The music starts only on the frame where the counter equals exactly 30.
            if (GameObjectManager.frame == 30)
            {
                SoundManager.playSound("stage1", 0, true, 1f);
            }
        }

        public override void paint()
        {
            // All four effect managers begin before EffectManager.paint. Low vertex ends after the
            // white overlay, background ends after bloom only when backgroundEffectBloomFlag is
            // false, and outside ends last.
            GameManager.lowVertexEffectManager.begin();
            GameManager.highVertexEffectManager.begin();
            GameManager.outsideEffectManager.begin();//外を青くする
            GameManager.backgroundEffectManager.begin();
            EffectManager.paint();

            //シューティングを描画
            GameManager.setRenderTarget(GameManager.RenderTarget.Shooting);
            GameManager.graphicsDevice.Clear(Color.Black);
            // The Shooting target is cleared and then handed to bloom, together with the stage's
            // bloom settings, before the stage draws into it.
            BloomPostEffect.setRenderTarget(stageManager.bloomSetting, GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting));
            stageManager.paint(GameManager.graphicsDevice, GameManager.backgroundEffectManager, ShootingInfo.backgroundEffectBloomFlag);

            BloomPostEffect.draw();

            if (!ShootingInfo.backgroundEffectBloomFlag)
            {
                GameManager.backgroundEffectManager.end();
            }

            Sprite2D.begin();//加算

            if (ShootingInfo.whiteAlphaCounter >= 0)
            {
                // Integer maths with multiply before divide. With base 0, val 200, out 10, stop 5
                // and in 20: counter 4 gives 200*4/10 = 80, counters 10 to 14 give 200, and
                // counter 25 gives 200 - 200*10/20 = 100. A zero count makes its branch
                // unreachable, so it never divides by zero.
                int WhiteAlpha1 = 0;

                //白アルファ　算出
                if (ShootingInfo.whiteAlphaCounter < ShootingInfo.whiteAlphaOutCount)
                {
                    WhiteAlpha1 = ShootingInfo.whiteAlphaBaseVal + ShootingInfo.whiteAlphaVal * ShootingInfo.whiteAlphaCounter / ShootingInfo.whiteAlphaOutCount;
                }
                else if (ShootingInfo.whiteAlphaCounter < ShootingInfo.whiteAlphaOutCount + ShootingInfo.whiteAlphaStopCount)
                {
                    WhiteAlpha1 = ShootingInfo.whiteAlphaBaseVal + ShootingInfo.whiteAlphaVal;
                }
                else if (ShootingInfo.whiteAlphaCounter < ShootingInfo.whiteAlphaOutCount + ShootingInfo.whiteAlphaStopCount + ShootingInfo.whiteAlphaInCount)
                {
                    WhiteAlpha1 = (ShootingInfo.whiteAlphaBaseVal + ShootingInfo.whiteAlphaVal) - ShootingInfo.whiteAlphaVal * (ShootingInfo.whiteAlphaCounter - ShootingInfo.whiteAlphaOutCount - ShootingInfo.whiteAlphaStopCount) / ShootingInfo.whiteAlphaInCount;
                }

                // Full-screen quad tinted 0,0,0. The byte cast wraps, so base plus val must stay
                // within 0–255.
                Sprite2D.drawImage(
                        ResourceManager.getInstance().getTexture("white"),
                        GameManager.screenWidth / 2f, GameManager.screenHeight / 2f,
                        0, 0, GameManager.screenWidth, GameManager.screenHeight,
                        0, 0, 0, (byte)WhiteAlpha1,
                        0f);
            }
            else
            {
                // With no flash running, the overlay still draws at the base alpha, so
                // whiteAlphaBaseVal is a persistent level.
                Sprite2D.drawImage(
                        ResourceManager.getInstance().getTexture("white"),
                        GameManager.screenWidth / 2f, GameManager.screenHeight / 2f,
                        0, 0, GameManager.screenWidth, GameManager.screenHeight,
                        0, 0, 0, (byte)ShootingInfo.whiteAlphaBaseVal,
                        0f);
            }
            Sprite2D.end();

            GameManager.lowVertexEffectManager.end();
            // Game objects draw after the low-vertex manager ends, so they sit above the overlay.
            GameObjectManager.draw();

            //boss ゲージ
            if (ShootingInfo.bossFlag)
            {
                Sprite2D.begin();
                AnimationImageData boss_hp_stock = GameManager.animationManager.imageList["boss_hp_stock.png"];
                Texture2D tex_boss_hp_stock = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + boss_hp_stock.texNo);

                AnimationImageData boss_gage_bar_under = GameManager.animationManager.imageList["boss_gage_bar_under.png"];
                Texture2D tex_boss_gage_bar_under = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + boss_gage_bar_under.texNo);

                AnimationImageData boss_gage = GameManager.animationManager.imageList["boss_gage.png"];
                Texture2D tex_boss_gage = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + boss_gage.texNo);

                AnimationImageData boss_gage_bar = GameManager.animationManager.imageList["boss_gage_bar.png"];
                Texture2D tex_boss_gage_bar = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + boss_gage_bar.texNo);

                // Defaults are y 15 at full opacity. While bossGageIn counts 0 to 29, y slides
                // from -10 toward about 14.2 and the alpha rate from 0 toward about 0.97;
                // bossGageIn 15 gives y 2.5 and rate 0.5. Because the counter advances in paint,
                // it steps once per paint call, and at 30 it becomes -1 so the defaults hold.
                float gageY = 15;
                float alphaRate = 1f;
                if (ShootingInfo.bossGageIn >= 0)
                {
                    gageY = -10 + (25f / 30f) * ShootingInfo.bossGageIn;
                    alphaRate = (1f / 30f) * ShootingInfo.bossGageIn;
                    ShootingInfo.bossGageIn++;
                    if (ShootingInfo.bossGageIn >= 30)
                    {
                        ShootingInfo.bossGageIn = -1;
                    }
                }

                // Stock icons leave out the current bar. With bossHpStock 5 and bossHpStockAttack
                // 1, three icons are drawn at x 99, 88 and 77, stepping left as i grows; a count
                // of zero or less draws none.
                int stockCount = ShootingInfo.bossHpStock - ShootingInfo.bossHpStockAttack - 1;
                for (int i = 0; i < stockCount; i++)
                {
                    Sprite2D.drawImage(
                          tex_boss_hp_stock,
                          11 + (11 * (8 - i)), gageY,
                          boss_hp_stock.x, boss_hp_stock.y, boss_hp_stock.w, boss_hp_stock.h,
                          255, 255, 255, (byte)(200 * alphaRate));
                }

                Sprite2D.drawImage(
                    tex_boss_gage_bar_under,
                    261, gageY,
                    boss_gage_bar_under.x, boss_gage_bar_under.y, boss_gage_bar_under.w, boss_gage_bar_under.h,
                    255, 255, 255, (byte)(200 * alphaRate));

                if (ShootingInfo.boss.hp > 0)
                {
                    // hpRate scales the source width, and the centre moves by half that width so
                    // the left edge stays at x 117; a width of 280 at half hp gives width 140
                    // centred at 187.
                    float hpRate = (float)ShootingInfo.boss.hp / (float)ShootingInfo.bossMaxHp;
                    Sprite2D.drawImage(
                        tex_boss_gage_bar,
                        117 + boss_gage_bar.w * hpRate / 2, gageY,
                        boss_gage_bar.x, boss_gage_bar.y, boss_gage_bar.w * hpRate, boss_gage_bar.h,
                        255, 255, 255, (byte)(200 * alphaRate));
                }

                Sprite2D.drawImage(
                    tex_boss_gage,
                    258, gageY,
                    boss_gage.x, boss_gage.y, boss_gage.w, boss_gage.h,
                    255, 255, 255, (byte)(200 * alphaRate));

                Sprite2D.end();
            }

            // Blur is applied to the Shooting target after every in-game layer is drawn and before
            // the target is copied into OffScreen, so the HUD is not blurred.
            if (ShootingInfo.shockBlurCtrl != 0) {
                ShockBlurEffect.paint((RenderTarget2D)GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting), ShootingInfo.shockBlurPow, ShootingInfo.shockBlurPosX, ShootingInfo.shockBlurPosY);
                ShockBlurEffect.paint((RenderTarget2D)GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting), ShootingInfo.shockBlurPow, ShootingInfo.shockBlurPosX, ShootingInfo.shockBlurPosY);
                ShockBlurEffect.paint((RenderTarget2D)GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting), ShootingInfo.shockBlurPow, ShootingInfo.shockBlurPosX, ShootingInfo.shockBlurPosY);
                ShockBlurEffect.paint((RenderTarget2D)GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting), ShootingInfo.shockBlurPow, ShootingInfo.shockBlurPosX, ShootingInfo.shockBlurPosY);
            }

            //最終結果を描画
            GameManager.setRenderTarget(GameManager.RenderTarget.OffScreen);
            GameManager.graphicsDevice.Clear(Color.Black);

            //シューティング
            Sprite2D.begin(Sprite2D.ModeType.TriangleList);
            // The game texture is placed 13 pixels below screen centre, plus the shake offsets
            // only while shaking is active.
            Texture2D shootingTex = GameManager.getRenderTargetTexture(GameManager.RenderTarget.Shooting);
            if (GameManager.shakeShooting.activeFlag)
            {
                Sprite2D.drawImage(
                    shootingTex,
                    GameManager.screenWidth / 2f + GameManager.shakeShooting.x,
                    GameManager.screenHeight / 2f + 13 + GameManager.shakeShooting.y);
            }
            else
            {
                Sprite2D.drawImage(
                    shootingTex,
                    GameManager.screenWidth / 2f,
                    GameManager.screenHeight / 2f + 13);
            }
            Sprite2D.end();

            //背景
            Sprite2D.begin();
            // Drawn after the game texture, so the background is layered over it.
            Sprite2D.drawImage(
                ResourceManager.getInstance().getTexture("back"),
                GameManager.screenWidth / 2f, GameManager.screenHeight / 2f);
            Sprite2D.end();

            Sprite2D.begin();                //パワーバー

            // Lock gauge: one framed slot per lock available at the current level, stacked
            // downward.
            AnimationImageData frame = GameManager.animationManager.imageList["player_lock_gage_waku.png"];
            Texture2D tex_frame = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + frame.texNo);

            AnimationImageData playerLockGageBarFull = GameManager.animationManager.imageList["player_lock_gage_bar_full.png"];
            Texture2D playerLockGageBarFullTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + playerLockGageBarFull.texNo);

            AnimationImageData playerLockGageBar = GameManager.animationManager.imageList["player_lock_gage_bar.png"];
            Texture2D playerLockGageBarTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + playerLockGageBar.texNo);

            float zahyou_x = 360;
            float zahyou_y = 45;
            float wariai = 1f;
            float x = 0;
            // lockCountList is indexed by level - 1, so level must be at least 1.
            int lockGageCount = Player.lockCountList[ShootingInfo.level - 1];
            // lockGage counts thousandths of a slot. Full slots are lockGage / 1000 minus one for
            // every slot whose state is not LOCK_FLAG_NULL, and the remainder fills the next slot.
            // For example, 3400 with one used slot gives val 2 and restGage 400: slots 0 and 1 are
            // full and slot 2 is 40% full.
            int val = ShootingInfo.lockGage / 1000;
            for (int i = 0; i < lockGageCount; i++)
            {
                if (ShootingInfo.lockStateList[i] != ShootingInfo.LOCK_FLAG_NULL)
                {
                    val--;
                }
            }
            int restGage = ShootingInfo.lockGage % 1000;
            for (int i = 0; i < lockGageCount; i++)
            {
                // Slots 0–1 use full width, 2–4 use 0.85 and the rest 0.75. x moves left by half
                // the lost frame width so left edges line up; a frame width of 200 at 0.85 moves x
                // from 360 to 345, keeping the left edge at 260.
                if (i == 0 || i == 1)
                {
                    wariai = 1f;
                    x = zahyou_x;
                }
                else if (i == 2 || i == 3 || i == 4)
                {
                    wariai = 0.85f;
                    x = zahyou_x - (1f - wariai) * frame.w / 2;
                }
                else
                {
                    wariai = 0.75f;
                    x = zahyou_x - (1f - wariai) * frame.w / 2;
                }
                
                // Rows are 25 pixels apart starting at y 45; frames use alpha 200.
                Sprite2D.drawImage(
                    tex_frame, x, zahyou_y + (25 * i), frame.x, frame.y, frame.w, frame.h,
                    255, 255, 255, 200, 0, wariai, 1f);

                if (val > i)
                {
                    Sprite2D.drawImage(
                        playerLockGageBarFullTex, x, zahyou_y + (25 * i), playerLockGageBarFull.x, playerLockGageBarFull.y, playerLockGageBarFull.w, playerLockGageBarFull.h,
                        255, 255, 255, 200, 0, wariai, 1f);
                }
                else if (val == i && restGage != 0)
                {
                    // The partial bar scales by wariai × gageRate with the same left-edge
                    // alignment. At wariai 0.85, rate 0.4 and width 200, the scale is 0.34 and x =
                    // 360 - 0.66*100 = 294, so the left edge is still 260.
                    float gageRate = restGage / 1000f;
                    x = zahyou_x - (1f - wariai * gageRate) * frame.w / 2;
                    Sprite2D.drawImage(
                        playerLockGageBarTex, x, zahyou_y + (25 * i), playerLockGageBar.x, playerLockGageBar.y, playerLockGageBar.w, playerLockGageBar.h,
                        255, 255, 255, 200, 0, wariai * gageRate, 1f);
                }
            }

            //魔法
            if (GameObjectManager.player.pos.X < 200 && GameObjectManager.player.pos.Y > 610)
            {
                // The counter stays within 0–10. It rises while the player is left of x 200 and
                // below y 610, falls otherwise, and steps once per paint call.
                if (ShootingInfo.magicBarARateInTime < 10)
                {
                    ShootingInfo.magicBarARateInTime++;
                }
            }
            else if (ShootingInfo.magicBarARateInTime > 0)
            {
                ShootingInfo.magicBarARateInTime--;
            }

            // Alpha goes from 255 at counter 0 down to 55 at 10; counter 5 gives 155.
            byte a = (byte)(55 + 200 * ((10 - ShootingInfo.magicBarARateInTime) / 10f));

            AnimationImageData magicFrame = GameManager.animationManager.imageList["magic_gage_waku.png"];
            Texture2D magicFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + magicFrame.texNo);

            AnimationImageData magicBar = GameManager.animationManager.imageList["magic_gage.png"];
            Texture2D magicBarTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + magicBar.texNo);

            Sprite2D.drawImage(
                magicFrameTex,
                425, 690,
                magicFrame.x, magicFrame.y, magicFrame.w, magicFrame.h,
                255, 255, 255, a);

            // magicGage counts thousandths. Bar width is 55 + 147*rate, so 500 gives 128.5, and x
            // shifts left by half the missing width so the left edge stays fixed.
            float rate = ShootingInfo.magicGage / 1000f;

            float w = 55 + 147 * rate;

            Sprite2D.drawImage(
                magicBarTex,
                425 - (magicBar.w - w) / 2, 690,
                magicBar.x, magicBar.y, w, magicBar.h,
                255, 255, 255, a);

            // The magic count text follows the bar's fade at 80% of its alpha.
            magicGageMsg.a = (byte)(a * 0.8f);
            magicGageMsg.msg = "" + ShootingInfo.magicCount;
            Sprite2D.drawImage(
                magicGageMsg,
                349, 690);

            //score
            AnimationImageData scoreMsgFrame = GameManager.animationManager.imageList["waku_msg_score.png"];
            Texture2D scoreMsgFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + scoreMsgFrame.texNo);
            Sprite2D.drawImage(
                scoreMsgFrameTex,
                480, 17,
                scoreMsgFrame.x, scoreMsgFrame.y, scoreMsgFrame.w, scoreMsgFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            // D13 zero-pads to at least 13 digits; the D format needs an integral type.
            scoreMsg.msg = string.Format("{0:D13}", ShootingInfo.score);
            Sprite2D.drawImage(
                scoreMsg,
                700, 17);

            //残機
            AnimationImageData lifeFrame = GameManager.animationManager.imageList["waku_msg_life.png"];
            Texture2D lifeFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + lifeFrame.texNo);
            Sprite2D.drawImage(
                lifeFrameTex,
                50, 45,
                lifeFrame.x, lifeFrame.y, lifeFrame.w, lifeFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            AnimationImageData playerStockIcon = GameManager.animationManager.imageList["hikaru_chip.png"];
            Texture2D playerStockIconTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + playerStockIcon.texNo);
            // One icon per remaining life, 30 pixels apart starting at x 120.
            for (int i = 0; i < ShootingInfo.player; i++)
            {
                Sprite2D.drawImage(
                   playerStockIconTex,
                   120 + 30 * i, 45,
                   playerStockIcon.x, playerStockIcon.y, playerStockIcon.w, playerStockIcon.h,
                   255, 255, 255, 255);
            }

            //レベル
            AnimationImageData playerLevelFrame = GameManager.animationManager.imageList["waku_msg_level.png"];
            Texture2D playerLevelFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + playerLevelFrame.texNo);
            Sprite2D.drawImage(
                playerLevelFrameTex,
                205, 110,
                playerLevelFrame.x, playerLevelFrame.y, playerLevelFrame.w, playerLevelFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            // Anchor and scale are set every frame, replacing init's centred anchor and 0.5 scale.
            playerLevelMsg.msg = "" + ShootingInfo.level;
            playerLevelMsg.anchor = GameImage.Anchor.Right;
            playerLevelMsg.scale(1);
            Sprite2D.drawImage(
                playerLevelMsg,
                310, 100);

            //エレメント
            AnimationImageData elementFrame = GameManager.animationManager.imageList["waku_msg_element.png"];
            Texture2D elementFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + elementFrame.texNo);
            Sprite2D.drawImage(
                elementFrameTex,
                50, 160,
                elementFrame.x, elementFrame.y, elementFrame.w, elementFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            // Element power is zero-padded to nine digits and right-anchored.
            elementMsg.msg = string.Format("{0:D9}", ShootingInfo.elementPow);
            elementMsg.anchor = GameImage.Anchor.Right;
            Sprite2D.drawImage(
                elementMsg,
                315, 164);

            //NEXT　自機
            AnimationImageData nextFrame = GameManager.animationManager.imageList["waku_msg_next.png"];
            Texture2D nextFrameTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + nextFrame.texNo);
            Sprite2D.drawImage(
                nextFrameTex,
                50, 200,
                nextFrame.x, nextFrame.y, nextFrame.w, nextFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            // Negative remaining experience is clamped to 0 before display.
            nextExpMsg.msg = "" + System.Math.Max(ShootingInfo.nextLevelupExp, 0);
            nextExpMsg.anchor = GameImage.Anchor.Right;
            Sprite2D.drawImage(
                nextExpMsg,
                315, 204);

            //Enemyランク
            Sprite2D.drawImage(
                playerLevelFrameTex,
                995, 110,
                playerLevelFrame.x, playerLevelFrame.y, playerLevelFrame.w, playerLevelFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            enemyLevelMsg.msg = "" + ShootingInfo.enemyLevel;
            enemyLevelMsg.anchor = GameImage.Anchor.Right;
            enemyLevelMsg.scale(1);
            Sprite2D.drawImage(
                enemyLevelMsg,
                1100, 100);

            //Enemyネクスト
            Sprite2D.drawImage(
                nextFrameTex,
                960, 160,
                nextFrame.x, nextFrame.y, nextFrame.w, nextFrame.h,
                255, 255, 255, 255, 0, 0.5f, 0.5f);

            // enemyNextLevelExp is indexed by enemyLevel - 1, and the remaining rank is clamped at
            // 0, so a threshold of 1000 with rankVal 1200 shows 0. nextExpMsg is reused: its
            // message is replaced only after the player value's draw call.
            int nextVal = (int)System.Math.Max(GameObjectManager.enemyNextLevelExp[ShootingInfo.enemyLevel - 1] - ShootingInfo.rankVal, 0f);
            nextExpMsg.msg = "" + nextVal;
            nextExpMsg.anchor = GameImage.Anchor.Right;
            Sprite2D.drawImage(
                nextExpMsg,
                1225, 164);

            Sprite2D.end();

            // The outside effect manager, begun at the start of paint, ends after the HUD.
            GameManager.outsideEffectManager.end();
        }

        public override void destroy()
        {
            // エフェクトクリア
            GameObjectManager.clear();
            // Game objects and effects are cleared, and every sound is stopped when the canvas is
            // torn down.
            SoundManager.stopAll();
        }
    }
}
