/*
 * Wraps one static SpriteBatch. init creates it, a begin overload opens a batch with a chosen
 * blend, drawImage calls queue sprites, and end flushes them. Every sprite goes through draw(),
 * which centers the source rectangle, converts degrees to radians, and takes a premultiplied color
 * from color(). GameImage drawing finds atlas rectangles through GameManager.animationManager and
 * textures through ResourceManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using drarira.animation;
using drarira.canvas;
using drarira.image;
using drarira.xna_component;

namespace drarira.graphics
{
    /// <summary>
    /// 2D スプライト描画（SpriteBatch のラッパー）
    /// 座標は画像の中心、回転は度。色は乗算済みアルファで渡すので、
    /// addMode の画像は α=0 にしてどのバッチの中でも加算で描ける
    /// </summary>
    public static class Sprite2D
    {
        /// <summary>
        /// Each enum has one member, and the begin overloads taking them both open a normal alpha
        /// batch.
        /// </summary>
        public enum DrawMode
        {
            MIX
        }

        public enum ModeType
        {
            TriangleList
        }

        public static SpriteBatch spriteBatch;

        // 加算 (色は乗算済みなので One, One)
        private static BlendState addBlend = new BlendState
        {
            ColorSourceBlend = Blend.One,
            AlphaSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaDestinationBlend = Blend.One
        };

        public static void init(GraphicsDevice graphicsDevice, ContentManager content, float screenWidth, float screenHeight)
        {
            // Must run before any begin.
            spriteBatch = new SpriteBatch(graphicsDevice);
        }

        /// <summary>
        /// 通常（半透明）描画を開始
        /// </summary>
        public static void begin()
        {
            // Deferred keeps sprites in call order and draws them all at end().
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        }

        /// <summary>
        /// 1:通常 2:加算 3:上書き
        /// </summary>
        public static void begin(int mode)
        {
            // Any mode other than 2 or 3 falls back to alpha blending.
            BlendState blend = BlendState.AlphaBlend;
            if (mode == 2)
            {
                blend = addBlend;
            }
            else if (mode == 3)
            {
                blend = BlendState.Opaque;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, blend);
        }

        public static void begin(DrawMode mode)
        {
            begin(1);
        }

        /// <summary>
        /// SpriteBatch は三角形リストで描くので通常描画と同じ
        /// </summary>
        public static void begin(ModeType mode)
        {
            begin(1);
        }

        public static void end()
        {
            spriteBatch.End();
        }

        /// <summary>
        /// テクスチャ全体を (x, y) を中心に描画
        /// </summary>
        public static void drawImage(Texture2D tex, float x, float y)
        {
            // Draws the whole texture with an opaque white tint, no rotation and scale 1.
            drawImage(tex, x, y, 0, 0, tex.Width, tex.Height, 255, 255, 255, 255);
        }

        /// <summary>
        /// テクスチャの一部を (x, y) を中心に描画 (rotate は度)
        /// </summary>
        public static void drawImage(Texture2D tex, float x, float y, float srcX, float srcY, float srcW, float srcH,
            byte r, byte g, byte b, byte a, float rotate = 0f, float scaleX = 1f, float scaleY = 1f)
        {
            draw(tex, x, y, srcX, srcY, srcW, srcH, color(r, g, b, a, false), rotate, new Vector2(scaleX, scaleY));
        }

        /// <summary>
        /// GameImage を描画
        /// </summary>
        public static void drawImage(GameImage image, float x, float y)
        {
            AnimationManager am = GameManager.animationManager;
            Color c = color(image.r, image.g, image.b, image.a, image.addMode);
            // image.x and image.y are offsets added before drawing; PlayerBulletGageEffect uses
            // image.x to hold a scaled bar's left edge still.
            x += image.x;
            y += image.y;
            if (image.div == GameImage.ImageDiv.Image)
            {
                Texture2D tex = ResourceManager.getInstance().getTexture(image.id);
                draw(tex, x, y, 0, 0, tex.Width, tex.Height, c, image.d, image.s);
            }
            else if (image.div == GameImage.ImageDiv.Msg)
            {
                // 一文字ずつ。anchor で決まる左端から並べ、d で (x, y) を軸に回す
                float cos = (float)Math.Cos(MathHelper.ToRadians(image.d));
                float sin = (float)Math.Sin(MathHelper.ToRadians(image.d));
                // dx is the distance along the text line from (x, y) to the current character's
                // left edge. It is 0 for a Left anchor.
                float dx = msgLeft(image, x) - x;
                foreach (char ch in image.msg)
                {
                    // Each character is its own atlas image, keyed by id plus the character plus
                    // ".png". A character without such an image throws KeyNotFoundException.
                    AnimationImageData aid = am.imageList[image.id + ch + ".png"];
                    // cx is the distance to the character's center. With widths 10 and 20, s.X 1
                    // and a Left anchor, the centers fall at 5 and 20. That offset is rotated by d
                    // around (x, y), and each glyph is also rotated by d.
                    float cx = dx + aid.w * image.s.X / 2;
                    draw(ResourceManager.getInstance().getTexture(am.animationFileName + aid.texNo),
                        x + cx * cos, y + cx * sin, aid.x, aid.y, aid.w, aid.h, c, image.d, image.s);
                    dx += aid.w * image.s.X;
                }
            }
            else
            {
                // Animation images get their frame from getImage; the other atlas kind looks the
                // name up directly.
                AnimationImageData aid = image.div == GameImage.ImageDiv.Animation ? am.getImage(image.id, image.animeNo, image.frame) : am.imageList[image.id];
                if (aid == null)
                {
                    return;
                }
                draw(ResourceManager.getInstance().getTexture(am.animationFileName + aid.texNo),
                    x, y, aid.x, aid.y, aid.w, aid.h, c, image.d, image.s);
            }
        }

        /// <summary>
        /// Msg の一文字目の左端の x (Left: x から、Center: x が中央、Right: x で終わる)
        /// </summary>
        private static float msgLeft(GameImage image, float x)
        {
            if (image.anchor == GameImage.Anchor.Left)
            {
                return x;
            }
            float w = 0;
            foreach (char ch in image.msg)
            {
                w += GameManager.animationManager.imageList[image.id + ch + ".png"].w * image.s.X;
            }
            // w sums the scaled widths, using the same spacing that drawImage lays out.
            return image.anchor == GameImage.Anchor.Center ? x - w / 2 : x - w;
        }

        // 乗算済みアルファの色。加算は α=0 (通常バッチの中でも dst はそのまま残る)
        private static Color color(byte r, byte g, byte b, byte a, bool addMode)
        {
            // Color(r, g, b) has alpha 255, so the multiply scales all four channels. With a of
            // 128, r 200 becomes about 100 and A becomes 128.
            Color c = new Color(r, g, b) * (a / 255f);
            if (addMode)
            {
                // With A at 0, AlphaBlend keeps the destination at full weight and adds the color,
                // so additive images draw correctly inside any batch.
                c.A = 0;
            }
            return c;
        }

        private static void draw(Texture2D tex, float x, float y, float srcX, float srcY, float srcW, float srcH,
            Color c, float rotate, Vector2 scale)
        {
            // Source coordinates are truncated to ints.
            Rectangle src = new Rectangle((int)srcX, (int)srcY, (int)srcW, (int)srcH);
            // The origin is the source rectangle's center, so (x, y) is the sprite's center, and
            // scale and rotation act around that point.
            spriteBatch.Draw(tex, new Vector2(x, y), src, c, MathHelper.ToRadians(rotate),
                new Vector2(src.Width / 2f, src.Height / 2f), scale, SpriteEffects.None, 0f);
        }
    }
}
