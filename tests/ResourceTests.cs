/*
 * Loads the game's content and animation configuration and checks that textures, models, images
 * and animations resolve by name. readMain points the ResourceManager singleton at the game's
 * content and reads the main directories. loadConf writes small XML files to a temporary directory
 * and loads them into an AnimationManager, images first and animation data second. Missing names
 * are expected to throw KeyNotFoundException with the name in its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.animation;
using drarira.canvas;
using drarira.image;
using drarira.xna_component;
using Xunit;

public class ResourceTests
{
    static ResourceManager readMain()
    {
        ResourceManager rm = ResourceManager.getInstance();
        rm.contentMainManager = TheGame.get().Content;
        rm.readContent("main/", "main/anime", "main/model", ResourceManager.Div.MAIN);
        return rm;
    }

    static AnimationManager loadConf(AnimationManager am, string images, string anims)
    {
        string dir = Directory.CreateTempSubdirectory("restest").FullName;
        // Each fragment is wrapped in its root element, so callers pass only the child elements.
        File.WriteAllText(Path.Combine(dir, "i.xml"), "<images>" + images + "</images>");
        File.WriteAllText(Path.Combine(dir, "a.xml"), "<animations>" + anims + "</animations>");
        am.loadAnimationImage(Path.Combine(dir, "i.xml"));
        am.loadAnimationData(Path.Combine(dir, "a.xml"));
        // The directory is deleted right after loading, so both loads must have read their files
        // by the time they return.
        Directory.Delete(dir, true);
        return am;
    }

    [Fact]
    public void readContentServesTexDirAndAnimeDirAndFailsLoudlyOnMissingNames()
    {
        ResourceManager rm = readMain();
        Texture2D white = rm.getTexture("white");
        Color[] px = new Color[1];
        white.GetData(0, new Rectangle(0, 0, 1, 1), px, 0, 1);
        Assert.Equal(Color.White, px[0]);
        // The white texture is expected to be 1280 pixels wide, with a white first pixel.
        Assert.Equal(1280, white.Width);
        Assert.NotNull(rm.getTexture("game_image_tex_0"));
        Assert.Contains("no_such_tex", Assert.Throws<KeyNotFoundException>(() => rm.getTexture("no_such_tex")).Message);
        Assert.Contains("no_such_model", Assert.Throws<KeyNotFoundException>(() => rm.getModel("no_such_model")).Message);
    }

    [Fact]
    public void everyConfImageFitsItsAtlasAndEveryNameTheGameUsesExists()
    {
        ResourceManager rm = readMain();
        AnimationManager am = new AnimationManager();
        am.loadAnimationImage("Content/anime/game_image_tex_conf.xml");
        am.loadAnimationData("Content/anime/animation_conf.xml");
        foreach (KeyValuePair<string, AnimationImageData> e in am.imageList)
        {
            // An image's texNo picks the atlas named game_image_tex_ followed by that number; the
            // image's rectangle must fit inside that texture.
            Texture2D atlas = rm.getTexture("game_image_tex_" + e.Value.texNo);
            Assert.True(e.Value.x + e.Value.w <= atlas.Width && e.Value.y + e.Value.h <= atlas.Height, e.Key);
        }
        // Image names the game is expected to request; each must exist with a .png suffix.
        string[] images = { "boss_gage", "boss_gage_bar", "boss_gage_bar_under", "boss_hp_stock", "hikaru_chip", "magic_gage",
            "magic_gage_waku", "player_lock_gage_bar", "player_lock_gage_bar_full", "player_lock_gage_waku", "waku_msg_element",
            "waku_msg_level", "waku_msg_life", "waku_msg_next", "waku_msg_score", "zako_hp_bar", "zako_hp_bar_waku", "golem_robo",
            "golem_robo_l", "golem_robo_r", "golem_robo_powered", "golem_robo_powered_l", "golem_robo_powered_r", "tank_zako",
            "tank_zako_gun", "tank_zako_ring_l", "tank_zako_ring_r", "soldia_option" };
        foreach (string name in images)
        {
            Assert.True(am.imageList.ContainsKey(name + ".png"), name);
        }
        // Digits 0 to 9 must exist in both font sets.
        for (char c = '0'; c <= '9'; c++)
        {
            Assert.True(am.imageList.ContainsKey("font_A_" + c + ".png") && am.imageList.ContainsKey("font_B_" + c + ".png"), "font " + c);
        }
        // Each entry is an animation id and an animeNo joined by a colon.
        string[] anims = { "hikaru:0", "hikaru:1", "hikaru:2", "hikaru:3", "hikaru:4", "player_core:0", "title_logo:0",
            "player_bullet:0", "player_bullet:1", "ono:0", "ono:1", "ono:2", "ono:3", "ono:4", "ono:5", "maru_zako:0", "middle_zako:0",
            "element_stone_y:0", "element_stone_p:0", "element_stone_high:0", "red_maru_bullet:0", "blue_maru_bullet:0",
            "red_needle_bullet:0", "blue_needle_bullet:0", "red_ring_bullet:0", "blue_ring_bullet:0", "orange_ring_bullet:0",
            "red_vec_bullet:0" };
        foreach (string a in anims)
        {
            string[] p = a.Split(':');
            // Frames 0 to 99 are requested to check that every frame number maps to an image,
            // including numbers past the end of the animation.
            for (int f = 0; f < 100; f++)
            {
                Assert.NotNull(am.getImage(p[0], int.Parse(p[1]), f));
            }
        }
    }

    [Fact]
    public void getImageStepsThroughFramesByTheirDurationsAndLoops()
    {
        AnimationManager am = loadConf(new AnimationManager(),
            "<image name='a.png' texNo='0' x='0' y='0' w='1' h='1'/><image name='b.png' texNo='1' x='0' y='0' w='2' h='2'/>",
            "<animation id='t' animeNo='1'><frame image='a.png' time='3'/><frame image='b.png' time='2'/></animation>");
        AnimationImageData a = am.imageList["a.png"], b = am.imageList["b.png"];
        // Durations 3 and 2 give a cycle of 5 frames: frames 0 to 2 show a, 3 and 4 show b, and
        // frame 5 starts over, so frame 10 is a again.
        AnimationImageData[] expected = { a, a, a, b, b, a, a, a, b, b, a };
        for (int f = 0; f < expected.Length; f++)
        {
            Assert.Same(expected[f], am.getImage("t", 1, f));
        }
        // Only animeNo 1 was defined, so animeNo 0 is expected to throw with the id and number in
        // the message.
        Assert.Contains("t 0", Assert.Throws<KeyNotFoundException>(() => am.getImage("t", 0, 0)).Message);
    }

    [Fact]
    public void gameImageTakesItsSizeFromTheConf()
    {
        // GameImage.init は GameManager.animationManager を引く（他のテスト用に名前は rt_ で分ける）
        loadConf(GameManager.animationManager,
            "<image name='rt_0.png' texNo='0' x='0' y='0' w='7' h='9'/><image name='rt_1.png' texNo='0' x='8' y='0' w='11' h='13'/>",
            "<animation id='rt_s' animeNo='2'><frame image='rt_0.png' time='4'/><frame image='rt_1.png' time='4'/></animation>");
        GameImage image = new GameImage();
        // For an animation the size is expected to come from its first frame's image, 7 by 9 here,
        // not from rt_1.
        image.init("rt_s", GameImage.ImageDiv.Animation, 2);
        Assert.Equal(new Vector2(7, 9), new Vector2(image.width, image.height));
        // For a single image the size is that image's own w and h.
        image.init("rt_1.png", GameImage.ImageDiv.AnimationImage, 0);
        Assert.Equal(new Vector2(11, 13), new Vector2(image.width, image.height));
    }
}
