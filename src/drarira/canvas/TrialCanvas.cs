/*
 * Shows a result image chosen by ShootingInfo.trialBestFlag and returns to the title canvas when
 * any one of five buttons is pressed; init, initSound and destroy do nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using drarira.xna_component;
using drarira.graphics;
using drarira.effect;
using drarira.input;
using drarira.shooting_info;

namespace drarira.canvas
{
    /// <summary>
    /// 結果
    /// </summary>
    public class TrialCanvas : GameCanvas
    {
        private float aaa;
        private System.Random rand = new System.Random();

        private EffectHandle handle = EffectHandle.Null;

        public override void init(ContentManager content)
        {
        }

        public override void initSound()
        {
        }

        public override void action()
        {
            // Any of the five buttons triggers the switch; action does no other work.
            if (InputManager.inputInfo.b1Type ||
                InputManager.inputInfo.b2Type ||
                InputManager.inputInfo.b3Type ||
                InputManager.inputInfo.b4Type ||
                InputManager.inputInfo.b5Type)
            {
                GameManager.next(new TitleCanvas(), "");
            }
        }

        public override void paint()
        {
            GameManager.setRenderTarget(GameManager.RenderTarget.OffScreen);
            GameManager.graphicsDevice.Clear(Color.Black);

            Sprite2D.begin();
            Texture2D trialTex;
            // Flag 0 selects "trial", 1 selects "trial2", and any other value, negatives included,
            // selects "trial3".
            if (ShootingInfo.trialBestFlag == 0)
            {
                trialTex = ResourceManager.getInstance().getTexture("trial");
            }
            else if (ShootingInfo.trialBestFlag == 1)
            {
                trialTex = ResourceManager.getInstance().getTexture("trial2");
            }
            else
            {
                trialTex = ResourceManager.getInstance().getTexture("trial3");
            }
            // Drawn at screen centre using the full texture, opaque and unscaled.
            Sprite2D.drawImage(trialTex, GameManager.screenWidth / 2f, GameManager.screenHeight / 2f, 0, 0, trialTex.Width, trialTex.Height, 255, 255, 255, 255, 0, 1, 1);
            Sprite2D.end();
        }

        public override void destroy()
        {
        }
    }
}
