/*
 * Plain data record for one billboard: animated speed, rotation, scale and texture scroll as
 * OldStateValue objects, integer fade-in, life and fade-out, a texture, current position and life,
 * and curve settings, with no behaviour of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.stage
{
    public class BillboardInfo
    {
        /// <summary>
        /// These start with div 0, which matches no OldStateValue mode, so their val stays 0 until
        /// configured.
        /// </summary>
        public OldStateValue speed = new OldStateValue();

        
        public OldStateValue rotateX = new OldStateValue();
        public OldStateValue rotateY = new OldStateValue();
        public OldStateValue rotateZ = new OldStateValue();

        public OldStateValue scale = new OldStateValue();

        public int fadeIn;
        public int life;
        public int fadeOut;
        public Texture2D tex;

        public int nowLife;

        public Vector3 nowPos;

        public Vector3 dRotate;

        public Vector3 d;

        public OldStateValue uScroll = new OldStateValue();
        public OldStateValue vScroll = new OldStateValue();

        public float alpha;

        public float uLen;
        public float vLen;
        public bool billboardFlag;


        public bool billCurveFlag;
        public int billCurveDivCount;
        public float billCurveLen;
        public bool billCurveCircleFlag;
    }
}
