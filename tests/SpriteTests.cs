using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.animation;
using drarira.canvas;
using drarira.graphics;
using drarira.image;
using Xunit;

public class SpriteTests : IDisposable
{
    Game game = new Game();

    public SpriteTests()
    {
        new GraphicsDeviceManager(game);
        game.RunOneFrame();
        Sprite2D.init(game.GraphicsDevice, null, 64, 16);
    }

    public void Dispose()
    {
        game.Dispose();
    }

    // "12" を 0.5 倍 (幅 8+12 → 4+6) で x=40 に置くと、一文字目の左端は Left 40 / Center 35 / Right 30
    [Theory]
    [InlineData(GameImage.Anchor.Left, 40)]
    [InlineData(GameImage.Anchor.Center, 35)]
    [InlineData(GameImage.Anchor.Right, 30)]
    public void msgFirstCharFollowsAnchor(GameImage.Anchor anchor, int left)
    {
        GameManager.animationManager.imageList["tst_1.png"] = new AnimationImageData { w = 8, h = 8 };
        GameManager.animationManager.imageList["tst_2.png"] = new AnimationImageData { w = 12, h = 8 };
        GameImage msg = new GameImage { id = "tst_", div = GameImage.ImageDiv.Msg, msg = "12", anchor = anchor };
        msg.scale(0.5f);

        GraphicsDevice gd = game.GraphicsDevice;
        Texture2D tex = new Texture2D(gd, 8, 8);
        Color[] white = new Color[64];
        Array.Fill(white, Color.White);
        tex.SetData(white);
        RenderTarget2D rt = new RenderTarget2D(gd, 64, 16);
        gd.SetRenderTarget(rt);
        gd.Clear(Color.Black);

        // 一文字目 (幅 8 を 0.5 倍) を、Msg の並べ方どおり左端 + 半分の中心に半透明で描く
        Sprite2D.begin(1);
        Sprite2D.drawImage(tex, Sprite2D.msgLeft(msg, 40) + 2, 8, 0, 0, 8, 8, 255, 255, 255, 128, 0, 0.5f, 0.5f);
        Sprite2D.end();
        gd.SetRenderTarget(null);

        Color[] px = new Color[64 * 16];
        rt.GetData(px);
        int first = Array.FindIndex(px, 8 * 64, 64, p => p.R > 0) - 8 * 64;
        int last = Array.FindLastIndex(px, 8 * 64 + 63, 64, p => p.R > 0) - 8 * 64;
        Assert.Equal(left, first);
        Assert.Equal(left + 3, last);
        // 色は乗算済み: 半透明の白は黒の上で半分の灰色
        Assert.InRange(px[8 * 64 + left].R, 120, 136);
    }
}
