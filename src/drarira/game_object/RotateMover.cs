/*
 * Moves an object along a spiral around a fixed origin. Each frame the distance from the origin
 * grows by a radial speed and the angle turns by an angular speed, then the position is recomputed
 * in polar form. Both speeds can accelerate toward their limits, and the object's direction is set
 * perpendicular to the radius. action never returns false, so this mover runs until its owner
 * stops it.
 */
using System;
using drarira.util;
using Microsoft.Xna.Framework;
using drarira.shooting_info;

namespace drarira.game_object
{
    public class RotateMover : Recorder
    {
        public static Recorder handler = new RotateMover();
        public const int STOP_DIV_NONE = 0;
        public const int STOP_DIV_TIME = 1;
        public const int STOP_DIV_LEN = 2;

        public static RecorderInfo<MoverInfo> create(float x, float y, float dd, float ds, float da, float dLimit, float rs, float ra, float rLimit)
        {
            RecorderInfo<MoverInfo> info = GameObjectManager.moverManager.create(handler);
            MoverInfo i = info.info;
            i.fVal[0] = x;//原点x
            i.fVal[1] = y;//原点y
            i.fVal[2] = dd;//初期原点方向
            i.fVal[3] = ds;//原点回転速度
            i.a = da;//原点回転加速度
            i.limit = dLimit;//原点回転速度limit
            i.fVal[4] = rs;//自転速度
            i.fVal[5] = ra;//自転加速度
            i.fVal[6] = rLimit;//自転制限
            // The current speeds are seeded only here. init leaves fVal[7] and fVal[8] alone, so a
            // reset pass keeps the speeds reached by acceleration.
            i.fVal[7] = i.fVal[3];//今回旋回速度
            i.fVal[8] = i.fVal[4];//今回自転速度
            // Per-axis scale of the orbit; 1 and 1 give a circle, and other values stretch it into
            // an ellipse.
            i.fVal[11] = 1;
            i.fVal[12] = 1;
            i.stopLen = 0;
            return info;
        }

        public void init(object o)
        {
            MoverInfo info = (MoverInfo)o;
            info.fVal[9] = 0;//原点～オブジェクトの移動距離
            info.fVal[10] = info.fVal[2];//オブジェクトの傾き
        }

        public bool action(object o)
        {
            MoverInfo info = (MoverInfo)o;
            GameObjectInfo self = GameObjectManager.getGameObject(info.goInfo);

            //速度加算
            if (info.fVal[8] != 0)
            {
                if (ShootingInfo.magicStopSlowFlag)
                {
                    info.fVal[9] += info.fVal[8] * ShootingInfo.MAGIC_STOP_SLOW;
                }
                else
                {
                    info.fVal[9] += info.fVal[8];
                }
            }
            if (info.fVal[7] != 0)
            {
                if (ShootingInfo.magicStopSlowFlag)
                {
                    info.fVal[10] += info.fVal[7] * ShootingInfo.MAGIC_STOP_SLOW;
                }
                else
                {
                    info.fVal[10] += info.fVal[7];
                }
            }

            // The position uses the speeds already added this frame; the acceleration below takes
            // effect on the next frame.
            self.pos.X = (info.fVal[9] * (float)Math.Cos(MathHelper.ToRadians(info.fVal[10]))) * info.fVal[11] + info.fVal[0];
            self.pos.Y = (info.fVal[9] * (float)Math.Sin(MathHelper.ToRadians(info.fVal[10]))) * info.fVal[12] + info.fVal[1];
            if (info.fVal[5] != 0)
            {
                // Positive acceleration grows the radial speed's magnitude until it reaches
                // fVal[6]; negative acceleration shrinks it until it falls to fVal[6]. The step
                // follows the speed's sign, and a speed of exactly 0 takes the negative branch.
                // Speed -2, acceleration 0.5 and limit 4 give -2.5, -3, -3.5, -4, then stop.
                if ((info.fVal[5] > 0) && Math.Abs(info.fVal[8]) < info.fVal[6])
                {
                    info.fVal[8] += (info.fVal[8] > 0 ? info.fVal[5] : info.fVal[5] * -1);
                }
                else if ((info.fVal[5] < 0) && Math.Abs(info.fVal[8]) > info.fVal[6])
                {
                    info.fVal[8] += (info.fVal[8] > 0 ? info.fVal[5] : info.fVal[5] * -1);
                }
            }
            if (info.a != 0)
            {
                if ((info.a > 0) && Math.Abs(info.fVal[7]) < info.limit)
                {
                    // The angular step's sign comes from the initial angular speed fVal[3], not
                    // the current one.
                    info.fVal[7] += (info.fVal[3] > 0 ? info.a : info.a * -1);
                }
                else if ((info.a < 0) && Math.Abs(info.fVal[7]) > info.limit)
                {
                    info.fVal[7] += (info.fVal[3] > 0 ? info.a : info.a * -1);
                }
            }
            // Adding 90 degrees gives a unit vector perpendicular to the radius.
            float d = info.fVal[10] + 90;
            self.d = new Vector3((float)Math.Cos(MathHelper.ToRadians(d)), (float)Math.Sin(MathHelper.ToRadians(d)), 0);
            return true;
        }

        public void reset(object o)
        {
            init(o);
        }

        public void dispose(object o)
        {
        }
    }
}
