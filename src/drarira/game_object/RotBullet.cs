/*
 * An enemy bullet driven by a RotateMover centered on its spawn point. turnFlag chooses the sign
 * of the turn rate, and the sprite itself spins 2 degrees per call.
 */
using drarira.image;
namespace drarira.game_object
{
    /// <summary>
    /// 撃った点を中心に螺旋を描いて広がる弾。旋回はだんだん速くなる
    /// </summary>
    public class RotBullet : GameObject
    {
        /// <param name="d">最初の方向</param>
        /// <param name="turnFlag">true:時計回り false:反時計回り</param>
        public static GameObjectInfo create(float x, float y, float d, bool turnFlag)
        {
            GameObjectInfo info = GameObjectManager.create("RotBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

            info.image.init("red_maru_bullet", GameImage.ImageDiv.Animation, 0);
            info.image.scale(1.2f);
            // x and y are passed again as the rotation center; only the sign of 0.4 depends on
            // turnFlag.
            GameObjectManager.initMover(info, RotateMover.create(x, y, d, turnFlag ? 0.4f : -0.4f, 0.01f, 1.2f, 2.0f, 0.1f, 6.0f));
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4.0f;
        }

        protected override void move(GameObjectInfo info)
        {
            // A full sprite turn takes 180 calls.
            info.image.d += 2.0f;
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
