/*
 * Defines a plain enemy bullet. create spawns one through GameObjectManager with enemy-bullet info
 * and a 1.2x scaled animated image. init gives it a 4-unit circular hitbox. move turns its sprite
 * each frame according to the end of its image id.
 */
using drarira.image;
using drarira.shooting_info;
using Microsoft.Xna.Framework;
namespace drarira.game_object
{
    public class NormalEnemyBullet : GameObject
    {
        public static int bullet2Counter = 0;

        public static void playBullet2Se()
        {
            // Throttles the shared sound so that many bullets spawned together play it once. If
            // bullet2Counter is 100, the next play needs frame 104 or later.
            if (GameObjectManager.frame > bullet2Counter + 3)
            {
                drarira.sound.SoundManager.playSE("bullet2", true);

                bullet2Counter = GameObjectManager.frame;
            }
        }

        public static GameObjectInfo create(float x, float y, string imageName)
        {
            GameObjectInfo info = GameObjectManager.create("NormalEnemyBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

            info.image.init(imageName, GameImage.ImageDiv.Animation, 0);
            info.image.scale(1.2f);
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4.0f;
        }

        protected override void move(GameObjectInfo info)
        {
            if (info.image.id.EndsWith("maru_bullet"))
            {
                // Sprites whose id ends in maru_bullet spin 2 degrees per call. Ids ending in
                // vec_bullet or needle_bullet face opposite their mover's direction.
                info.image.d += 2.0f;
            }

            else if (info.image.id.EndsWith("vec_bullet")  || info.image.id.EndsWith("needle_bullet") )
            {
                info.image.d = info.moverInfo.info.d + 180.0f;
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
