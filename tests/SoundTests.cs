/*
 * Checks SoundManager's BGM and sound effect handling: starting a new BGM, stopping, loop counts
 * replayed through update, and when a repeated effect restarts. The tests read the static
 * SoundManager.bgm, bgmName and seList directly, so each test keeps the instance it needs before
 * calling something that may replace it.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using drarira.canvas;
using drarira.sound;
using Xunit;

public class SoundTests
{
    public SoundTests()
    {
        // 音は起動時の Game1.LoadContent が init(true) で読んでいる
        TheGame.get();
        SoundManager.init(false);
    }

    [Fact]
    public void NewBgmReplacesTheOldAndStopSoundStopsIt()
    {
        SoundManager.playSound("title", 1, true, 1);
        // The instance is kept because playSound is expected to put a new one in SoundManager.bgm.
        SoundEffectInstance title = SoundManager.bgm;
        SoundManager.playSound("stage1_boss", 0, true);
        Assert.Equal(SoundState.Stopped, title.State);
        Assert.Equal("stage1_boss", SoundManager.bgmName);
        Assert.Equal(SoundState.Playing, SoundManager.bgm.State);

        SoundEffectInstance boss = SoundManager.bgm;
        SoundManager.playSE("bullet1", true);
        // stopSound is expected to stop and drop only the BGM; the effect keeps playing.
        SoundManager.stopSound();
        Assert.Equal(SoundState.Stopped, boss.State);
        Assert.Null(SoundManager.bgm);
        Assert.Equal(SoundState.Playing, SoundManager.seList["bullet1"].State);
    }

    [Fact]
    public void StopAllStopsBgmAndSe()
    {
        SoundManager.playSound("stage1", 0, true, 1f);
        SoundEffectInstance stage = SoundManager.bgm;
        SoundManager.playSE("zako_death", true);
        SoundEffectInstance se = SoundManager.seList["zako_death"];
        SoundManager.stopAll();
        Assert.Equal(SoundState.Stopped, stage.State);
        Assert.Equal(SoundState.Stopped, se.State);
        // stopAll also empties seList.
        Assert.Empty(SoundManager.seList);
    }

    [Fact]
    public void LoopCountReplaysThroughUpdate()
    {
        // 100 ms の音を2回
        SoundManager.playSound("title1", 2, true, 1);
        SoundEffectInstance bgm = SoundManager.bgm;
        Thread.Sleep(400);
        // update is expected to replay the BGM on the same instance while loops remain, and to
        // clear bgm once they are used up.
        SoundManager.update();
        Assert.Same(bgm, SoundManager.bgm);
        Assert.Equal(SoundState.Playing, bgm.State);
        Thread.Sleep(400);
        SoundManager.update();
        Assert.Null(SoundManager.bgm);
    }

    [Fact]
    public void LoopZeroPlaysOn()
    {
        SoundManager.playSound("title1", 0, true, 1);
        Thread.Sleep(400);
        SoundManager.update();
        // A loop count of 0 keeps the BGM playing.
        Assert.Equal(SoundState.Playing, SoundManager.bgm.State);
    }

    [Fact]
    public void SeFlagRestartsOrLetsItPlayOut()
    {
        SoundManager.playSE("player_levelup", false);
        SoundEffectInstance first = SoundManager.seList["player_levelup"];
        // With false, a call while the effect is still playing keeps the current instance.
        SoundManager.playSE("player_levelup", false);
        Assert.Same(first, SoundManager.seList["player_levelup"]);
        Assert.Equal(SoundState.Playing, first.State);

        // Without the flag, the old instance is stopped and replaced.
        SoundManager.playSE("player_levelup");
        Assert.NotSame(first, SoundManager.seList["player_levelup"]);
        Assert.Equal(SoundState.Stopped, first.State);

        // 鳴り終われば false でも鳴らす
        SoundEffectInstance second = SoundManager.seList["player_levelup"];
        Thread.Sleep(400);
        SoundManager.playSE("player_levelup", false);
        Assert.NotSame(second, SoundManager.seList["player_levelup"]);
        Assert.Equal(SoundState.Playing, SoundManager.seList["player_levelup"].State);
    }
}
