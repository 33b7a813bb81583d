/*
 * Loads the stage script chosen by ShootingInfo's mode and stage as comma-separated lines, turns
 * each data row into a ScriptInfo and plays the rows back by frame. Numeric cells after the first
 * data row may be relative to the previous row. Entries are sorted by counter, and read(frame)
 * hands back the next entry once frame + initFrame equals its counter; a debug row sets where
 * playback starts, with initFrame shifting the caller's frame numbers to that point.
 */
namespace drarira.script
{

	public class GameScript
	{

		public System.Collections.Generic.List<ScriptInfo> list = new System.Collections.Generic.List<ScriptInfo>();

		/// <summary>
		/// Index of the entry read returns next.
		/// </summary>
		private int pointer;

		/// <summary>
		/// Frame at which that entry fires, or -1 once every entry has been returned.
		/// </summary>
		private int counter;

		private static char[] SEPARATER = new char[]
		{
			','
		};

		public int initFrame;

		public GameScript(Microsoft.Xna.Framework.Content.ContentManager contentManager)
		{
			string[] lines = contentManager.Load<string[]>("stage_" + drarira.shooting_info.ShootingInfo.mode + "_" + drarira.shooting_info.ShootingInfo.stage);
			this.pointer = 0;
			bool commentFlag = false;
			ScriptInfo befInfo = null;
			for (int i = 0; i < lines.Length; i++) {
				string line = lines[i];
				string[] cols = line.Split(GameScript.SEPARATER);
				if (commentFlag) {
					if (line.StartsWith("*/")) {
						commentFlag = false;
					}
				} else {
					if (line.StartsWith("/*")) {
						commentFlag = true;
					} else {
						// Rows with fewer than three columns, or whose first column is #, are
						// ignored; column 0 of a data row is not read, and fields start at column
						// 1.
						if (cols.Length > 2) {
							if (!(cols[0] == "#")) {
								// A debug row is not stored; it records the index the next stored
								// row will get, and with several debug rows the last one wins.
								if (cols[2] == "debug") {
									this.pointer = this.list.Count;
								} else {
									ScriptInfo info = new ScriptInfo();
									int col = 1;
									// A data row needs at least 46 columns, 35 named fields and 10
									// values after column 0, or cols[col++] throws
									// IndexOutOfRangeException. The first data row is read as
									// plain numbers; later rows go through the relative forms,
									// while text fields are copied as written.
									if (befInfo == null) {
										info.counter = GameScript.toInt(cols[col++]);
										info.div = cols[col++];
										info.id = cols[col++];
										info.imageId = cols[col++];
										info.x = GameScript.toInt(cols[col++]);
										info.y = GameScript.toInt(cols[col++]);
										info.d = GameScript.toInt(cols[col++]);
										info.turnD = GameScript.toInt(cols[col++]);
										info.curvePow = GameScript.toFloat(cols[col++]);
										info.a = GameScript.toFloat(cols[col++]);
										info.aLimit = GameScript.toFloat(cols[col++]);
										info.speed = GameScript.toFloat(cols[col++]);
										info.stopTime = GameScript.toInt(cols[col++]);
										info.stopingTime = GameScript.toInt(cols[col++]);
										info.turnA = GameScript.toFloat(cols[col++]);
										info.turnALimit = GameScript.toFloat(cols[col++]);
										info.turnSpeed = GameScript.toFloat(cols[col++]);
										info.bulletTime = GameScript.toInt(cols[col++]);
										info.danmakuDiv = cols[col++];
										info.bulletDiv = cols[col++];
										info.bulletColorR = GameScript.toInt(cols[col++]);
										info.bulletColorG = GameScript.toInt(cols[col++]);
										info.bulletColorB = GameScript.toInt(cols[col++]);
										info.bulletWait = GameScript.toInt(cols[col++]);
										info.bulletCount = GameScript.toInt(cols[col++]);
										info.bulletS = GameScript.toFloat(cols[col++]);
										info.bulletA = GameScript.toFloat(cols[col++]);
										info.bulletLimit = GameScript.toFloat(cols[col++]);
										info.hp = GameScript.toInt(cols[col++]);
										info.stoneLevel = GameScript.toInt(cols[col++]);
										info.itemDiv = cols[col++];
										info.score = GameScript.toInt(cols[col++]);
										info.elementPow = GameScript.toFloat(cols[col++]);
										info.soundMode = cols[col++];
										info.soundLoop = GameScript.toInt(cols[col++]);
										for (int j = 0; j < 10; j++) {
											info.val[j] = GameScript.toFloat(cols[col++]);
										}
									} else {
										info.counter = GameScript.toInt(cols[col++], befInfo.counter);
										info.div = cols[col++];
										info.id = cols[col++];
										info.imageId = cols[col++];
										info.x = GameScript.toInt(cols[col++], befInfo.x);
										info.y = GameScript.toInt(cols[col++], befInfo.y);
										info.d = GameScript.toInt(cols[col++], befInfo.d);
										info.turnD = GameScript.toInt(cols[col++], befInfo.turnD);
										info.curvePow = GameScript.toFloat(cols[col++], befInfo.curvePow);
										info.a = GameScript.toFloat(cols[col++], befInfo.a);
										info.aLimit = GameScript.toFloat(cols[col++], befInfo.aLimit);
										info.speed = GameScript.toFloat(cols[col++], befInfo.speed);
										info.stopTime = GameScript.toInt(cols[col++], befInfo.stopTime);
										info.stopingTime = GameScript.toInt(cols[col++], befInfo.stopingTime);
										info.turnA = GameScript.toFloat(cols[col++], befInfo.turnA);
										info.turnALimit = GameScript.toFloat(cols[col++], befInfo.turnALimit);
										info.turnSpeed = GameScript.toFloat(cols[col++], befInfo.turnSpeed);
										info.bulletTime = GameScript.toInt(cols[col++], befInfo.bulletTime);
										info.danmakuDiv = cols[col++];
										info.bulletDiv = cols[col++];
										info.bulletColorR = GameScript.toInt(cols[col++], befInfo.bulletColorR);
										info.bulletColorG = GameScript.toInt(cols[col++], befInfo.bulletColorG);
										info.bulletColorB = GameScript.toInt(cols[col++], befInfo.bulletColorB);
										info.bulletWait = GameScript.toInt(cols[col++], befInfo.bulletWait);
										info.bulletCount = GameScript.toInt(cols[col++], befInfo.bulletCount);
										info.bulletS = GameScript.toFloat(cols[col++], befInfo.bulletS);
										info.bulletA = GameScript.toFloat(cols[col++], befInfo.bulletA);
										info.bulletLimit = GameScript.toFloat(cols[col++], befInfo.bulletLimit);
										info.hp = GameScript.toInt(cols[col++], befInfo.hp);
										info.stoneLevel = GameScript.toInt(cols[col++],befInfo.stoneLevel);
										info.itemDiv = cols[col++];
										info.score = GameScript.toInt(cols[col++], befInfo.score);
										info.elementPow = GameScript.toFloat(cols[col++], befInfo.elementPow);
										info.soundMode = cols[col++];
										info.soundLoop = GameScript.toInt(cols[col++], befInfo.soundLoop);
										for (int j = 0; j < 10; j++) {
											info.val[j] = GameScript.toFloat(cols[col++], befInfo.val[j]);
										}
									}
									this.list.Add(info);
									befInfo = info;
								}
							}
						}
					}
				}
			}
			// Both values come from the entry at pointer in file order, before the sort below;
			// initFrame stays 0 without a debug row or with one before every data row.
			this.initFrame = ((this.pointer != 0 && this.list.Count > this.pointer) ? this.list[this.pointer].counter : 0);
			this.counter = ((this.list.Count <= this.pointer) ? -1 : this.list[this.pointer].counter);
			// List.Sort is not stable, so rows with equal counters may not keep their file order.
			this.list.Sort((ScriptInfo x, ScriptInfo y) => x.counter - y.counter);
			// Moves pointer to the first sorted entry whose counter equals initFrame, so playback
			// starts at the debug point.
			if (this.initFrame != 0) {
				for (int k = 0; k < this.list.Count; k++) {
					if (this.list[k].counter == this.initFrame) {
						this.pointer = k;
						break;
					}
				}
			}
		}

		public ScriptInfo read(int frame)
		{
			// Only equality is tested and at most one entry comes out per call, so all entries of
			// a frame are returned only if read is called again with the same frame until it gives
			// null; e.g. with initFrame 600, counter 650 fires at frame 50.
			if (this.counter == frame + this.initFrame) {
				int result = this.pointer;
				this.pointer++;
				if (this.pointer == this.list.Count) {
					this.counter = -1;
				} else {
					this.counter = this.list[this.pointer].counter;
				}
				return this.list[result];
			}
			return null;
		}

		/// <summary>
		/// int.TryParse yields 0 on failure, so empty or non-numeric cells read as 0.
		/// </summary>
		private static int toInt(string s)
		{
			int result;
			int.TryParse(s, out result);
			return result;
		}

		/// <summary>
		/// float.TryParse uses the current culture, so the decimal separator follows system
		/// settings; unparsable cells give 0.
		/// </summary>
		private static float toFloat(string s)
		{
			float result;
			float.TryParse(s, out result);
			return result;
		}

		/// <summary>
		/// Relative forms with previous value 100: a20 gives 120, m20 gives 80, s gives 100
		/// whatever follows it, and 30 gives 30; a prefix without a valid number after it adds or
		/// subtracts 0.
		/// </summary>
		private static int toInt(string s, int bi)
		{
			int result;
			if (s.StartsWith("a")) {
				int.TryParse(s.Substring(1), out result);
				result += bi;
			} else {
				if (s.StartsWith("m")) {
					int.TryParse(s.Substring(1), out result);
					result = bi - result;
				} else {
					if (s.StartsWith("s")) {
						result = bi;
					} else {
						int.TryParse(s, out result);
					}
				}
			}
			return result;
		}

		private static float toFloat(string s, float bf)
		{
			float result;
			if (s.StartsWith("a")) {
				float.TryParse(s.Substring(1), out result);
				result += bf;
			} else {
				if (s.StartsWith("m")) {
					float.TryParse(s.Substring(1), out result);
					result = bf - result;
				} else {
					if (s.StartsWith("s")) {
						result = bf;
					} else {
						float.TryParse(s, out result);
					}
				}
			}
			return result;
		}
	}
}
