/*
 * Evaluates a float that changes over time, in one of three modes. BASIC gives
 * constant-acceleration motion, POINT gives a curve through up to ten keyed points (fixed, linear
 * or Bezier) and MANUAL gives uniform, additive or sine change between start, middle and end
 * values. Random spread is resolved by reset() or setStateValueData into "real" values, and
 * evaluation reads only those real values through a StateValueData. The init methods set the mode
 * and must come first, and a reset must run before evaluation so the real values are filled.
 */
using System;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;

namespace drarira.util
{
	/// <summary>
	/// Serializable definition of a time-varying value. Its own random draws live in the realPos
	/// and *RealVal fields, while draws for other users can be held in separate StateValueData
	/// objects.
	/// </summary>
	[System.SerializableAttribute()]
	public class StateValue
	{
		public const int BASIC = 1;
		public const int POINT = 2;
		public const int MANUAL = 3;

		public const int MANUAL_NONE = 0;
		public const int MANUAL_UNIFORM = 1;
		public const int MANUAL_ADD = 2;
		public const int MANUAL_SIN = 3;

		public const int POINT_SIZE = 10;
		//フィールド
		//デフォルト設定
		public int mode;
		/// <summary>
		/// now is the time used by the next getValue(), and interval is how much it advances per
		/// call; every init sets them to 0 and 1.
		/// </summary>
		float now;
		float interval;

		//manual設定
		public int manualMode;
		/// <summary>
		/// The *Val and *Rand pairs are the two ends of a range: reset MIN takes *Val, MAX takes
		/// *Rand, and a normal reset draws between them.
		/// </summary>
		public float startVal;
		public float startRand;
		public float startRealVal;
		public float middleVal;
		public float middleRand;
		public float middleRealVal;
		public float endVal;
		public float endRand;
		public float endRealVal;
		public bool middleFlag;
		public bool randFlag;
		/// <summary>
		/// addVal is a per-time slope in MANUAL_ADD and a phase speed in MANUAL_SIN; frame is a
		/// duration, except in MANUAL_SIN where it is a starting phase in degrees.
		/// </summary>
		public float addVal;
		public float frame;

		//basic設置
		float initPos;
		float speed;
		float acceleration;
		float limitSpeed;
		bool limitSpeedFlag;

		//point設定
		public int pointListUseMax;
		/// <summary>
		/// Only the first pointListUseMax entries are live. The rest are preallocated objects that
		/// addPoint reuses.
		/// </summary>
		public CurvePoint[] pointList;

		[XmlIgnore]
		public VeldariaRandom rand;

		/// <summary>
		/// Excluded from both serializers, so getValue(float) recreates it when it is null.
		/// </summary>
		[NonSerializedAttribute()]
		[XmlIgnore]
		public StateValueData buffStateValueData = new StateValueData();

		//コンストラクタ
		public StateValue()
		{
			// All POINT_SIZE slots are filled up front, so addPoint writes into existing objects
			// and copy() can write into the target's points.
			pointList = new CurvePoint[POINT_SIZE];
			for (int i = 0; i < POINT_SIZE; i++)
			{
				pointList[i] = new CurvePoint();
			}
		}


		//マニュアル設定
		public void initManual(VeldariaRandom rand)
		{
			this.mode = MANUAL;
			now = 0;
			interval = 1;
			this.rand = rand;
		}

		//ベーシック設定
		public void initBasic(float initPos, float speed, float acceleration, bool limitSpeedFlag, float limitSpeed, VeldariaRandom rand)
		{
			this.mode = BASIC;
			now = 0;
			interval = 1;
			this.initPos = initPos;
			this.speed = speed;
			this.acceleration = acceleration;
			this.limitSpeed = limitSpeed;
			this.limitSpeedFlag = limitSpeedFlag;
			this.rand = rand;
		}

		//ベーシック設定
		public void initBasic(float initPos, float speed, float acceleration, VeldariaRandom rand)
		{
			initBasic(initPos, speed, acceleration, false, 0, rand);
		}

		//ベーシック設定
		public void initBasic(float initPos, float speed, VeldariaRandom rand)
		{
			initBasic(initPos, speed, 0, false, 0, rand);
		}

		//ポイント設定
		public void initPoint(VeldariaRandom rand)
		{
			this.mode = POINT;
			now = 0;
			interval = 1;

			pointListUseMax = 0;
			this.rand = rand;
		}

		//makePoint
		public void addPoint(float time, float pos, int mode)
		{
			// Appends after the live points without sorting, so at most POINT_SIZE points fit and
			// further calls index past the array. Times must be added in ascending order, or
			// sortCurvePoint called, because evaluation scans from the end.
			CurvePoint c = pointList[pointListUseMax];
			c.time = time;
			c.pos = pos;
			c.mode = mode;

			c.splineRot = 0;
			c.splinePow = 300;

			c.randVal = 0;



			pointListUseMax++;
		}

		public void addPoint(float time, float pos, int mode, float splineRot, float splinePow, float randVal)
		{
			CurvePoint c = pointList[pointListUseMax];
			c.time = time;
			c.pos = pos;
			c.mode = mode;

			c.splineRot = splineRot;
			c.splinePow = splinePow;

			c.randVal = randVal;


			pointListUseMax++;
		}

		//num値取得
		//セーブしたデータから値を取る必要はない
		public float getValue(float time)
		{
			// Rebuilds the buffer from this object's own real values on every call, then evaluates
			// with the two-argument overload.
			if (buffStateValueData == null)
			{
				buffStateValueData = new StateValueData();
			}

			//リアル値をガラガラ代入
			if (mode == POINT)
			{
				for (int i = 0; i < pointListUseMax; i++)
				{
					buffStateValueData.realPos[i] = pointList[i].realPos;
				}
			}
			else if (mode == MANUAL)
			{
				buffStateValueData.realPos[0] = startRealVal;
				buffStateValueData.realPos[1] = middleRealVal;
				buffStateValueData.realPos[2] = endRealVal;
			}

			return getValue(time, buffStateValueData);
		}

		//値を他のStateValueDataクラスから参照して値を求める
		public float getValue(float time, StateValueData svd)
		{
			float ret = 0;

			// Modes other than BASIC and POINT fall through to the manualMode checks below.
			if (mode == BASIC)
			{
				if (acceleration == 0)
				{
					ret = initPos + speed * time;
				}
				else if (limitSpeedFlag)
				{
					// Kinematic value x0 + v·t + ½·a·t². limitSpeed is compared with the value,
					// not a velocity, and clamps from the side it lies on: initPos 0, speed 0,
					// acceleration 2 and limit 50 give 100 at t = 10, clamped to 50.
					ret = initPos + speed * time + 0.5f * acceleration * time * time;

					if (limitSpeed > initPos)
					{
						if (limitSpeed < ret)
						{
							ret = limitSpeed;
						}
					}
					else
					{
						if (limitSpeed > ret)
						{
							ret = limitSpeed;
						}
					}
				}
				else
				{
					ret = initPos + speed * time + 0.5f * acceleration * time * time;
				}
			}
			//ポイント
			else if (mode == POINT)
			{
				//最初は0でセットしとく
				bool set = false;
				// Scans from the last live point back to the first whose time is at or before the
				// given time. This relies on the points being sorted by time.
				for (int i = pointListUseMax - 1; i >= 0; i--)
				{

					if (pointList[i].time <= time)
					{
						//固定
						if (pointList[i].mode == CurvePoint.FIX)
						{
							ret = svd.realPos[i];
						}
						//リニア
						else if (pointList[i].mode == CurvePoint.LINEAR)
						{
							if (i + 1 == pointListUseMax)
							{
								ret = svd.realPos[i];
							}
							else
							{
								// Linear example: points (0, 10) and (10, 30) at time 5 give a
								// slope of 2 and a value of 20. The last point holds its value.
								float ratePow = (svd.realPos[i + 1] - svd.realPos[i]) / (pointList[i + 1].time - pointList[i].time);
								ret = ratePow * (time - pointList[i].time) + svd.realPos[i];
							}
						}
						//スプライン(ベジュ曲線)
						else if (pointList[i].mode == CurvePoint.SPLINE)
						{

							if (i + 1 == pointListUseMax)
							{
								ret = svd.realPos[i];
							}
							else
							{


								Vector2 prevCon;
								// The control vector at the next point is used only if that point
								// is also a spline; otherwise it is zero.
								if (pointList[i + 1].mode == CurvePoint.SPLINE)
								{
									prevCon = new Vector2((float)(pointList[i + 1].splinePow * Math.Cos(MathHelper.ToRadians(pointList[i + 1].splineRot + 180))), (float)(pointList[i + 1].splinePow * Math.Sin(MathHelper.ToRadians(pointList[i + 1].splineRot))));
								}
								else
								{
									prevCon = new Vector2(0, 0);
								}

								ret = Util.bezier(
										  new Vector2(pointList[i].time, svd.realPos[i]),
										  new Vector2((float)(pointList[i].splinePow * Math.Cos(MathHelper.ToRadians(pointList[i].splineRot))), (float)(pointList[i].splinePow * Math.Sin(MathHelper.ToRadians(pointList[i].splineRot + 180)))),
										  new Vector2(pointList[i + 1].time, svd.realPos[i + 1]),
										  prevCon,
										  (time - pointList[i].time) / (pointList[i + 1].time - pointList[i].time)).Y;


							}

						}
						set = true;
						break;
					}
				}
				// Before the first point, the first point's value holds.
				if (!set && pointListUseMax != 0)
				{
					ret = svd.realPos[0];
				}
			}
			//マニュアル
			else if (manualMode == MANUAL_UNIFORM)
			{
				if (time > frame)
				{
					ret = svd.realPos[2];
				}
				else
				{
					float start = 0;
					float end = 0;
					float frame_ = 0;
					float time_ = 0;

					if (middleFlag)
					{
						// With middleFlag the frame splits into two linear halves. For frame 10,
						// values 0, 10, 0 and time 7, the second half has start 10, end 0, frame_
						// 5 and time_ 2, which gives 6.
						if (frame / 2 > time)
						{
							start = svd.realPos[0];
							end = svd.realPos[1];
							frame_ = frame / 2;
							time_ = time;
						}
						else
						{
							start = svd.realPos[1];
							end = svd.realPos[2];
							frame_ = frame / 2;
							time_ = time - (frame / 2);

						}

					}
					else
					{
						start = svd.realPos[0];
						end = svd.realPos[2];
						frame_ = frame;
						time_ = time;

					}

					ret = (end - start) / frame_ * time_ + start;

				}
			}
			else if (manualMode == MANUAL_ADD)
			{
				// Grows by addVal per unit time from the start value. It stops at time = frame,
				// and a frame of 0 means no stop.
				if (frame == 0 || frame > time)
				{
					ret = svd.realPos[0] + addVal * time;
				}
				else
				{
					ret = svd.realPos[0] + addVal * frame;
				}

			}
			else if (manualMode == MANUAL_SIN)
			{
				float a = svd.realPos[0];
				float b = svd.realPos[2];

				// Swings between realPos[0] and realPos[2] with a phase in degrees of frame +
				// time·addVal/10; e.g. a = 0 and b = 10 give 5 at phase 0 and 10 at phase 90.
				float amp = (b - a) / 2;

				ret = (float)(a + amp + amp * Math.Sin(MathHelper.ToRadians(frame + time * (addVal / 10))));
			}
			else
			{
				// Reached with MANUAL_NONE, where the value is whatever realPos[0] holds, such as
				// a value stored by setManualValue.
				ret = svd.realPos[0];
			}

			return ret;
		}

		//値を取る
		public float getValue()
		{

			// Evaluates at now, then advances, so the first call uses time 0.
			float ret = getValue(now);

			now += interval;

			return ret;
		}

		/// <summary>
		/// Returns the time the next getValue() will use, not the one just evaluated.
		/// </summary>
		public float getTime()
		{
			return now;
		}

		public enum ResetMode : int
		{
			MIN = 0,
			MAX = 1,
			NORMAL = 2
		}

		//リセット
		public void reset(ResetMode resetMode)
		{
			now = 0;

			if (mode == POINT)
			{
				for (int i = 0; i < pointListUseMax; i++)
				{
					if (pointList[i].randVal == 0)
					{
						pointList[i].realPos = pointList[i].pos;
					}
					else
					{
						// MAX and MIN give the range ends deterministically, and NORMAL draws with
						// rand, which must be set.
						if (resetMode == ResetMode.MAX)
						{
							pointList[i].realPos = pointList[i].pos + pointList[i].randVal;
						}
						else if (resetMode == ResetMode.MIN)
						{
							pointList[i].realPos = pointList[i].pos;
						}
						else
						{
							pointList[i].realPos = pointList[i].pos + rand.randFloat(pointList[i].randVal);
						}
					}
				}
			}
			else if (mode == MANUAL)
			{
				// With randFlag all three real values are set whatever manualMode is. Without it,
				// middle is set only for uniform mode with middleFlag, and end only for uniform or
				// sine mode.
				if (randFlag)
				{
					if (resetMode == ResetMode.MAX)
					{
						startRealVal = startRand;
						middleRealVal = middleRand;
						endRealVal = endRand;
					}
					else if (resetMode == ResetMode.MIN)
					{
						startRealVal = startVal;
						middleRealVal = middleVal;
						endRealVal = endVal;
					}
					else
					{
						startRealVal = rand.randFloat(startVal, startRand);
						middleRealVal = rand.randFloat(middleVal, middleRand);
						endRealVal = rand.randFloat(endVal, endRand);
					}
				}
				else
				{
					startRealVal = startVal;
					if (manualMode == MANUAL_UNIFORM)
					{
						if (middleFlag)
						{
							middleRealVal = middleVal;
						}
						endRealVal = endVal;
					}
					else if (manualMode == MANUAL_SIN)
					{
						endRealVal = endVal;
					}
				}

			}

		}

		//リセット
		public void reset()
		{
			// Like the NORMAL reset, except that with randFlag only the values that manualMode
			// uses are drawn.
			now = 0;

			if (mode == POINT)
			{
				for (int i = 0; i < pointListUseMax; i++)
				{
					if (pointList[i].randVal == 0)
					{
						pointList[i].realPos = pointList[i].pos;
					}
					else
					{
						pointList[i].realPos = pointList[i].pos + rand.randFloat(pointList[i].randVal);
					}
				}
			}
			else if (mode == MANUAL)
			{
				if (randFlag)
				{
					startRealVal = rand.randFloat(startVal, startRand);

					if (manualMode == MANUAL_UNIFORM)
					{
						if (middleFlag)
						{
							middleRealVal = rand.randFloat(middleVal, middleRand);
						}
						endRealVal = rand.randFloat(endVal, endRand);

					}
					else if (manualMode == MANUAL_SIN)
					{
						endRealVal = rand.randFloat(endVal, endRand);
					}
				}
				else
				{
					startRealVal = startVal;
					if (manualMode == MANUAL_UNIFORM)
					{
						if (middleFlag)
						{
							middleRealVal = middleVal;
						}
						endRealVal = endVal;
					}
					else if (manualMode == MANUAL_SIN)
					{
						endRealVal = endVal;
					}
				}

			}

		}

		//補間間隔セット	
		public void setInterval(float interval)
		{
			this.interval = interval;
		}

		//ベジュ曲線の点を削除
		public void removePoint(int index)
		{
			// Unused slots and the removed one get time MaxValue, so sorting moves them behind the
			// live points; removing index 1 of 4 leaves 3 live points in time order.
			for (int i = pointListUseMax; i < pointList.Length; i++)
			{
				pointList[i].time = Single.MaxValue;

			}
			pointList[index].time = Single.MaxValue;
			pointListUseMax--;

			Array.Sort<CurvePoint>(pointList, delegate(CurvePoint x, CurvePoint y)
			{
				return x.time.CompareTo(y.time);
			});
		}

		/// <summary>
		/// Call after adding points out of order, so the backward scan in getValue finds the right
		/// segment.
		/// </summary>
		public void sortCurvePoint()
		{
			for (int i = pointListUseMax; i < pointList.Length; i++)
			{
				pointList[i].time = Single.MaxValue;

			}

			Array.Sort<CurvePoint>(pointList, delegate(CurvePoint x, CurvePoint y)
			{
				return x.time.CompareTo(y.time);
			});
		}

		//呼び出したらvalueにb当たる値を入れて帰る
		public void setStateValueData(StateValueData svd)
		{
			// Writes a fresh draw into the given StateValueData instead of this object's fields,
			// so each StateValueData carries its own randomization for getValue(time, svd).
			svd.manualFlag = false;
			if (mode == POINT)
			{
				for (int i = 0; i < pointListUseMax; i++)
				{
					if (pointList[i].randVal == 0)
					{
						svd.realPos[i] = pointList[i].pos;
					}
					else
					{
						svd.realPos[i] = pointList[i].pos + rand.randFloat(pointList[i].randVal);
					}
				}
			}
			else if (mode == MANUAL)
			{
				if (randFlag)
				{
					svd.realPos[0] = rand.randFloat(startVal, startRand);

					if (manualMode == MANUAL_UNIFORM)
					{
						if (middleFlag)
						{
							svd.realPos[1] = rand.randFloat(middleVal, middleRand);
						}
						svd.realPos[2] = rand.randFloat(endVal, endRand);

					}
					else if (manualMode == MANUAL_SIN)
					{
						svd.realPos[2] = rand.randFloat(endVal, endRand);
					}
				}
				else
				{
					svd.realPos[0] = startVal;
					if (manualMode == MANUAL_UNIFORM)
					{
						if (middleFlag)
						{
							svd.realPos[1] = middleVal;
						}
						svd.realPos[2] = endVal;
					}
					else if (manualMode == MANUAL_SIN)
					{
						svd.realPos[2] = endVal;
					}
				}

			}
		}

		//値を既存の値をずらして値をセットする。
		public static void setManualValue(float v, StateValueData svd)
		{
			// Keeps the previous value in realPos[1], so getManualBeforeValue returns the value
			// before the latest one.
			svd.manualFlag = true;
			svd.realPos[1] = svd.realPos[0];
			svd.realPos[0] = v;
		}

		public static float getManualBeforeValue(StateValueData svd)
		{
			return svd.realPos[1];
		}

		public void copy(StateValue v)
		{
			// Copies from this object into v. rand and the buffer are not copied, and all
			// POINT_SIZE points are copied into v's existing objects.
			v.mode = this.mode;
			v.now = this.now;
			v.interval = this.interval;

			//manual設定
			v.manualMode = this.manualMode;
			v.startVal = this.startVal;
			v.startRand = this.startRand;
			v.startRealVal = this.startRealVal;
			v.middleVal = this.middleVal;
			v.middleRand = this.middleRand;
			v.middleRealVal = this.middleRealVal;
			v.endVal = this.endVal;
			v.endRand = this.endRand;
			v.endRealVal = this.endRealVal;
			v.middleFlag = this.middleFlag;
			v.randFlag = this.randFlag;
			v.addVal = this.addVal;
			v.frame = this.frame;

			//basic設置
			v.initPos = this.initPos;
			v.speed = this.speed;
			v.acceleration = this.acceleration;
			v.limitSpeed = this.limitSpeed;
			v.limitSpeedFlag = this.limitSpeedFlag;

			//point設定
			v.pointListUseMax = this.pointListUseMax;

			for (int i = 0; i < this.pointList.Length; i++)
			{
				this.pointList[i].copy(v.pointList[i]);
			}
		}

	}

	/// <summary>
	/// One keyed point: pos plus an optional random spread randVal, resolved into realPos by a
	/// reset. splineRot, in degrees, and splinePow give its Bezier control vector.
	/// </summary>
	[System.SerializableAttribute()]
	public class CurvePoint
	{

		//点の補間モード
		public const int FIX = 0;
		public const int LINEAR = 1;
		public const int SPLINE = 2;

		public float time;
		public float pos;
		public int mode;
		public float randVal;
		public float realPos;
		public float splineRot;
		public float splinePow;


		/// <summary>
		/// Copies from this point into c.
		/// </summary>
		public void copy(CurvePoint c)
		{
			c.time = this.time;
			c.pos = this.pos;
			c.mode = this.mode;
			c.randVal = this.randVal;
			c.realPos = this.realPos;
			c.splineRot = this.splineRot;
			c.splinePow = this.splinePow;
		}

	}

	/// <summary>
	/// Per-user resolved values: one slot per point in POINT mode, or start, middle and end in
	/// slots 0–2 in MANUAL mode. manualFlag marks values set with setManualValue.
	/// </summary>
	[System.SerializableAttribute()]
	public class StateValueData
	{
		public bool manualFlag;
		public float[] realPos = new float[StateValue.POINT_SIZE];

	}
}
