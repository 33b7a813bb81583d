/*
 * Spawns five bullets in a fan spaced 12 degrees apart. Each bullet reverses its horizontal
 * direction once when it passes the left or right screen edge.
 */
using drarira.canvas;
using drarira.image;
namespace drarira.game_object
{
    /// <summary>
    /// 5way弾。画面の左右の端で一度だけ跳ね返る
    /// </summary>
    public class WallRefrect5WayBullet : GameObject
    {
        public const int WAY = 5;
        public const float WAY_D = 12.0f;
        public const int REFRECT_MAX = 1;

        /// <returns>真ん中の弾</returns>
        public static GameObjectInfo create(float x, float y, float d)
        {
            GameObjectInfo ret = null;
            for (int i = 0; i < WAY; i++)
            {
                GameObjectInfo info = GameObjectManager.create("WallRefrect5WayBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

                info.image.init("orange_ring_bullet", GameImage.ImageDiv.Animation, 0);
                info.image.scale(1.2f);
                // (i - 2) * 12 gives offsets of -24, -12, 0, 12 and 24 around d. The bullet at i
                // == 2 is the middle one returned.
                GameObjectManager.initMover(info, BasicMover.create(d + (i - WAY / 2) * WAY_D, 3.5f));
                if (i == WAY / 2)
                {
                    ret = info;
                }
            }
            return ret;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4.0f;
            info.iVal[0] = 0;//跳ね返った回数
        }

        protected override void move(GameObjectInfo info)
        {
            MoverInfo mi = info.moverInfo.info;
            // The test uses the screen edge itself, not the bounding radius, and needs outward
            // motion. iVal[0] limits it to one reflection, after which the bullet is never turned
            // again.
            if (info.iVal[0] < REFRECT_MAX &&
                ((info.pos.X < 0 && mi.nd.X < 0) || (info.pos.X > GameManager.width && mi.nd.X > 0)))
            {
                mi.nd.X = -mi.nd.X;
                info.iVal[0]++;
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
