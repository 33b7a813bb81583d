/*
 * Carries the per-mover state shared by all Recorder movers. Each mover gives the fVal, iVal and
 * bVal slots its own meaning, and init resets only the handles, cnt, stopDiv and a, leaving the
 * rest for the create methods to set.
 */
using drarira.util;
using Microsoft.Xna.Framework;

namespace drarira.game_object
{
    public class MoverInfo : RecorderInfoSub
    {
        public float[] fVal = new float[13];
        public int[] iVal = new int[10];
        public bool[] bVal = new bool[5];

        /// <summary>
        /// The object moved by each action call. No create method fills it, so the caller assigns
        /// it before the first action.
        /// </summary>
        public GameObjectHandle goInfo;
        public GameObjectHandle goTarget;
        public StateValue speedVal = new StateValue();
        public int cnt;

        public float d;
        public Vector2 nd;
        public Vector3 dd = new Vector3();
        public Vector3 ndd = new Vector3();

        public int stopDiv;//0:none 1:time 2:len
        public float stopLimit;
        public float stopLen;
        public float a;
        public float limit;

        public void init()
        {
            goInfo.uid = 0;
            goTarget.uid = 0;
            cnt = 0;
            stopDiv = 0;
            a = 0;
        }
    }
}
