/*
 * These end-to-end tests run the real Game1 frame by frame under xUnit, steering it through a Pad
 * registered with InputManager. Each script is an iterator in which every yielded value is one
 * frame. GameFixture.play advances the game loop once per yield, draws only every 30th frame, and
 * fails as soon as game_err.log appears. wait, press, toTitle, toStage and dodge are composed into
 * scripts. TheGame holds one Game1 shared by all test classes, so each script first returns to the
 * title from wherever the previous test left it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using drarira.canvas;
using drarira.effect;
using drarira.game_object;
using drarira.input;
using drarira.shooting_info;
using drarira.sound;
using kimigamitahikari3;
using Xunit;

// テスト全体で一つの Game1 (GameManager.init と GameObjectManager.reload は一度きり)。config.txt は起動時に読む
public static class TheGame
{
    /// <summary>
    /// startScript checks how these are read: bloom off, manual controller selection on, index 99
    /// read as 0, allowance abc as 500, and button_index2 7 as keyConfigB3.
    /// </summary>
    public const string CONFIG = "use_bloom=0\nmanual_select_controller=1\ncontroller_index=99\ncontroller_allowance=abc\nbutton_index2=7\n";
    static Game1 game;

    public static Game1 get()
    {
        if (game == null)
        {
            // Any log left by an earlier run is removed first, since play fails whenever
            // game_err.log exists.
            File.Delete("game_err.log");
            File.WriteAllText("config.txt", CONFIG);
            game = new Game1();
            // Deleted straight after construction, which works only because the constructor is
            // where it gets read.
            File.Delete("config.txt");
            // Without a fixed time step, each RunOneFrame runs a single update instead of waiting
            // for or catching up with wall-clock time.
            game.IsFixedTimeStep = false;
            game.RunOneFrame();
        }
        return game;
    }
}

// 本物の Game1 を Xvfb 上でゲーム自身のループ (Run) で動かし、InputManager に登録した入力装置で操作する
public class GameTests : IClassFixture<GameTests.GameFixture>
{
    public class Pad : InputDevice
    {
        /// <summary>
        /// Index i is the button the test comments call b(i+1): 0 shoots, 2 locks on, 3 bombs or
        /// stops time, 4 returns to the title.
        /// </summary>
        public bool[] button = new bool[5];
        public bool left, right;

        public void input(InputInfoBuffer buff)
        {
            for (int i = 0; i < 5; i++)
            {
                // ORed in, so input from other registered devices is kept rather than overwritten.
                buff.button[i] |= button[i];
            }
            buff.left |= left;
            buff.right |= right;
        }
    }

    // 手順を一つ進めるごとにゲームのループを 1 フレーム回す (Tick と、ループが毎回行う UI スレッドへの依頼の処理)。
    // 描画は 30 フレームに一度
    public class GameFixture
    {
        /// <summary>
        /// Found by reflection because the type and method are non-public. If either is missing,
        /// GetMethod is called on null and this static initialiser fails.
        /// </summary>
        static MethodInfo runUIThreadActions = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);
        public Pad pad = new Pad();
        /// <summary>
        /// count runs across every script played through this fixture, so the 30-frame drawing
        /// rhythm carries on from test to test.
        /// </summary>
        int count;

        public GameFixture()
        {
            InputManager.regist(pad);
        }

        public void play(IEnumerable<int> script)
        {
            Game1 game = TheGame.get();
            foreach (int step in script)
            {
                // SuppressDraw covers only the next frame, so it is called again before each
                // undrawn RunOneFrame.
                if (++count % 30 != 0)
                {
                    game.SuppressDraw();
                }
                game.RunOneFrame();
                runUIThreadActions.Invoke(null, null);
                // Checked every frame so a failure stops at the step where the game logged an
                // error.
                Assert.False(File.Exists("game_err.log"));
            }
        }
    }

    GameFixture fixture;
    Pad pad;

    public GameTests(GameFixture fixture)
    {
        this.fixture = fixture;
        pad = fixture.pad;
    }

    /// <summary>
    /// Yields at most max frames, and none if done already holds. The condition is checked again
    /// afterwards, so a timeout fails with the canvas, change-effect flag and frame in its message.
    /// </summary>
    IEnumerable<int> wait(Func<bool> done, int max)
    {
        for (int i = 0; i < max && !done(); i++)
        {
            yield return i;
        }
        Assert.True(done(), GameManager.canvas + " " + GameManager.changeEffectFlag + " " + GameObjectManager.frame);
    }

    /// <summary>
    /// Holds the button for frames frames, then yields one more frame with it released, so
    /// back-to-back presses are separated by a released frame.
    /// </summary>
    IEnumerable<int> press(int button, int frames = 1)
    {
        pad.button[button] = true;
        for (int i = 0; i < frames; i++)
        {
            yield return i;
        }
        pad.button[button] = false;
        yield return 0;
    }

    static bool running(Type canvas)
    {
        // A canvas counts as running only once no change effect is in progress, so a transition
        // still playing is not taken for arrival.
        return GameManager.canvas != null && GameManager.canvas.GetType() == canvas && GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_NONE;
    }

    // どこからでもタイトルへ戻す (1 面は b5、体験版結果は b1)
    IEnumerable<int> toTitle()
    {
        // All input is released first so a button held by the previous script cannot act on the
        // way to the title.
        Array.Clear(pad.button);
        pad.left = pad.right = false;
        foreach (int f in wait(() => GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_NONE, 20000)) yield return f;
        if (!running(typeof(TitleCanvas)))
        {
            // Index 0 is b1 and 4 is b5; nothing is pressed when the title is already running.
            foreach (int f in press(running(typeof(TrialCanvas)) ? 0 : 4)) yield return f;
        }
        foreach (int f in wait(() => running(typeof(TitleCanvas)), 20000)) yield return f;
    }

    IEnumerable<int> toStage()
    {
        foreach (int f in toTitle()) yield return f;
        // Two presses of button 0 from the title reach stage 1.
        foreach (int f in press(0)) yield return f;
        foreach (int f in press(0)) yield return f;
        foreach (int f in wait(() => running(typeof(ShootingCanvas)), 20000)) yield return f;
    }

    // 近い敵と敵弾から左右に逃げ、余裕があれば先頭の敵の下へ。ぶつかりそうならボム
    IEnumerable<int> dodge(bool bomb)
    {
        GameObjectInfo p = GameObjectManager.player;
        // near stays float.MaxValue when nothing qualifies as a threat.
        float near = float.MaxValue, dir = 0;
        if (p != null)
        {
            foreach (GameObjectInfo b in GameObjectManager.enemyBList.Concat(GameObjectManager.enemyList))
            {
                float d = Vector2.Distance(b.pos, p.pos);
                if (b.pos.Y < p.pos.Y + 30 && d < near)
                {
                    near = d;
                    dir = b.pos.X < p.pos.X ? 1 : -1;
                }
            }
            // If the nearest threat is 150 or more away and an enemy exists, the player lines up
            // under enemyList[0], holding still within 8 pixels. Otherwise, within 60 of either
            // side (520 is 580 minus 60), it moves back inward, overriding the escape.
            if (near >= 150 && GameObjectManager.enemyList.Count > 0)
            {
                float x = GameObjectManager.enemyList[0].pos.X - p.pos.X;
                dir = Math.Abs(x) < 8 ? 0 : Math.Sign(x);
            }
            else if (p.pos.X < 60 || p.pos.X > 520)
            {
                dir = p.pos.X < 60 ? 1 : -1;
            }
        }
        pad.left = dir < 0;
        pad.right = dir > 0;
        // Bombs only when a threat is closer than 28 and mutekiTime is negative. Either way one
        // more frame is yielded with the chosen direction.
        if (bomb && near < 28 && ShootingInfo.mutekiTime < 0)
        {
            foreach (int f in press(3)) yield return f;
        }
        yield return 0;
    }

    [Fact]
    public void startReadsConfigAndTheTitleStartsStage1()
    {
        fixture.play(startScript());
    }

    IEnumerable<int> startScript()
    {
        foreach (int f in toTitle()) yield return f;
        Assert.False(GameManager.useBloomFlag);
        Assert.True(GameManager.manualSelectController);
        Assert.Equal(0, GameManager.controllerIndex);
        Assert.Equal(500, GameManager.controllerAllowance);
        Assert.Equal(7, GameManager.keyConfigB3);
        Assert.NotEmpty(GameManager.animationManager.imageList);
        // 回転ロゴ (アニメーション) の後、ロゴのエフェクトが出る
        foreach (int f in wait(() => SoundManager.seList.ContainsKey("circle_logo"), 300)) yield return f;
        foreach (int f in wait(() => EffectManager.effectList.Count > 0, 300)) yield return f;

        // ロゴの途中のボタンでメニューへ (タイトル BGM)、もう一度で 1 面
        foreach (int f in press(0)) yield return f;
        Assert.Equal("title", SoundManager.bgmName);
        foreach (int f in press(1)) yield return f;
        foreach (int f in wait(() => running(typeof(ShootingCanvas)), 20000)) yield return f;
        Assert.Equal(1, ShootingInfo.stage);
    }

    [Fact]
    public void shotsKillZakosForStonesAndRankThenLockOnHacks()
    {
        fixture.play(shootingScript());
    }

    IEnumerable<int> shootingScript()
    {
        foreach (int f in toStage()) yield return f;
        pad.button[0] = true;
        foreach (int f in wait(() => GameObjectManager.playerBList.Count > 0, 10)) yield return f;
        foreach (int f in wait(() => GameObjectManager.elementStoneList.Count > 0, 600)) yield return f;
        foreach (int f in wait(() => ShootingInfo.score > 0 && ShootingInfo.elementPow > 0, 300)) yield return f;
        foreach (int f in wait(() => ShootingInfo.rankVal > 0, 300)) yield return f;

        // b3 を押し続けて近くの敵をロックし、離すと LockOnLaser が飛んで hp を削る
        pad.button[0] = false;
        // Waits until neither the start nor the death count is running and a living enemy is
        // within 150 of the player, so there is something to lock.
        foreach (int f in wait(() => ShootingInfo.startCount < 0 && ShootingInfo.deathCount < 0 && GameObjectManager.enemyList.Any(e => e.hp > 0 && Vector2.Distance(e.pos, GameObjectManager.player.pos) < 150), 1500)) yield return f;
        pad.button[2] = true;
        foreach (int f in wait(() => ShootingInfo.lockStateList.Contains(1), 60)) yield return f;
        // The two lists are used as parallel arrays: the first slot in state 1 gives the locked
        // target's handle.
        GameObjectInfo target = GameObjectManager.getGameObject(ShootingInfo.lockTargetList[Array.IndexOf(ShootingInfo.lockStateList, 1)]);
        int hp = target.hp;
        pad.button[2] = false;
        // Two frames after release are allowed before a LockOnLaser is expected among the low
        // effects.
        yield return 0;
        yield return 0;
        Assert.Contains(GameObjectManager.effectLowList, e => e.handler is LockOnLaser);
        // Either lost hp or death counts as a hit.
        foreach (int f in wait(() => target.hp < hp || !target.liveFlag, 60)) yield return f;
    }

    [Fact]
    public void b4TapBombsAndHoldStopsTime()
    {
        fixture.play(magicScript());
    }

    IEnumerable<int> enemyBullets()
    {
        // Dodges without bombing until an enemy bullet exists, failing once the game frame reaches
        // 5000, then releases left and right.
        while (GameObjectManager.enemyBList.Count == 0)
        {
            Assert.True(GameObjectManager.frame < 5000);
            foreach (int f in dodge(false)) yield return f;
        }
        pad.left = pad.right = false;
    }

    IEnumerable<int> magicScript()
    {
        // 長押し: 時間停止で敵弾が 1 割の速さに
        foreach (int f in toStage()) yield return f;
        foreach (int f in enemyBullets()) yield return f;
        // Held for LOCK_SHOOT_TIME + 2 frames so it counts as the long press; the single-frame
        // press below is the short one.
        foreach (int f in press(3, Player.LOCK_SHOOT_TIME + 2)) yield return f;
        Assert.True(ShootingInfo.magicStopTime > 0);
        foreach (int f in enemyBullets()) yield return f;
        // Positions are keyed by uid and compared one frame later, only for bullets still present.
        // Each must have moved between 0.01 and 1.
        Dictionary<int, Vector2> pos = GameObjectManager.enemyBList.ToDictionary(b => b.uid, b => b.pos);
        yield return 0;
        Assert.All(GameObjectManager.enemyBList.Where(b => pos.ContainsKey(b.uid)), b => Assert.InRange(Vector2.Distance(pos[b.uid], b.pos), 0.01f, 1f));

        // 短く押す: ボムで敵弾が消え、ランクが下がる
        foreach (int f in wait(() => ShootingInfo.magicStopTime < 0, 400)) yield return f;
        foreach (int f in enemyBullets()) yield return f;
        float rank = ShootingInfo.rankVal;
        int[] bullets = GameObjectManager.enemyBList.Select(b => b.uid).ToArray();
        foreach (int f in press(3)) yield return f;
        yield return 0;
        Assert.DoesNotContain(GameObjectManager.enemyBList, b => bullets.Contains(b.uid));
        Assert.True(ShootingInfo.bombingCount > 0);
        Assert.True(ShootingInfo.rankVal < rank);
    }

    [Fact]
    public void missesCostLivesUntilTheTitleAndB5Returns()
    {
        fixture.play(missScript());
    }

    IEnumerable<int> missScript()
    {
        foreach (int f in toStage()) yield return f;
        // With no input the player is expected to be hit and lose a life, come back, and
        // eventually run out, ending on the title.
        int lives = ShootingInfo.player;
        foreach (int f in wait(() => ShootingInfo.player < lives, 3000)) yield return f;
        foreach (int f in wait(() => GameObjectManager.player != null && GameObjectManager.player.liveFlag, 300)) yield return f;
        foreach (int f in wait(() => running(typeof(TitleCanvas)), 20000)) yield return f;

        foreach (int f in toStage()) yield return f;
        // Second half: button 4 from a running stage goes straight back to the title.
        foreach (int f in press(4)) yield return f;
        foreach (int f in wait(() => running(typeof(TitleCanvas)), 20000)) yield return f;
    }

    [Fact]
    public void theStagePlaysThroughToTheTrialAndTheTitle()
    {
        fixture.play(stageScript());
    }

    IEnumerable<int> stageScript()
    {
        foreach (int f in toTitle()) yield return f;
        foreach (int f in press(0)) yield return f;
        foreach (int f in press(0)) yield return f;
        // Checks only the canvas type, not the change effect, so the first snow handle is recorded
        // as soon as the stage canvas exists.
        foreach (int f in wait(() => GameManager.canvas is ShootingCanvas, 20000)) yield return f;
        // 背景の雪: 10 フレーム目に一つ目、中ボスのカメラ切り替えで二つ目
        List<EffectHandle> snow = new List<EffectHandle> { ShootingCanvas.stageManager.effectHandle };
        HashSet<string> seen = new HashSet<string>();
        int first = -1;
        pad.button[0] = true;
        // Loops until clearCount leaves its negative state, failing past frame 20000. Each pass is
        // one dodge frame with bombs allowed, recording the first enemy frame, every enemy type
        // seen and each new snow handle.
        while (ShootingInfo.clearCount < 0)
        {
            Assert.True(GameObjectManager.frame < 20000);
            foreach (int f in dodge(true)) yield return f;
            if (first < 0 && GameObjectManager.enemyList.Count > 0)
            {
                first = GameObjectManager.scriptFrame;
            }
            seen.UnionWith(GameObjectManager.enemyList.Select(e => e.handler.GetType().Name));
            if (!ShootingCanvas.stageManager.effectHandle.Equals(snow.Last()))
            {
                snow.Add(ShootingCanvas.stageManager.effectHandle);
            }
        }
        pad.button[0] = false;
        // 台本どおり: 最初の雑魚は 120 フレーム目、中ボスの前にカメラの切り替え
        Assert.Equal(121, first);
        // The starting handle plus the two changes give 3.
        Assert.Equal(3, snow.Count);
        // Other enemy types may appear too, but these five must all have been seen.
        Assert.Superset(new HashSet<string> { "Stage_1_1MaruZako", "Stage_1_1TankZako", "Stage_1_1Osa", "Stage_1_1MiddleBoss", "Stage_1_1Boss" }, seen);
        foreach (int f in wait(() => running(typeof(TrialCanvas)), 20000)) yield return f;
        foreach (int f in press(0)) yield return f;
        foreach (int f in wait(() => running(typeof(TitleCanvas)), 20000)) yield return f;
    }

    // 起動したゲームの Update で例外: title_logo のアニメーションを抜いた Content で本物の Program を動かす
    [Fact]
    public void anErrorInUpdateIsLoggedAndShown()
    {
        // Copies all of Content to a temporary folder and renames title_logo in
        // animation_conf.xml. The real program, started from there as a separate process, then
        // fails in TitleCanvas during Update without touching the shared Game1.
        string dir = Directory.CreateTempSubdirectory("kimigamitahikari3").FullName;
        foreach (string file in Directory.GetFiles("Content", "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.Combine(dir, Path.GetDirectoryName(file)));
            File.Copy(file, Path.Combine(dir, file));
        }
        string conf = Path.Combine(dir, "Content/anime/animation_conf.xml");
        File.WriteAllText(conf, File.ReadAllText(conf).Replace("\"title_logo\"", "\"no_logo\""));
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "kimigamitahikari3.dll"));
        // The working directory makes the child read the altered Content and write game_err.log
        // into the temporary folder.
        psi.WorkingDirectory = dir;
        psi.RedirectStandardError = true;
        Process process = Process.Start(psi);
        // Standard error is drained before WaitForExit so a full pipe cannot stall the child. It
        // carries the MessageBox.Show text, and the child gets up to 120 seconds to exit.
        string err = process.StandardError.ReadToEnd();
        Assert.True(process.WaitForExit(120000));
        string log = File.ReadAllText(Path.Combine(dir, "game_err.log"));
        // The copy is removed before the log assertions, so a failing check does not leave it
        // behind.
        Directory.Delete(dir, true);
        Assert.Contains("発生メソッド : Update", log);
        Assert.Contains("TitleCanvas.action", log);
        Assert.Contains("エラーが発生いたしました。[1]", err);
    }
}
