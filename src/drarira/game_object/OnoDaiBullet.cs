/*
 * Runs a large thrown axe as a state machine in iVal[4]. FLY bounces inside the screen, STOP swaps
 * in a decelerating mover, and RETURN steers toward the parent until it is within CATCH_LEN.
 * Outside code drives it only through iVal[3] (stop) and iVal[2] (return). The return flag is
 * checked first, so it overrides stopping. The bullet ends when the parent stops resolving or when
 * it is caught.
 */
using drarira.canvas;
using drarira.image;
using drarira.util;
using Microsoft.Xna.Framework;
namespace drarira.game_object
{
    /// <summary>
    /// 斧ボスが投げる大きい斧。画面の中を跳ね回り、iVal[3] = 1 で止まり、iVal[2] = 1 でボスの元へ戻って消える
    /// ボスは消えるまで待つので、ボムで消える敵弾リストではなく敵リストに置き、ロックもボムも効かない
    /// </summary>
    public class OnoDaiBullet : GameObject
    {
        public const int FLY = 0;
        public const int STOP = 1;
        public const int RETURN = 2;
        public const float CATCH_LEN = 30.0f;

        public static GameObjectInfo create(float x, float y, float d, int level, GameObjectHandle parent)
        {
            GameObjectInfo info = GameObjectManager.create("OnoDaiBullet", x, y, 99999, 1, GameObjectManager.createEnemyInfo());

            info.parent = parent;
            info.level = level;
            info.image.init("ono", GameImage.ImageDiv.Animation, OnoBullet.ANIME_NO);
            info.image.scale(1.2f);
            // The flying speed is 2 + level, so level 1 flies at 3.
            GameObjectManager.initMover(info, BasicMover.create(d, 2.0f + level));
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 36.0f;
            info.screenDeathFlag = false;
            info.noLockTargetFlag = true;
            info.bombShieldFlag = true;
            info.iVal[2] = 0;//1:戻れ
            info.iVal[3] = 0;//1:止まれ
            info.iVal[4] = FLY;
        }

        protected override void move(GameObjectInfo info)
        {
            GameObjectInfo parent = GameObjectManager.getGameObject(info.parent);
            if (parent == null)
            {
                info.hp = 0;
                return;
            }
            info.image.d += 15.0f;

            if (info.iVal[2] == 1)
            {
                if (Util.length(info.pos.X, info.pos.Y, parent.pos.X, parent.pos.Y) < CATCH_LEN)
                {
                    //ボスが受け取った
                    info.hp = 0;
                    return;
                }
                // This runs once, on the first call after the return flag is set. The old mover is
                // disposed before the homing one replaces it.
                if (info.iVal[4] != RETURN)
                {
                    GameObjectManager.moverManager.dispose(info.moverInfo);
                    GameObjectManager.initMover(info, BasicMover.create(info.parent, 1.0f, 0.2f, 16.0f));
                    info.movingFlag = true;
                    info.iVal[4] = RETURN;
                }
                else
                {
                    //動く親を追い続ける
                    info.moverInfo.info.nd = Vector2.Normalize(parent.pos - info.pos);
                }
                return;
            }

            MoverInfo mi = info.moverInfo.info;
            // Only from FLY, so the decelerating mover is built once. Later calls in STOP fall
            // through to the bouncing below.
            if (info.iVal[3] == 1 && info.iVal[4] == FLY)
            {
                float d = Util.toDegrees(mi.nd);
                float s = mi.speedVal.getValue(mi.speedVal.getTime());
                GameObjectManager.moverManager.dispose(info.moverInfo);
                // Keeps the current heading and speed, with acceleration -0.1 down to a limit of
                // 0.
                GameObjectManager.initMover(info, BasicMover.create(d, s, -0.1f, 0.0f));
                info.movingFlag = true;
                info.iVal[4] = STOP;
                return;
            }

            //画面の端で跳ね返る
            float r = info.bounding.r;
            // A component flips only when the axe is within r of an edge, or past it, and still
            // heading outward. A bullet already turned back is therefore not flipped again while
            // near the edge. With r 36, x 30 and nd.X -0.6, nd.X becomes 0.6.
            if ((info.pos.X < r && mi.nd.X < 0) || (info.pos.X > GameManager.width - r && mi.nd.X > 0))
            {
                mi.nd.X = -mi.nd.X;
            }
            if ((info.pos.Y < r && mi.nd.Y < 0) || (info.pos.Y > GameManager.height - r && mi.nd.Y > 0))
            {
                mi.nd.Y = -mi.nd.Y;
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
