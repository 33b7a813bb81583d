using System;

namespace drarira.script
{

	public class GameScript
	{

		public System.Collections.Generic.List<ScriptInfo> list = new System.Collections.Generic.List<ScriptInfo>();

		private int pointer;

		private int counter;

		private static char[] SEPARATER = new char[]
		{
			','
		};

		public int initFrame;

		public GameScript(Microsoft.Xna.Framework.Content.ContentManager contentManager)
		{
			string str = "stage_" + drarira.shooting_info.ShootingInfo.mode + "_" + drarira.shooting_info.ShootingInfo.stage;
			string[] array = contentManager.Load<string[]>(str);
			this.pointer = 0;
			bool flag = false;
			ScriptInfo scriptInfo = null;
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++) {
				string text = array2[i];
				string[] array3 = text.Split(GameScript.SEPARATER);
				if (flag) {
					if (text.StartsWith("*/")) {
						flag = false;
					}
				} else {
					if (text.StartsWith("/*")) {
						flag = true;
					} else {
						if (array3.Length > 2) {
							if (!(array3[0] == "#")) {
								if (array3[2] == "debug") {
									this.pointer = this.list.Count;
								} else {
									ScriptInfo scriptInfo2 = new ScriptInfo();
									int num = 1;
									if (scriptInfo == null) {
										scriptInfo2.counter = GameScript.toInt(array3[num++]);
										scriptInfo2.div = array3[num++];
										scriptInfo2.id = array3[num++];
										scriptInfo2.imageId = array3[num++];
										scriptInfo2.x = GameScript.toInt(array3[num++]);
										scriptInfo2.y = GameScript.toInt(array3[num++]);
										scriptInfo2.d = GameScript.toInt(array3[num++]);
										scriptInfo2.turnD = GameScript.toInt(array3[num++]);
										scriptInfo2.curvePow = GameScript.toFloat(array3[num++]);
										scriptInfo2.a = GameScript.toFloat(array3[num++]);
										scriptInfo2.aLimit = GameScript.toFloat(array3[num++]);
										scriptInfo2.speed = GameScript.toFloat(array3[num++]);
										scriptInfo2.stopTime = GameScript.toInt(array3[num++]);
										scriptInfo2.stopingTime = GameScript.toInt(array3[num++]);
										scriptInfo2.turnA = GameScript.toFloat(array3[num++]);
										scriptInfo2.turnALimit = GameScript.toFloat(array3[num++]);
										scriptInfo2.turnSpeed = GameScript.toFloat(array3[num++]);
										scriptInfo2.bulletTime = GameScript.toInt(array3[num++]);
										scriptInfo2.danmakuDiv = array3[num++];
										scriptInfo2.bulletDiv = array3[num++];
										scriptInfo2.bulletColorR = GameScript.toInt(array3[num++]);
										scriptInfo2.bulletColorG = GameScript.toInt(array3[num++]);
										scriptInfo2.bulletColorB = GameScript.toInt(array3[num++]);
										scriptInfo2.bulletWait = GameScript.toInt(array3[num++]);
										scriptInfo2.bulletCount = GameScript.toInt(array3[num++]);
										scriptInfo2.bulletS = GameScript.toFloat(array3[num++]);
										scriptInfo2.bulletA = GameScript.toFloat(array3[num++]);
										scriptInfo2.bulletLimit = GameScript.toFloat(array3[num++]);
										scriptInfo2.hp = GameScript.toInt(array3[num++]);
										scriptInfo2.stoneLevel = GameScript.toInt(array3[num++]);
										scriptInfo2.itemDiv = array3[num++];
										scriptInfo2.score = GameScript.toInt(array3[num++]);
										scriptInfo2.elementPow = GameScript.toFloat(array3[num++]);
										scriptInfo2.soundMode = array3[num++];
										scriptInfo2.soundLoop = GameScript.toInt(array3[num++]);
										for (int j = 0; j < 10; j++) {
											scriptInfo2.val[j] = GameScript.toFloat(array3[num++]);
										}
									} else {
										scriptInfo2.counter = GameScript.toInt(array3[num++], scriptInfo.counter);
										scriptInfo2.div = array3[num++];
										scriptInfo2.id = array3[num++];
										scriptInfo2.imageId = array3[num++];
										scriptInfo2.x = GameScript.toInt(array3[num++], scriptInfo.x);
										scriptInfo2.y = GameScript.toInt(array3[num++], scriptInfo.y);
										scriptInfo2.d = GameScript.toInt(array3[num++], scriptInfo.d);
										scriptInfo2.turnD = GameScript.toInt(array3[num++], scriptInfo.turnD);
										scriptInfo2.curvePow = GameScript.toFloat(array3[num++], scriptInfo.curvePow);
										scriptInfo2.a = GameScript.toFloat(array3[num++], scriptInfo.a);
										scriptInfo2.aLimit = GameScript.toFloat(array3[num++], scriptInfo.aLimit);
										scriptInfo2.speed = GameScript.toFloat(array3[num++], scriptInfo.speed);
										scriptInfo2.stopTime = GameScript.toInt(array3[num++], scriptInfo.stopTime);
										scriptInfo2.stopingTime = GameScript.toInt(array3[num++], scriptInfo.stopingTime);
										scriptInfo2.turnA = GameScript.toFloat(array3[num++], scriptInfo.turnA);
										scriptInfo2.turnALimit = GameScript.toFloat(array3[num++], scriptInfo.turnALimit);
										scriptInfo2.turnSpeed = GameScript.toFloat(array3[num++], scriptInfo.turnSpeed);
										scriptInfo2.bulletTime = GameScript.toInt(array3[num++], scriptInfo.bulletTime);
										scriptInfo2.danmakuDiv = array3[num++];
										scriptInfo2.bulletDiv = array3[num++];
										scriptInfo2.bulletColorR = GameScript.toInt(array3[num++], scriptInfo.bulletColorR);
										scriptInfo2.bulletColorG = GameScript.toInt(array3[num++], scriptInfo.bulletColorG);
										scriptInfo2.bulletColorB = GameScript.toInt(array3[num++], scriptInfo.bulletColorB);
										scriptInfo2.bulletWait = GameScript.toInt(array3[num++], scriptInfo.bulletWait);
										scriptInfo2.bulletCount = GameScript.toInt(array3[num++], scriptInfo.bulletCount);
										scriptInfo2.bulletS = GameScript.toFloat(array3[num++], scriptInfo.bulletS);
										scriptInfo2.bulletA = GameScript.toFloat(array3[num++], scriptInfo.bulletA);
										scriptInfo2.bulletLimit = GameScript.toFloat(array3[num++], scriptInfo.bulletLimit);
										scriptInfo2.hp = GameScript.toInt(array3[num++], scriptInfo.hp);
										scriptInfo2.stoneLevel = GameScript.toInt(array3[num++],scriptInfo.stoneLevel);
										scriptInfo2.itemDiv = array3[num++];
										scriptInfo2.score = GameScript.toInt(array3[num++], scriptInfo.score);
										scriptInfo2.elementPow = GameScript.toFloat(array3[num++], scriptInfo.elementPow);
										scriptInfo2.soundMode = array3[num++];
										scriptInfo2.soundLoop = GameScript.toInt(array3[num++], scriptInfo.soundLoop);
										for (int j = 0; j < 10; j++) {
											scriptInfo2.val[j] = GameScript.toFloat(array3[num++], scriptInfo.val[j]);
										}
									}
									this.list.Add(scriptInfo2);
									scriptInfo = scriptInfo2;
								}
							}
						}
					}
				}
			}
			this.initFrame = ((this.pointer != 0 && this.list.Count > this.pointer) ? this.list[this.pointer].counter : 0);
			this.counter = ((this.list.Count <= this.pointer) ? -1 : this.list[this.pointer].counter);
			this.list.Sort((ScriptInfo x, ScriptInfo y) => x.counter - y.counter);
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

		private static int toInt(string s)
		{
			int result;
			int.TryParse(s, out result);
			return result;
		}

		private static float toFloat(string s)
		{
			float result;
			float.TryParse(s, out result);
			return result;
		}

		private static int toInt(string s, int bi)
		{
			int num;
			if (s.StartsWith("a")) {
				int.TryParse(s.Substring(1), out num);
				num += bi;
			} else {
				if (s.StartsWith("m")) {
					int.TryParse(s.Substring(1), out num);
					num = bi - num;
				} else {
					if (s.StartsWith("s")) {
						num = bi;
					} else {
						int.TryParse(s, out num);
					}
				}
			}
			return num;
		}

		private static float toFloat(string s, float bf)
		{
			float num;
			if (s.StartsWith("a")) {
				float.TryParse(s.Substring(1), out num);
				num += bf;
			} else {
				if (s.StartsWith("m")) {
					float.TryParse(s.Substring(1), out num);
					num = bf - num;
				} else {
					if (s.StartsWith("s")) {
						num = bf;
					} else {
						float.TryParse(s, out num);
					}
				}
			}
			return num;
		}
	}
}
