/*
 * Renders a small white or grey square on a black render target, runs it through the bloom or
 * shock-blur effect, and reads the pixels back to check where light spread. Tests unbind the
 * target before reading pixels back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.posteffect;
using Xunit;

public class PostEffectTests
{
    private GraphicsDevice gd;
    private SpriteBatch spriteBatch;
    private Texture2D white;

    public PostEffectTests()
    {
        gd = TheGame.get().GraphicsDevice;
        spriteBatch = new SpriteBatch(gd);
        white = new Texture2D(gd, 1, 1);
        white.SetData(new[] { Color.White });
    }

    // 黒地に四角をひとつ
    private void spot(Rectangle rect, Color color)
    {
        gd.Clear(Color.Black);
        spriteBatch.Begin();
        spriteBatch.Draw(white, rect, color);
        spriteBatch.End();
    }

    private static Color[] read(RenderTarget2D target)
    {
        Color[] pixels = new Color[target.Width * target.Height];
        target.GetData(pixels);
        return pixels;
    }

    private Color[] bloom(RenderTarget2D target, bool useBloom, Color color)
    {
        // init is called on each pass with the chosen flag, so one target is reused with bloom on
        // and off.
        BloomPostEffect.init(gd, null, 64, 64, useBloom);
        gd.SetRenderTarget(target);
        BloomPostEffect.setRenderTarget(BloomSettings.settings["Default"], target);
        // The 8x8 square covers x and y from 28 to 35, so pixel (32, 32) is inside it.
        spot(new Rectangle(28, 28, 8, 8), color);
        BloomPostEffect.draw();
        // After draw the caller's target is expected to still be bound.
        Assert.Same(target, gd.GetRenderTargets()[0].RenderTarget);
        gd.SetRenderTarget(null);
        return read(target);
    }

    [Fact]
    public void bloomSpreadsOnlyBrightParts()
    {
        RenderTarget2D target = new RenderTarget2D(gd, 64, 64);
        // inSpot is pixel (32, 32); near is pixel (22, 32), six pixels left of the square.
        int inSpot = 32 * 64 + 32, near = 32 * 64 + 22;

        Color[] plain = bloom(target, false, Color.White);
        Assert.Equal(Color.White, plain[inSpot]);
        Assert.Equal(Color.Black, plain[near]);

        Color[] bright = bloom(target, true, Color.White);
        Assert.True(bright[inSpot].R > 250);
        Assert.True(bright[near].R > 10, "glow " + bright[near]);

        // A grey of 40 is expected to pass through unchanged with no glow, so only bright parts
        // spread.
        Color grey = new Color(40, 40, 40);
        Color[] dark = bloom(target, true, grey);
        Assert.InRange(dark[inSpot].R, 39, 41);
        Assert.Equal(0, dark[near].R);
    }

    [Fact]
    public void shockBlurSmearsOutwardFromCenter()
    {
        RenderTarget2D target = new RenderTarget2D(gd, 128, 64);
        ShockBlurEffect.init(gd, null, 128, 64);
        gd.SetRenderTarget(target);
        spot(new Rectangle(96, 28, 8, 8), Color.White);
        gd.SetRenderTarget(null);
        Color[] before = read(target);

        // A first argument of 0 is expected to leave every pixel as it was.
        ShockBlurEffect.paint(target, 0, 16, 32);
        gd.SetRenderTarget(null);
        Assert.Equal(before, read(target));

        ShockBlurEffect.paint(target, 12, 16, 32);
        gd.SetRenderTarget(null);
        Color[] after = read(target);
        // Pixel (106, 32) lies three pixels right of the square and pixel (94, 32) two pixels left
        // of it; only the right side should pick up light.
        Assert.True(after[32 * 128 + 106].R > 10, "outward " + after[32 * 128 + 106]);
        Assert.Equal(0, after[32 * 128 + 94].R);
    }
}
