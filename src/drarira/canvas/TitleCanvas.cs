/*
 * A title screen runs a timeline driven by a frame counter that action advances once per call.
 * Fixed counter values start the spinning logo animation, effects, sound cues and the looping
 * title music. paint draws the same timeline into a bloom render target, and the steps it draws
 * depend on the counter that action has set. A button press either skips ahead to the idle state
 * or, once the intro has passed, starts stage 1. At counter 7460 a fresh TitleCanvas replaces this
 * one, which restarts the sequence.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using drarira.xna_component;
using drarira.graphics;
using drarira.image;
using drarira.sound;
using drarira.input;
using drarira.effect;
using drarira.game_object;
using drarira.posteffect;
using drarira.shooting_info;


namespace drarira.canvas
{
	public class TitleCanvas : GameCanvas
	{
		/// <summary>
		/// Animated logo; it is loaded at counter 60 and its frame is stepped by action while paint
		/// shows it.
		/// </summary>
		private GameImage titleImage = new GameImage();
		/// <summary>
		/// Frames since init; it is the only clock for the whole sequence and the thresholds in
		/// action and paint are compared against it.
		/// </summary>
		private int counter;

    //effect
    //ぐるぐるロゴ
    private EffectHandle handle = EffectHandle.Null;
    private Random rand = new Random();

    /// <summary>
    /// Handle to the first title effect; it is stored so a skip can fade that effect out.
    /// </summary>
    private EffectHandle teHandle1;

    /// <summary>
    /// Sets up sound, bloom and both effect managers at the current screen size, then restarts the
    /// timeline at frame 0.
    /// </summary>
    public override void init(ContentManager content)
    {
			SoundManager.init(false);
			BloomPostEffect.init (GameManager.graphicsDevice, GameManager.masterContent, GameManager.screenWidth, GameManager.screenHeight, GameManager.useBloomFlag);
			GameManager.lowVertexEffectManager.resize(GameManager.screenWidth, GameManager.screenHeight);
			GameManager.highVertexEffectManager.resize(GameManager.screenWidth, GameManager.screenHeight);
			EffectManager.offset (0, 0);
			counter = 0;
    }
    public override void initSound()
    {
    }

    private float aaa;

    /*----------------------------------------------------------------
        アクション
      --------------------------------------------------------------*/
    public override void action()
    {
        // Effects advance before the counter checks, so an effect spawned on this frame first
        // updates on the next call.
        EffectManager.action();

        //かいてんロゴ
        if (counter>=60)
        {
            // At frame 60 the animated logo is loaded, and frames 61 to 140 step it one frame per
            // call.
            if (counter == 60)
            {
                titleImage.init("title_logo",GameImage.ImageDiv.Animation,0);
                SoundManager.playSE("circle_logo", true);
            }
            else if(counter<141)
            {
                titleImage.frame+=1;
            }
            else if(counter>=200)
            {
                if (counter == 200)
                {
                    teHandle1 = EffectManager.effect("title_log1", 0, 0, 0, new Vector3(0,0,0), GameObjectHandle.Null);
                    SoundManager.playSE("title_0", true);
                }
                else if(counter<420)
                {
                    // From 240 to 320 the same cue plays every 20 frames, five times in all.
                    if (counter == 240)
                    {
                        SoundManager.playSE("title1", true);
                    }
                    if (counter == 260)
                    {
                        SoundManager.playSE("title1", true);
                    }
                    if (counter == 280)
                    {
                        SoundManager.playSE("title1", true);
                    }
                    if (counter == 300)
                    {
                        SoundManager.playSE("title1", true);
                    }
                    if (counter == 320)
                    {
                        SoundManager.playSE("title1", true);
                    }
                    if (counter == 350)
                    {
                        SoundManager.playSE("title3", true);
                    }
                    if (counter == 410)
                    {
                        SoundManager.playSE("title4", true);
                    }
                }
                else if(counter==420)
                {
                    EffectManager.effect("title_log2", 0, 0, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);
                }
                else
                {
                    // Frames 421 to 649 only wait; 645 starts the looping music and 7460 restarts
                    // the screen.
                    if (counter == 645)
                    {
                        SoundManager.playSound("title", 1, true, 1);
                    }

					if (counter == 7460)
					{
						GameManager.next(new TitleCanvas(),"");
					}
                }

            }

        }
        // Any of the five buttons counts as a press, and the result depends on how far the
        // timeline has run.
        if (InputManager.inputInfo.b1Type || InputManager.inputInfo.b2Type || InputManager.inputInfo.b3Type || InputManager.inputInfo.b4Type || InputManager.inputInfo.b5Type)
        {
            // Skipping before 420 shows the second logo effect itself, because the step at 420 is
            // jumped over when the counter moves to 650.
            if(counter<420)
            {
                teHandle1.delete(20);
                EffectManager.effect("title_log2", 0, 0, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);
                SoundManager.playSound("title", 1, true, 1);
                // 650 is the frame where the blinking prompt appears, so a skip lands straight on
                // the idle title.
                counter=650;
            }
            else if(counter<590)
            {
                teHandle1.delete(20);
                SoundManager.playSound("title", 1, true, 1);
                counter = 650;
            }
            else {
				// Later presses start practice mode on stage 1 with the first player type and zero
				// element power.
				int playerType = 0;
				int stage = 1;
				long elementPow = 0;
				ShootingInfo.initStageData (playerType, ShootingInfo.MODE_PRACTICE, stage,elementPow);
				
                GameManager.next(new ShootingCanvas(), "stage1");
            }
        }

		// The increment comes last, so every check above sees the counter as it was at the start
		// of this call.
		counter++;
    }



    /*----------------------------------------------------------------
        描画
      --------------------------------------------------------------*/
    public override void paint()
    {
        // The screen is cleared offscreen first, then rendering switches to the bloom target,
        // which is cleared again before any sprites are drawn.
        GameManager.setRenderTarget(GameManager.RenderTarget.OffScreen);
        GameManager.graphicsDevice.Clear(Color.Black);
        BloomPostEffect.setRenderTarget(BloomSettings.settings["Default"], GameManager.getRenderTargetTexture(GameManager.RenderTarget.OffScreen));
        GameManager.graphicsDevice.Clear(Color.Black);

        //かいてんロゴ
        if (counter>60 && counter<141)
        {
            Sprite2D.begin();
            Sprite2D.drawImage(titleImage, GameManager.screenWidth / 2, GameManager.screenHeight / 2);
            Sprite2D.end();
        }

        // From 420 on, the static logo is drawn 100 pixels right of centre and 80 pixels above it.
        if (counter >= 420)
        {
            Sprite2D.begin();
            Texture2D teTexture = ResourceManager.getInstance().getTexture("title_logo");
            Sprite2D.drawImage(teTexture, (GameManager.screenWidth / 2) +100, (GameManager.screenHeight / 2) -80, 0, 0,
                             teTexture.Width, teTexture.Height,
                             255, 255, 255, 255, 0.0f, 1.0f, 1.0f);
            Sprite2D.end();
        }
        

        if (counter >= 650)
        {
            Sprite2D.begin();
            int mabataaaaa =635; // 点滅早遅用
            // The sine moves 2 degrees per frame, a 180-frame cycle, and is scaled from -1..1 to
            // 0..255. At counter 650 the angle is 280 degrees, so alpha is about 1 and the prompt
            // fades in. At counter 695 the angle is 370 degrees, so alpha is about 150.
            var alpha = (Math.Sin(MathHelper.ToRadians((counter- mabataaaaa + 125) * 2)) + 1) * 127.5;
            Texture2D teTexture2 = ResourceManager.getInstance().getTexture("press_start");
            Sprite2D.drawImage(teTexture2, GameManager.screenWidth/2, GameManager.screenHeight/2+200, 0, 0,
                             teTexture2.Width, teTexture2.Height,
                             255, 255, 255, (byte)alpha, 0.0f, 1.0f, 1.0f);
            Sprite2D.end();

        }
        //effect
        GameManager.lowVertexEffectManager.begin();
        EffectManager.paint();
        GameManager.lowVertexEffectManager.end();

        // Draws the bloom result of everything rendered above.
        BloomPostEffect.draw();
    }



    /*----------------------------------------------------------------
        終了処理
      --------------------------------------------------------------*/
    public override void destroy()
    {
        // Stops the looping title music and any sound effects still playing when the screen is
        // left.
        SoundManager.stopAll();
    }
  }
}
