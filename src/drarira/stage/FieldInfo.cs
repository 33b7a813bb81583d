/*
 * Data for a field surface with a per-tick update: action advances the two texture-scroll values
 * and the wave phase only while useFlag is set, and leaves size, division and wave-shape fields
 * untouched.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace drarira.stage
{
    public class FieldInfo
    {
        public bool useFlag;
        public Texture2D tex;
        public Vector3 pos;
        public Vector3 rotate;

        public OldStateValue uScroll = new OldStateValue();
        public OldStateValue vScroll = new OldStateValue();
        public float alpha;
        public float width;
        public float height;
        public float uLen;
        public float vLen;
        public int divX;
        public int divY;

        public float waveCount;
        public float wavePow;

        public float waveSeed;
        public float waveSeedAdd;

        public void action()
        {
            if (!useFlag) return;

            uScroll.action();
            vScroll.action();

            // The phase grows by waveSeedAdd on every active tick and is never wrapped.
            waveSeed += waveSeedAdd;
        }
    }
}
