/*
 * An enemy bullet whose x follows a parent object at a fixed offset while its mover carries it
 * along direction 90 at SPEED. It ends when the parent no longer resolves.
 */
using drarira.image;
namespace drarira.game_object
{
    /// <summary>
    /// 中ボスの腕から真下に流れるレーザー弾。x は親の腕に付いていく
    /// </summary>
    public class LaserEnemyBullet : GameObject
    {
        public const float SPEED = 12.0f;

        public static GameObjectInfo create(float x, float y, GameObjectHandle parent, float offsetX)
        {
            GameObjectInfo info = GameObjectManager.create("LaserEnemyBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

            info.parent = parent;
            // move() reads this offset on every call.
            info.fVal[0] = offsetX;//親からの腕のx位置
            info.image.init("blue_needle_bullet", GameImage.ImageDiv.Animation, 0);
            info.image.scale(1.2f);
            info.image.d = 90.0f + 180.0f;
            GameObjectManager.initMover(info, BasicMover.create(90.0f, SPEED));
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4.0f;
        }

        protected override void move(GameObjectInfo info)
        {
            GameObjectInfo parent = GameObjectManager.getGameObject(info.parent);
            if (parent == null)
            {
                // The parent handle no longer resolves, so hp is set to 0.
                info.hp = 0;
                return;
            }
            // Only X is overridden; Y is left to the mover.
            info.pos.X = parent.pos.X + info.fVal[0];
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
