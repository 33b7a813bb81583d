/*
 * Adds a glow to a scene using only render targets and blend states. init creates a full-size
 * scene target and two half-size targets when bloom is on. setRenderTarget, called before the
 * scene is drawn, stores the settings and final target and redirects drawing into the scene
 * target, or straight into the final target when bloom is off. draw then keeps the part above the
 * threshold, blurs it horizontally and vertically between the half targets, and composites scene
 * plus glow into the final target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.posteffect
{
    /// <summary>
    /// ブルーム。setRenderTarget と draw の間に描いたシーンが target に入る（useBloom なら光らせて）
    /// シェーダーは使わず、レンダーターゲットとブレンドだけで行う
    /// </summary>
    public static class BloomPostEffect
    {
        /// <summary>
        /// With 7 samples each blur pass draws the source 15 times, for i from -7 to 7.
        /// </summary>
        private const int SAMPLE_COUNT = 7;     // ぼかしの片側のサンプル数
        /// <summary>
        /// The largest shift is 7 * 2 - 0.5 = 13.5 texels, which fits inside 16.
        /// </summary>
        private const int MARGIN = 16;          // ぼかしでずらしても端が欠けないように広げる

        private static GraphicsDevice graphicsDevice;
        private static SpriteBatch spriteBatch;
        private static bool useBloom;
        private static RenderTarget2D sceneTarget;
        private static RenderTarget2D halfTarget1;
        private static RenderTarget2D halfTarget2;
        private static BloomSettings settings;
        private static RenderTarget2D target;

        // 減算 src - dst
        private static BlendState subtract = new BlendState()
        {
            ColorBlendFunction = BlendFunction.Subtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            AlphaDestinationBlend = Blend.Zero
        };
        // 加算（アルファはそのまま）
        private static BlendState add = new BlendState()
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };
        // スクリーン合成 base * (1 - bloom) + bloom
        private static BlendState screen = new BlendState()
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceColor,
            AlphaSourceBlend = Blend.Zero,
            AlphaDestinationBlend = Blend.One
        };

        public static void init(GraphicsDevice graphicsDevice, ContentManager content, float width, float height, bool useBloom)
        {
            BloomPostEffect.graphicsDevice = graphicsDevice;
            BloomPostEffect.useBloom = useBloom;
            if (spriteBatch == null || spriteBatch.GraphicsDevice != graphicsDevice)
            {
                spriteBatch = new SpriteBatch(graphicsDevice);
            }
            // On a repeated init the old targets are disposed first; only sceneTarget is reset to
            // null, and it alone marks whether the three targets exist.
            if (sceneTarget != null)
            {
                sceneTarget.Dispose();
                halfTarget1.Dispose();
                halfTarget2.Dispose();
                sceneTarget = null;
            }
            if (useBloom)
            {
                sceneTarget = new RenderTarget2D(graphicsDevice, (int)width, (int)height, false, SurfaceFormat.Color, DepthFormat.Depth24);
                // Integer division halves the size, e.g. 640 x 480 gives 320 x 240 and an odd
                // width 641 gives 320.
                halfTarget1 = new RenderTarget2D(graphicsDevice, (int)width / 2, (int)height / 2);
                halfTarget2 = new RenderTarget2D(graphicsDevice, (int)width / 2, (int)height / 2);
            }
        }

        public static void setRenderTarget(BloomSettings settings, Texture2D target)
        {
            BloomPostEffect.settings = settings;
            BloomPostEffect.target = (RenderTarget2D)target;
            graphicsDevice.SetRenderTarget(useBloom ? sceneTarget : BloomPostEffect.target);
        }

        /// <summary>
        /// シーンを光らせて target へ。終わると target が描画先のまま
        /// </summary>
        public static void draw()
        {
            if (!useBloom)
            {
                return;
            }
            float t = settings.bloomThreshold;

            // 明るい部分を取り出す（半分に縮めてしきい値を引く）
            graphicsDevice.SetRenderTarget(halfTarget1);
            // The subtract blend gives scene minus threshold, clamped at zero, while the scene is
            // shrunk to half size; with threshold 0.25 a channel of 0.8 becomes 0.55 and one of
            // 0.2 becomes 0.
            graphicsDevice.Clear(new Color(t, t, t));
            spriteBatch.Begin(SpriteSortMode.Deferred, subtract);
            spriteBatch.Draw(sceneTarget, new Rectangle(0, 0, halfTarget1.Width, halfTarget1.Height), Color.White);
            spriteBatch.End();

            // ぼかし 横→縦
            blur(halfTarget1, halfTarget2, Vector2.UnitX);
            blur(halfTarget2, halfTarget1, Vector2.UnitY);

            // 合成 しきい値で暗くなった分は強さで戻す
            graphicsDevice.SetRenderTarget(target);
            graphicsDevice.Clear(Color.Black);
            drawIntensity(sceneTarget, settings.baseIntensity, BlendState.Opaque);
            // With the Default preset the strength is 1.25 / (1 - 0.25) ≈ 1.67; a threshold of 0.9
            // or more hits the 0.1 floor, so the strength is at most ten times bloomIntensity.
            drawIntensity(halfTarget1, settings.bloomIntensity / Math.Max(1 - t, 0.1f), screen);
        }

        // ガウスの重みでずらして加算
        private static void blur(RenderTarget2D src, RenderTarget2D dst, Vector2 dir)
        {
            float theta = settings.blurAmount;
            float[] weights = new float[SAMPLE_COUNT + 1];
            float total = 0;
            for (int i = 0; i <= SAMPLE_COUNT; i++)
            {
                // total counts every weight except the centre twice because each is used on both
                // sides, so the 15 scaled weights sum to 1; with blurAmount 4 the weight at i = 1
                // is exp(-1/32) ≈ 0.97.
                weights[i] = (float)Math.Exp(-(i * i) / (2 * theta * theta));
                total += (i == 0) ? weights[i] : weights[i] * 2;
            }

            graphicsDevice.SetRenderTarget(dst);
            graphicsDevice.Clear(Color.Transparent);
            spriteBatch.Begin(SpriteSortMode.Deferred, add);
            Rectangle rect = new Rectangle(-MARGIN, -MARGIN, src.Width + MARGIN * 2, src.Height + MARGIN * 2);
            for (int i = -SAMPLE_COUNT; i <= SAMPLE_COUNT; i++)
            {
                // Offsets come out as ±1.5, ±3.5 and so on up to ±13.5 texels, each drawn with the
                // weight of index |i|.
                float offset = (i == 0) ? 0 : Math.Sign(i) * (Math.Abs(i) * 2 - 0.5f);  // 2テクセルを線形補間でまとめて取る
                float w = weights[Math.Abs(i)] / total;
                spriteBatch.Draw(src, new Vector2(-MARGIN, -MARGIN) + dir * offset, rect, new Color(w, w, w), 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }
            spriteBatch.End();
        }

        // 1 を超える強さは加算で重ねる
        private static void drawIntensity(Texture2D tex, float k, BlendState blend)
        {
            Rectangle rect = new Rectangle(0, 0, target.Width, target.Height);
            // Strength above 1 is split into passes of at most 1: with k = 1.67 the first pass
            // draws at 1 with the given blend and the second at 0.67 additively; k of zero or less
            // draws nothing.
            for (; k > 0; k -= 1)
            {
                float c = Math.Min(k, 1);
                spriteBatch.Begin(SpriteSortMode.Deferred, blend);
                spriteBatch.Draw(tex, rect, new Color(c, c, c));
                spriteBatch.End();
                blend = add;
            }
        }
    }
}
