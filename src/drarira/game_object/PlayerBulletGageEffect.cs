/*
 * Keeps a bar under its parent whose drawn width follows ShootingInfo.enemyBulletGage, clamped to
 * 0..1, so the bar shrinks toward its left edge. The effect ends when the parent no longer
 * resolves.
 */
using drarira.image;
using drarira.shooting_info;
using Microsoft.Xna.Framework;
namespace drarira.game_object
{
    /// <summary>
    /// 自機の下に付いて敵弾ゲージ（ShootingInfo.enemyBulletGage、敵弾倍率のもと）を表示するエフェクト
    /// </summary>
    public class PlayerBulletGageEffect : GameObject
    {
        public const float OFFSET_Y = 40.0f;

        public static GameObjectInfo create(float x, float y, GameObjectHandle parent)
        {
            GameObjectInfo info = GameObjectManager.create("PlayerBulletGageEffect", x, y + OFFSET_Y, 1, 1, GameObjectManager.createEffectLowInfo());

            info.parent = parent;
            info.image.init("player_bullet_gage.png", GameImage.ImageDiv.AnimationImage, 0);
            info.image.a = 200;
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.NONE;
            info.screenDeathFlag = false;
        }

        protected override void move(GameObjectInfo info)
        {
            GameObjectInfo parent = GameObjectManager.getGameObject(info.parent);
            if (parent == null)
            {
                info.hp = 0;
                return;
            }

            info.pos.X = parent.pos.X;
            // The position is copied from the parent on every call, so the bar never drifts.
            info.pos.Y = parent.pos.Y + OFFSET_Y;

            //ゲージの分だけ左詰めで伸ばす
            float rate = MathHelper.Clamp(ShootingInfo.enemyBulletGage, 0.0f, 1.0f);
            info.image.scale(rate, 1.0f);
            // Sprite2D scales around the image center and adds image.x to the position, so
            // shifting by half the lost width keeps the left edge still. For width 200 and rate
            // 0.25, 50 pixels are drawn centered at -75, so the left edge is at -100, as at full
            // width.
            info.image.x = -(1.0f - rate) * info.image.width / 2.0f;
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
