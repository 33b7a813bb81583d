/*
 * A spinning enemy bullet that accelerates along a fixed direction, with a speed limit that grows
 * with level.
 */
using drarira.image;
namespace drarira.game_object
{
    /// <summary>
    /// 斧ボスが振って飛ばす回る小さい斧。レベルが高いほど速い
    /// </summary>
    public class OnoBullet : GameObject
    {
        //"ono" アニメの斧だけの絵
        public const int ANIME_NO = 6;

        public static GameObjectInfo create(float x, float y, float d, int level)
        {
            GameObjectInfo info = GameObjectManager.create("OnoBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

            info.level = level;
            info.image.init("ono", GameImage.ImageDiv.Animation, ANIME_NO);
            info.image.scale(0.5f);
            // The arguments follow the s, a, limit order described in RapidBullet: start 2,
            // acceleration 0.05, limit 4 + 1.5 * level, so level 2 is limited to 7.
            GameObjectManager.initMover(info, BasicMover.create(d, 2.0f, 0.05f, 4.0f + 1.5f * level));
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 12.0f;
        }

        protected override void move(GameObjectInfo info)
        {
            // At 18 degrees per call, the sprite turns fully every 20 calls.
            info.image.d += 18.0f;
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
