/*
 * Smears a render target outward from a point, in place. init must run first to make the sprite
 * batch and a copy target; paint copies the target aside, draws the copy back unchanged, then
 * layers four progressively larger and fainter copies scaled about (x, y).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.posteffect
{
    /// <summary>
    /// 衝撃ブラー。(x, y) を中心に拡大した絵を薄くしながら重ねて外へ流す
    /// </summary>
    public static class ShockBlurEffect
    {
        private const int COUNT = 4;            // 重ねる枚数
        private const float SCALE = 0.001f;     // pow 1 あたりの1枚ごとの拡大

        private static GraphicsDevice graphicsDevice;
        private static SpriteBatch spriteBatch;
        private static RenderTarget2D copyTarget;

        public static void init(GraphicsDevice graphicsDevice, ContentManager content, int width, int height)
        {
            ShockBlurEffect.graphicsDevice = graphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
            copyTarget = new RenderTarget2D(graphicsDevice, width, height);
        }

        /// <summary>
        /// target にブラーをかける。pow は 0～12 くらい、0 なら何もしない
        /// </summary>
        public static void paint(RenderTarget2D target, float pow, float x, float y)
        {
            if (pow <= 0)
            {
                return;
            }
            // The copy is needed because the target cannot be sampled while it is the render
            // target being drawn to.
            graphicsDevice.SetRenderTarget(copyTarget);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(target, Vector2.Zero, Color.White);
            spriteBatch.End();

            // Drawing the copy back opaquely restores the picture, since switching render targets
            // can discard a target's old contents.
            graphicsDevice.SetRenderTarget(target);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(copyTarget, Vector2.Zero, Color.White);
            spriteBatch.End();

            Vector2 center = new Vector2(x, y);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            for (int i = 1; i <= COUNT; i++)
            {
                float alpha = 0.5f * (COUNT + 1 - i) / COUNT;   // 外ほど薄く
                // Using center as both position and origin keeps (x, y) fixed; with pow 10 the
                // scales are 1.01, 1.02, 1.03 and 1.04 at alpha 0.5, 0.375, 0.25 and 0.125.
                spriteBatch.Draw(copyTarget, center, null, Color.White * alpha, 0, center, 1 + pow * SCALE * i, SpriteEffects.None, 0);
            }
            spriteBatch.End();
        }
    }
}
