/*
 * Data record for a stage element with no behaviour. Several fields repeat BillboardInfo ones:
 * animated rotation, scale and texture scroll, fade timings, curve settings, and current position
 * and life. Emitter-prefixed fields add its own timings, interval, count, shape, direction and
 * shake. The line and circle shape parameters are OldStateValue animations that change only when
 * their action is run.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.stage
{
    public class StageInfo
    {
        /// <summary>
        /// Two code groups with distinct values 1 to 6; nothing here checks the int fields against
        /// them.
        /// </summary>
        public const int DIV_POINT = 1;
        public const int DIV_LINE = 2;
        public const int DIV_CIRCLE = 3;
        public const int DIRECTION_IN = 4;
        public const int DIRECTION_OUT = 5;
        public const int DIRECTION_NORMAL = 6;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<BillboardInfo> billboardInfoList = new List<BillboardInfo>();
        public int counter;
        /// <summary>
        /// A string, unlike the int mode codes held by OldStateValue.div.
        /// </summary>
        public string div;
        public OldStateValue rotateX = new OldStateValue();
        public OldStateValue rotateY = new OldStateValue();
        public OldStateValue rotateZ = new OldStateValue();
        public OldStateValue moveRotateX = new OldStateValue();
        public OldStateValue moveRotateY = new OldStateValue();
        public OldStateValue moveRotateZ = new OldStateValue();
        public OldStateValue moveSpeed = new OldStateValue();
        public int fadeIn;
        public int life;
        public int fadeOut;
        public OldStateValue scale = new OldStateValue();
        public string id;
        public string modelName;
        public Vector3 initPos;
        public OldStateValue uScroll = new OldStateValue();
        public OldStateValue vScroll = new OldStateValue();
        public float uLen;
        public float vLen;
        public bool billboardFlag;
        public bool allDelFlag;

        public float alpha;

        public int emitterFadeIn;
        public int emitterLife;
        public int emitterFadeOut;
        public int emitterInterval;

        public int emitterCount;

        public int emitterDiv;
        public bool emitterOutside;

        public int emitterDirectionDiv;
        public float emitterRandomDirection;

        public OldStateValue emitterCircleR = new OldStateValue();
        public OldStateValue emitterCircleRotateX = new OldStateValue();
        public OldStateValue emitterCircleRotateY = new OldStateValue();
        public OldStateValue emitterCircleRotateZ = new OldStateValue();

        public OldStateValue emitterLineLen = new OldStateValue();
        public OldStateValue emitterLineRotateX = new OldStateValue();
        public OldStateValue emitterLineRotateY = new OldStateValue();
        public OldStateValue emitterLineRotateZ = new OldStateValue();

        public float emitterShake;


        public bool billCurveFlag;
        public int billCurveDivCount;
        public float billCurveLen;
        public bool billCurveCircleFlag;

        /// <summary>
        /// Current position and life, mirroring the same fields in BillboardInfo.
        /// </summary>
        public Vector3 nowPos;
        public int nowLife;

        

    }
}
