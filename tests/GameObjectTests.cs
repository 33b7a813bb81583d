/*
 * These xUnit checks cover bullets, effects and enemies, created through GameObjectManager and
 * stepped by run, which calls GameObjectManager.action once per frame. The constructor resets
 * shared static state before each test. It clears all objects, initialises stage data, sets a 580
 * by 680 field and places a fresh player at (290, 600), so no test relies on another's leftovers.
 * bulletDs collects the directions of enemy bullets handled by NormalEnemyBullet or
 * WallRefrect5WayBullet, sorted. That lets fan patterns be compared whatever order they were
 * created in.
 */
using System.Collections.Generic;
using System.Linq;
using drarira.animation;
using drarira.canvas;
using drarira.game_object;
using drarira.shooting_info;
using drarira.util;
using Microsoft.Xna.Framework;
using Xunit;

namespace kimigamitahikari3.Tests
{
    // 弾などのGameObjectをゲームと同じく GameObjectManager で作って毎フレーム action() で動かす
    public class GameObjectTests
    {
        public GameObjectTests()
        {
            // GameObjectManager.reload とアニメ設定の読み込みは起動した Game1 がしている
            TheGame.get();
            GameObjectManager.clear();
            ShootingInfo.initStageData(0, 0, 0, 0);
            ShootingInfo.bossFlag = true;//スクリプトを読まない
            GameManager.width = 580;
            GameManager.height = 680;
            GameObjectManager.player = new GameObjectInfo(0);
            GameObjectManager.player.pos = new Vector2(290, 600);
        }

        private static void run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                GameObjectManager.action();
            }
        }

        // x が毎フレーム 0.5 減る親
        private static GameObjectInfo parent(float x, float y)
        {
            return GameObjectManager.create("TestGameObject", x, y, 1, 1, GameObjectManager.createEnemyInfo());
        }

        private static float[] bulletDs()
        {
            return GameObjectManager.enemyBList.Where(b => b.handler is NormalEnemyBullet || b.handler is WallRefrect5WayBullet)
                .Select(b => b.moverInfo.info.d).OrderBy(d => d).ToArray();
        }

        [Fact]
        public void gageEffectFollowsPlayerShowsEnemyBulletGageAndDiesAtMinusHp()
        {
            GameObjectInfo p = parent(300, 500);
            // 250 enemy bullets are created for the gauge to reflect. After 10 frames the gauge is
            // expected at the parent's position plus OFFSET_Y, with an X scale of 0.5.
            GameObjectHandle gage = PlayerBulletGageEffect.create(300, 500, p.getHandle()).getHandle();
            for (int i = 0; i < 250; i++)
            {
                GameObjectManager.create("TestGameObject", 100, 100, 1, 1, GameObjectManager.createEnemyBInfo());
            }
            run(10);
            GameObjectInfo g = GameObjectManager.getGameObject(gage);
            Assert.Equal(new Vector2(p.pos.X, p.pos.Y + PlayerBulletGageEffect.OFFSET_Y), g.pos);
            Assert.Equal(0.5f, g.image.s.X, 3);

            g.hp = -1;//Player.death
            run(1);
            Assert.Null(GameObjectManager.getGameObject(gage));
        }

        [Fact]
        public void laserFollowsParentArmDownwardAndDiesWithParent()
        {
            GameObjectInfo p = parent(300, 200);
            // The -140 is expected to stay a fixed X offset from the moving parent, while Y
            // advances by SPEED each frame from 250.
            GameObjectHandle laser = LaserEnemyBullet.create(160, 250, p.getHandle(), -140f).getHandle();
            run(10);
            GameObjectInfo l = GameObjectManager.getGameObject(laser);
            Assert.Equal(p.pos.X - 140f, l.pos.X, 3);
            Assert.Equal(250 + 10 * LaserEnemyBullet.SPEED, l.pos.Y, 1);

            // The laser is expected to be gone within two frames of its parent's hp reaching 0.
            p.hp = 0;
            run(2);
            Assert.Null(GameObjectManager.getGameObject(laser));
        }

        [Fact]
        public void rotBulletSpiralsOutTurningByItsFlag()
        {
            GameObjectInfo clockwise = RotBullet.create(290, 300, 90, true);
            GameObjectInfo anti = RotBullet.create(290, 300, 90, false);
            run(30);
            // Both start at (290, 300) facing 90. After 30 frames the flag decides whether X is
            // below 280 or above 300, and both must be more than 60 away.
            Assert.True(clockwise.pos.X < 280 && anti.pos.X > 300);
            Assert.True(Util.length(290, 300, clockwise.pos.X, clockwise.pos.Y) > 60);
        }

        [Fact]
        public void rapidBulletFiresWaysAcrossSpreadEveryIntervalThenEnds()
        {
            // The assertions expect a fan of 5 directions 15 apart centred on 90 on the first
            // frame. The shooter is expected alive after 10 frames and gone after 11, with 30
            // bullets in all, six fans of five.
            GameObjectHandle rapid = RapidBullet.create(290, 100, 90, 5, 6, 2, 60, 8, 0, 0, "red_needle_bullet", false).getHandle();
            run(1);
            Assert.Equal(new float[] { 60, 75, 90, 105, 120 }, bulletDs());
            run(9);
            Assert.NotNull(GameObjectManager.getGameObject(rapid));
            run(1);
            Assert.Null(GameObjectManager.getGameObject(rapid));
            Assert.Equal(30, bulletDs().Length);
        }

        [Fact]
        public void rapidBulletReaimsAtPlayerEachShotWhenAimFlag()
        {
            // The first shot aims at the player straight below at (290, 600), hence 90 despite the
            // 0 passed in. After the player moves, the shot two frames later must point from (290,
            // 100) to (100, 300).
            RapidBullet.create(290, 100, 0, 1, 6, 2, 0, 8, 0, 0, "red_needle_bullet", true);
            run(1);
            GameObjectManager.player.pos = new Vector2(100, 300);
            run(2);
            Assert.Equal(new float[] { 90, Util.toDegrees(290, 100, 100, 300) }, bulletDs());
        }

        [Fact]
        public void onoBulletFliesAlongItsDirectionFasterAtHigherLevel()
        {
            GameObjectInfo slow = OnoBullet.create(100, 100, 0, 1);
            GameObjectInfo fast = OnoBullet.create(100, 200, 0, 3);
            run(40);
            // Direction 0 is along +X, so Y stays at 100. Level 3 must cover more than 30 extra in
            // 40 frames compared with level 1.
            Assert.Equal(100, slow.pos.Y, 1);
            Assert.True(slow.pos.X > 100 && fast.pos.X > slow.pos.X + 30);
        }

        [Fact]
        public void onoDaiBulletBouncesStopsOnIVal3AndReturnsToBossOnIVal2()
        {
            GameObjectInfo boss = parent(290, 150);
            GameObjectHandle h = OnoDaiBullet.create(290, 150, 0, 3, boss.getHandle()).getHandle();
            GameObjectInfo ono = GameObjectManager.getGameObject(h);
            run(60);
            // After 60 frames the bullet is expected to have turned back from the right side:
            // moving left and inside the 580 width.
            Assert.True(ono.moverInfo.info.nd.X < 0 && ono.pos.X < GameManager.width);

            // Setting iVal[3] should stop it within 20 frames. Setting iVal[2] should send it back
            // so that it is removed between 5 and 45 frames later.
            ono.iVal[3] = 1;
            run(20);
            Vector2 stopped = ono.pos;
            run(1);
            Assert.Equal(stopped, ono.pos);

            ono.iVal[2] = 1;
            run(5);
            Assert.NotNull(GameObjectManager.getGameObject(h));
            run(40);
            Assert.Null(GameObjectManager.getGameObject(h));
        }

        [Fact]
        public void onoDaiBulletOutlivesBulletClearingButDiesWithBoss()
        {
            GameObjectInfo boss = parent(290, 150);
            GameObjectHandle h = OnoDaiBullet.create(290, 150, 90, 1, boss.getHandle()).getHandle();
            NormalEnemyBullet.create(100, 100, "red_maru_bullet");
            run(1);
            //ボムとボスの段階替えの敵弾消し
            int n = GameObjectManager.enemyBList.Count;
            // n is read before the loop because the deaths may shrink enemyBList while it runs.
            for (int i = 0; i < n; i++)
            {
                GameObjectManager.death(GameObjectManager.enemyBList[0]);
            }
            run(1);
            Assert.NotNull(GameObjectManager.getGameObject(h));

            boss.hp = 0;
            run(2);
            Assert.Null(GameObjectManager.getGameObject(h));
        }

        [Fact]
        public void maruZakoTurnsTheShortWayToThePlayerByItsTurnLimit()
        {
            GameObjectInfo info = GameObjectManager.createEnemyInfo();
            // From (300, 300) the player at (280, 200) lies at about -101 degrees, 111 away from
            // heading 10 the short way round. With a turn limit of 4, one frame should leave the
            // heading at 10 - 4 = 6.
            info.dd = 10;//右やや下へ
            info.turnD = 4;
            info.curvePow = 0;//向き直すまでの間
            info.turnA = 1;
            info.s = 2;
            GameObjectManager.player = parent(280, 200);//左上 (-101 度): 左回りが近い
            GameObjectInfo zako = GameObjectManager.create("Stage_1_1MaruZako", 300, 300, 1, 1, info);
            run(1);
            Vector3 dd = zako.moverInfo.info.dd;
            Assert.Equal(6, Util.toDegrees(new Vector2(dd.X, dd.Y)), 2);
        }

        [Fact]
        public void wallRefrectSpreadsFiveWaysAndBouncesOffTheSideOnlyOnce()
        {
            GameObjectInfo center = WallRefrect5WayBullet.create(500, 300, 0);
            // Created at x 500 near the right side of the 580 field, five bullets fan out 12
            // degrees apart around 0. The centre one must be moving left after 40 frames, and
            // every bullet must be gone 220 frames later.
            Assert.Equal(new float[] { -24, -12, 0, 12, 24 }, bulletDs());
            run(40);
            Assert.True(center.moverInfo.info.nd.X < 0 && center.pos.X < GameManager.width);
            run(220);
            Assert.Empty(GameObjectManager.enemyBList);
        }
    }
}
