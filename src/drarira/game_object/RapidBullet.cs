/*
 * An invisible emitter that does not collide and fires a fan of NormalEnemyBullet shots at a fixed
 * frame interval. It sets its own hp to 0 after shotNum volleys. create stores every parameter in
 * fVal and iVal, so move() can rebuild each volley.
 */
using drarira.image;
using drarira.util;
namespace drarira.game_object
{
    /// <summary>
    /// 連射台。interval フレームごとに ways 方向の弾を shotNum 回撃って消える。自身は見えず当たらない
    /// </summary>
    public class RapidBullet : GameObject
    {
        //ways:一度に撃つ弾数 shotNum:連射回数 interval:連射間隔(フレーム) wide:扇の角度(0で全部同じ方向)
        //s, a, limit:弾の BasicMover の速度、加速度、制限速度 aimFlag:撃つたびに自機を狙い直す
        public static GameObjectInfo create(float x, float y, float d, int ways, int shotNum, int interval, float wide, float s, float a, float limit, string imageName, bool aimFlag)
        {
            GameObjectInfo info = GameObjectManager.create("RapidBullet", x, y, 1, 1, GameObjectManager.createEnemyBInfo());

            info.image.init(imageName, GameImage.ImageDiv.Animation, 0);
            // Alpha 0 hides the emitter's own sprite. The name is also kept in imageId for the
            // bullets it fires.
            info.image.a = 0;
            info.imageId = imageName;
            info.fVal[0] = d;
            info.fVal[1] = wide;
            info.fVal[2] = s;
            info.fVal[3] = a;
            info.fVal[4] = limit;
            info.iVal[0] = ways;
            info.iVal[1] = shotNum;
            info.iVal[2] = interval;
            info.iVal[3] = aimFlag ? 1 : 0;
            return info;
        }

        public override void init(GameObjectInfo info)
        {
            info.bounding.div = Bounding.NONE;
            info.iVal[4] = 0;//撃った回数
        }

        protected override void move(GameObjectInfo info)
        {
            // Fires only when count is a multiple of interval, so interval must be positive; 0
            // would throw on the modulo.
            if (info.count % info.iVal[2] != 0)
            {
                return;
            }

            float d = info.fVal[0];
            if (info.iVal[3] == 1 && GameObjectManager.player != null)
            {
                // Aiming replaces the stored direction on each volley; with no player, the stored
                // direction is used.
                d = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
            }

            int ways = info.iVal[0];
            float step = 0.0f;
            if (ways > 1)
            {
                d -= info.fVal[1] / 2.0f;
                // Spreads the bullets evenly across wide, centered on d. With d 90, wide 30 and
                // ways 3, they go at 75, 90 and 105. A single bullet goes straight at d.
                step = info.fVal[1] / (ways - 1);
            }
            for (int i = 0; i < ways; i++)
            {
                GameObjectManager.initMover(NormalEnemyBullet.create(info.pos.X, info.pos.Y, info.imageId), BasicMover.create(d + step * i, info.fVal[2], info.fVal[3], info.fVal[4]));
            }

            info.iVal[4]++;
            // A shotNum of 1 or less ends the emitter after its first volley.
            if (info.iVal[4] >= info.iVal[1])
            {
                info.hp = 0;
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
