/*
 * init copies the device and the screen size into public static fields for other code to read;
 * until init runs they stay null and zero.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.posteffect
{
    /// <summary>
    /// 波エフェクト（今は画面の情報を持つだけ）
    /// </summary>
    public static class WaveEffect
    {
        public static GraphicsDevice graphicsDevice;
        public static float width;
        public static float height;

        public static void init(GraphicsDevice graphicsDevice, ContentManager content, float width, float height)
        {
            WaveEffect.graphicsDevice = graphicsDevice;
            WaveEffect.width = width;
            WaveEffect.height = height;
        }
    }
}
