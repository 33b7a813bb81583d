/*
 * Builds pooled mover nodes that move an object in a straight line, and drives them each frame.
 * Every create overload ends in the three-argument create. That create takes a node from
 * GameObjectManager.moverManager bound to the shared handler, and the overloads then fill in the
 * heading, speed curve, optional target and stop rule in the node's MoverInfo. init turns the
 * heading into a unit vector once per run. action then adds speed times that vector to the
 * object's position until the stop rule ends the run by returning false.
 */
using System;
using drarira.util;
using Microsoft.Xna.Framework;
using drarira.shooting_info;

namespace drarira.game_object
{
    public class BasicMover : Recorder
    {
        /// <summary>
        /// A single stateless instance shared by every node; all per-mover state lives in the
        /// MoverInfo passed to each call.
        /// </summary>
        public static Recorder handler = new BasicMover();
        public const int STOP_NONE = 0;
        public const int STOP_TIME = 1;
        public const int STOP_LEN = 2;

        public static RecorderInfo<MoverInfo> create(float d, float s, float a, float limit, int stopDiv, float stopLimit)
        {
            RecorderInfo<MoverInfo> info = create(d, stopDiv, stopLimit);
            info.info.speedVal.initBasic(s, 0, a, a != 0 ? true : false, limit, GameObjectManager.random);
            return info;
        }

        public static RecorderInfo<MoverInfo> create(float d, float s, float a, float limit)
        {
            return create(d, s, a, limit, STOP_NONE, 0);
        }

        public static RecorderInfo<MoverInfo> create(float d, float s)
        {
            return create(d, s, 0, 0, STOP_NONE, 0);
        }

        public static RecorderInfo<MoverInfo> create(float d, float s, int stopDiv, float stopLimit)
        {
            return create(d, s, 0, 0, stopDiv, stopLimit);
        }

        /// <summary>
        /// The heading is left at 0 here; init replaces it with the direction from the object to
        /// the target whenever both handles resolve.
        /// </summary>
        public static RecorderInfo<MoverInfo> create(GameObjectHandle target, float s, float a, float limit)
        {
            RecorderInfo<MoverInfo> info = create(0, STOP_NONE, 0);
            info.info.goTarget = target;
            info.info.speedVal.initBasic(s, 0, a, a != 0 ? true : false, limit, GameObjectManager.random);
           
            return info;
        }

        public static RecorderInfo<MoverInfo> create(float d, int stopDiv, float stopLimit)
        {
            RecorderInfo<MoverInfo> ret = GameObjectManager.moverManager.create(handler);
            ret.info.d = d;
            ret.info.stopDiv = stopDiv;
            ret.info.stopLimit = stopLimit;
            return ret;
        }

        public static RecorderInfo<MoverInfo> create(float d)
        {
            return create(d, STOP_NONE, 0);
        }

        public void init(object o)
        {
            MoverInfo info = (MoverInfo)o;
            GameObjectInfo infoTarget = GameObjectManager.getGameObject(info.goTarget);
            if (infoTarget != null)
            {
                GameObjectInfo self = GameObjectManager.getGameObject(info.goInfo);
                if (self != null)
                {
                    info.d = Util.toDegrees(self.pos.X, self.pos.Y, infoTarget.pos.X, infoTarget.pos.Y);
                }
            }
            // Rotating (1,0) by d degrees about Z gives the unit direction, so d = 90 yields about
            // (0,1). Since reset calls init, a repeated run re-aims at the target.
            Matrix mat=Matrix.CreateRotationZ(MathHelper.ToRadians(info.d));
            Vector2 vecD = Vector2.Transform(new Vector2(1,0),mat);
            vecD.Normalize();
            info.nd = vecD;
            
            info.stopLen = 0;
            info.speedVal.reset();
        }

        public bool action(object o)
        {
            MoverInfo info = (MoverInfo)o;
            GameObjectInfo self = GameObjectManager.getGameObject(info.goInfo);

            float s = info.speedVal.getValue();
            // Speed is scaled before the stop check, so STOP_LEN counts the scaled distance.
            if (self.masterSpeedTargetFlag && GameObjectManager.masterSpeed != 1)
            {
                s = s * GameObjectManager.masterSpeed;
            }

            if (info.stopDiv == STOP_LEN)
            {
                if (info.stopLen >= info.stopLimit) return false;

                // The last step is shortened so total travel lands exactly on stopLimit. With
                // limit 10, travelled 8 and speed -3, the step becomes -2 and stopLen becomes 10;
                // the next call returns false without moving.
                if ((info.stopLen + Math.Abs(s)) >= info.stopLimit)
                {
                    s = ((info.stopLimit - info.stopLen) * (s >= 0 ? 1 : -1));
                }
                info.stopLen += Math.Abs(s);
            }
            else if (info.stopDiv == STOP_TIME)
            {
                // Counts frames: with stopLimit 3 the first three calls move and the fourth
                // returns false.
                if (info.stopLen >= info.stopLimit)
                    return false;
                info.stopLen++;
            }

            if (ShootingInfo.magicStopSlowFlag)
            {
                self.pos += (info.nd * (s * ShootingInfo.MAGIC_STOP_SLOW));
            }
            else
            {
                self.pos += (info.nd * s);
            }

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
