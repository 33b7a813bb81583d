/*
 * Holds an object in place for a set number of frames. action only counts frames, so with
 * stopFrame 3 it returns true twice and false on the third call, and a stopFrame of 0 or 1 ends on
 * the first call.
 */
using drarira.util;
using Microsoft.Xna.Framework;

namespace drarira.game_object
{
    public class StopMover : Recorder
    {
        public static Recorder handler = new StopMover();

        public static RecorderInfo<MoverInfo> create(int stopFrame)
        {
            RecorderInfo<MoverInfo> ret = GameObjectManager.moverManager.create(handler);
            ret.info.stopLimit = stopFrame;
            return ret;
        }

        public void init(object o)
        {
            MoverInfo info = (MoverInfo)o;
            info.stopLen = 0;
        }

        public bool action(object o)
        {
            MoverInfo info = (MoverInfo)o;
            info.stopLen++;
            return (info.stopLen < info.stopLimit);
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
