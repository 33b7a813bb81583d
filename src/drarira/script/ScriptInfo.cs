/*
 * One parsed row of a stage script; GameScript fills the fields from consecutive columns in the
 * order they are declared here, and counter is the frame at which read hands the row out.
 */
namespace drarira.script
{
	public class ScriptInfo
	{

		public int counter;

		public string div;

		public string id;

		public string imageId;

		public int x;

		public int y;

		public int d;

		public int turnD;

		public float curvePow;

		public float a;

		public float aLimit;

		public float speed;

		public int stopTime;

		public int stopingTime;

		public float turnA;

		public float turnALimit;

		public float turnSpeed;

		public int bulletTime;

		public string danmakuDiv;

		public string bulletDiv;

		public int bulletColorR;

		public int bulletColorG;

		public int bulletColorB;

		public int bulletWait;

		public int bulletCount;

		public float bulletS;

		public float bulletA;

		public float bulletLimit;

		public int hp;

		public int stoneLevel;

		public string itemDiv;

		public int score;

		public float elementPow;

		public string soundMode;

		public int soundLoop;

		/// <summary>
		/// Always ten values, filled from the ten columns after soundLoop.
		/// </summary>
		public float[] val = new float[10];
	}
}
