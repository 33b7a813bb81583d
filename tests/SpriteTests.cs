/*
 * Draws a two-character message through Sprite2D onto a black render target and checks, from the
 * drawn pixels, where each anchor puts the text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.canvas;
using drarira.graphics;
using drarira.image;
using Xunit;

public class SpriteTests
{
    // "12" を font_A_ (一文字 32x48) の 0.5 倍で x=100 に: 一文字目の左端は Left 100 / Center 84 / Right 68
    [Theory]
    [InlineData(GameImage.Anchor.Left, 100)]
    [InlineData(GameImage.Anchor.Center, 84)]
    [InlineData(GameImage.Anchor.Right, 68)]
    public void msgIsPlacedByItsAnchor(GameImage.Anchor anchor, int left)
    {
        GraphicsDevice gd = TheGame.get().GraphicsDevice;
        GameImage msg = new GameImage();
        msg.init("font_A_", GameImage.ImageDiv.Msg, 0);
        msg.msg = "12";
        msg.anchor = anchor;
        msg.scale(0.5f);
        RenderTarget2D rt = new RenderTarget2D(gd, 256, 64);
        gd.SetRenderTarget(rt);
        gd.Clear(Color.Black);
        Sprite2D.begin(1);
        Sprite2D.drawImage(msg, 100, 32);
        Sprite2D.end();
        gd.SetRenderTarget(null);

        Color[] px = new Color[256 * 64];
        rt.GetData(px);
        // Row 32 is scanned for the first and last non-black pixel; two 16-pixel-wide glyphs
        // should span 32 pixels, from left to left + 31.
        Assert.Equal(left, Array.FindIndex(px, 32 * 256, 256, p => p != Color.Black) - 32 * 256);
        Assert.Equal(left + 31, Array.FindLastIndex(px, 32 * 256 + 255, 256, p => p != Color.Black) - 32 * 256);
    }
}
