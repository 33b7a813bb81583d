/*
 * Moves an object by a velocity vector and, at fixed frame intervals, turns it toward a target by
 * a bounded angle for a limited number of turns. create builds the unit heading and velocity from
 * a start angle and speed, and stores the turn settings. action moves first, then may turn, then
 * accelerates along the heading, and finally copies the velocity into the object's direction.
 */
using System;
using drarira.util;
using Microsoft.Xna.Framework;
using drarira.shooting_info;

namespace drarira.game_object
{
    public class SearchMover : Recorder
    {
        public static Recorder handler = new SearchMover();

        public static RecorderInfo<MoverInfo> create(GameObjectHandle target,float d,float changeMaxD, int changeMargin,int changeCount,float s,float a,float limit)
        {
            RecorderInfo<MoverInfo> info = GameObjectManager.moverManager.create(handler);
            Matrix mat=Matrix.CreateRotationZ(MathHelper.ToRadians(d));
            Vector3 vecD = Vector3.Transform(new Vector3(1,0,0),mat);
            vecD.Normalize();
            info.info.ndd = vecD;
            info.info.dd = vecD * s;
            info.info.goTarget = target;
            info.info.a = a;
            info.info.limit = limit;
            // Slot meanings: iVal[2] counts frames since the last turn, iVal[3] counts turns made,
            // fVal[0] caps one turn in degrees (0 or less means no cap), and fVal[1] is the
            // current heading in degrees.
            info.info.iVal[0] = changeMargin;//targetに向きを変えるまでの間隔
            info.info.iVal[1] = changeCount;//targetに向きを変える回数
            info.info.fVal[0] = changeMaxD;
            info.info.iVal[2] = 0;
            info.info.iVal[3] = 0;
            info.info.fVal[1] = d;

            return info;
        }

        public void init(object o)
        {
            MoverInfo info = (MoverInfo)o;
            info.stopLen = 0;
        }

        public bool action(object o)
        {
            MoverInfo info = (MoverInfo)o;
            GameObjectInfo self = GameObjectManager.getGameObject(info.goInfo);
            GameObjectInfo target = GameObjectManager.getGameObject(info.goTarget);

            if (ShootingInfo.magicStopFlag)
            {
                self.pos += new Vector2(info.dd.X/10.0f,info.dd.Y/10.0f);
            }else if(ShootingInfo.elementFieldSlowFlag) {
                self.pos += new Vector2(info.dd.X / 2.0f, info.dd.Y / 2.0f);
            }else{
                self.pos += new Vector2(info.dd.X,info.dd.Y);
            }

            if (target == null)
            {
                // A missing target zeroes the allowed turn count. Because init does not restore
                // it, turning stays disabled even if the target returns.
                info.iVal[1] = 0;
            }
            // A negative turn count means unlimited turns.
            if (info.iVal[1] < 0 || info.iVal[3] < info.iVal[1])
            {
                if (target != null)
                {
                    // The post-increment means a turn happens every margin+1 frames. With margin 3
                    // the counter reads 0, 1 and 2, then 3 on the fourth frame, when the turn
                    // fires.
                    if (info.iVal[2]++ >= info.iVal[0])
                    {
                        float d = Util.toDegrees(self.pos.X, self.pos.Y, target.pos.X, target.pos.Y);
                        float diff = 0;
                        if (info.bVal[0])
                        {
                            diff = d - info.fVal[1];
                            // Wraps the difference into -180..180; heading 10 and target direction
                            // 350 give 340, then -20.
                            diff = (diff < -180 ? 360 + diff : diff);
                            diff = (diff > 180 ? diff - 360 : diff);
                            // With bVal[0] set, a target 90 degrees or more off the heading
                            // triggers a half-turn instead, and bVal[1] picks its sign.
                            if ((diff < 90) && (diff > -90))
                            {
                            }
                            else
                            {
                                if (info.bVal[1])
                                {
                                    diff = -180;
                                }
                                else
                                {
                                    diff = 180;
                                }
                            }
                        }
                        else
                        {
                            diff = d - info.fVal[1];
                            diff = (diff < -180 ? 360 + diff : diff);
                            diff = (diff > 180 ? diff - 360 : diff);
                        }

                        // With a cap of 5, a diff of -20 becomes -5.
                        if (info.fVal[0] > 0 && Math.Abs(diff) > info.fVal[0])
                        {
                            diff = (diff > 0 ? info.fVal[0] : -info.fVal[0]);
                        }
                        info.fVal[1] += diff;
                        info.fVal[1] = (info.fVal[1] < 0 ? 360 + info.fVal[1] : info.fVal[1]);
                        info.fVal[1] = (info.fVal[1] >= 360 ? info.fVal[1] - 360 : info.fVal[1]);

                        Matrix mat = Matrix.CreateRotationZ(MathHelper.ToRadians(diff));
                        // Velocity and unit heading rotate by the same angle, so the speed is
                        // preserved.
                        info.dd = Vector3.Transform(info.dd, mat);
                        info.ndd = Vector3.Transform(info.ndd, mat);

                        info.iVal[3]++;
                        info.iVal[2] = 0;

                    }
                }
            }

            if (info.a != 0)
            {
                // Acceleration along the heading stops once the speed passes limit; a negative a
                // slows it until it drops to limit.
                if (info.a > 0 && info.dd.Length() < info.limit)
                {
                    info.dd += info.ndd * info.a;
                }
                else if (info.a < 0 && info.dd.Length() > info.limit)
                {
                    info.dd -= info.ndd * Math.Abs(info.a);
                }
            }
            self.d = info.dd;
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
