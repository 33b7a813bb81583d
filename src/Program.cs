using System;
namespace drarira.game_object
{

	public class EnemyLevelManager
	{
		public static void time()
		{
		}

		public static void burstZako()
		{
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate / 10f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 1f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void stopMagic()
		{
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate * 5f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 20f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void attackHacking()
		{
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate / 10f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 1f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void elementField()
		{
		}

		public static void burstBoss()
		{
		}

		public static void burstMiddleBoss()
		{
		}

		public static void noBomb()
		{
		}

		public static void noMiss()
		{
		}

		public static void miss()
		{
			drarira.shooting_info.ShootingInfo.rankVal += (drarira.shooting_info.ShootingInfo.rankRate - 100f) * 100f;
			drarira.shooting_info.ShootingInfo.rankRate -= 100f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void gameOver()
		{
		}

		public static void bomb()
		{
			drarira.shooting_info.ShootingInfo.rankVal += (drarira.shooting_info.ShootingInfo.rankRate - 100f) * 10f;
			drarira.shooting_info.ShootingInfo.rankRate -= 10f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void passedBoss()
		{
		}

		public static void passedMiddleBoss()
		{
		}
	}
}

namespace drarira.image
{

	public class GameImage
	{

		public float d;

		public string id;

		public GameImage.ImageDiv div;

		public int animeNo;

		public int frame;

		public byte r = 255;

		public byte g = 255;

		public byte b = 255;

		public float x;

		public float y;

		public bool addMode;

	    public float width;

        public float height;

		public Microsoft.Xna.Framework.Vector2 s = new Microsoft.Xna.Framework.Vector2(1f, 1f);

		public byte a = 255;

		public string msg;

		public GameImage.Anchor anchor;

		// hikaru の animeNo (Content/anime/animation_conf.xml)
		public const int INDEX_ANIME_C = 0;

		public const int INDEX_ANIME_LSMALL = 1;

		public const int INDEX_ANIME_L = 2;

		public const int INDEX_ANIME_RSMALL = 3;

		public const int INDEX_ANIME_R = 4;

        public GameImage()
        {
        }

		public void init(string id, GameImage.ImageDiv div, int animeNo)
		{
			this.id = id;
			this.div = div;
			this.animeNo = animeNo;
			this.d = 0f;
			this.s.X = this.s.Y = 1f;
			this.frame = 0;
			this.a = 255;
			this.r = 255;
			this.g = 255;
			this.b = 255;
			this.addMode = false;
			this.x = 0f;
			this.y = 0f;
			this.anchor = GameImage.Anchor.Center;
			if (div == GameImage.ImageDiv.Animation) {
				drarira.animation.AnimationImageData image = drarira.canvas.GameManager.animationManager.getImage(id, animeNo, 0);
				this.width = (float)image.w;
				this.height = (float)image.h;
				return;
			}
			if (div == GameImage.ImageDiv.AnimationImage) {
				drarira.animation.AnimationImageData animationImageData = drarira.canvas.GameManager.animationManager.imageList[id];
				this.width = (float)animationImageData.w;
				this.height = (float)animationImageData.h;
				return;
			}
			if (div == GameImage.ImageDiv.Image) {
				Microsoft.Xna.Framework.Graphics.Texture2D texture = drarira.xna_component.ResourceManager.getInstance().getTexture(id);
				this.width = (float)texture.Width;
				this.height = (float)texture.Height;
			}
		}

		public void scale(float s)
		{
            this.s = new Microsoft.Xna.Framework.Vector2(s, s);
		}

		public void scale(float sx, float sy)
		{
            this.s = new Microsoft.Xna.Framework.Vector2(sx, sy);
		}

		public void color(byte r, byte g, byte b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public enum ImageDiv
		{
			Animation,
			AnimationImage,
			Image,
			Msg
		}

		public enum Anchor
		{
			Left,
			Center,
			Right
		}
	}
}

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

		public float[] val = new float[10];
	}
}

namespace drarira.effect
{
	public class EffectManager
	{
		private const int CHACE_SIZE = 50000;

		private static System.Collections.Generic.Dictionary<string, EffectRootTemplate> effectRootTemplateList = new System.Collections.Generic.Dictionary<string, EffectRootTemplate>();

		public static System.Collections.Generic.List<EffectData> effectList = new System.Collections.Generic.List<EffectData>();

		public static System.Collections.Generic.List<VertexEffectManager> vertexEffectManagerList = new System.Collections.Generic.List<VertexEffectManager>();

		public static System.Random rand = new System.Random();

		public static drarira.animation.AnimationManager animationManager;

		public static int effectCount = 0;

		public static int drawCount = 0;

		public static int vertexCount = 0;

		public static float offsetX = 0f;

		public static float offsetY = 0f;

		private static System.Type[] serializerTypes = new System.Type[]
		{
			typeof(EffectPointEmitterTemplate),
			typeof(EffectLineEmitterTemplate),
			typeof(EffectCircleEmitterTemplate),
			typeof(EffectBallEmitterTemplate),
			typeof(EffectDrawParticleTemplate),
			typeof(EffectDrawRingTemplate),
			typeof(EffectDrawBallTemplate),
			typeof(EffectDrawRayTemplate),
			typeof(EffectDrawThunderTemplate),
			typeof(EffectFieldGoalTemplate),
			typeof(EffectFieldWindTemplate),
		};

		private static bool chaceFirst = true;

		private static System.Collections.Generic.List<EffectData> instanceList = new System.Collections.Generic.List<EffectData>();

		private static System.Collections.Generic.Stack<EffectData> cache = new System.Collections.Generic.Stack<EffectData>();

		private static int nextUID = 1;

		public static void init()
		{
			EffectManager.nextUID = 1;
			if (EffectManager.chaceFirst) {
				for (int i = 0; i < 50000; i++) {
					EffectData effectData = new EffectData();
					effectData.address = i;
					EffectManager.instanceList.Add(effectData);
					EffectManager.cache.Push(effectData);
				}
				EffectManager.chaceFirst = false;
			}
			System.GC.Collect();
		}

		public static EffectHandle effect(string name, float x, float y, float z, Microsoft.Xna.Framework.Vector3 rotate, drarira.game_object.GameObjectHandle target)
		{
			EffectRootTemplate effectRootTemplate = EffectManager.effectRootTemplateList[name];
			EffectData item = effectRootTemplate.createRoot(x, y, z, rotate, target);
			EffectManager.effectList.Add(item);
			return item.getHandle();
		}

		public static void regist(EffectRootTemplate effectRoot)
		{
			if (EffectManager.effectRootTemplateList.ContainsKey(effectRoot.name)) {
				EffectManager.effectRootTemplateList.Remove(effectRoot.name);
			}
			EffectManager.effectRootTemplateList.Add(effectRoot.name, effectRoot);
		}

		public static void action()
		{
			EffectManager.effectCount = 0;
			EffectManager.drawCount = 0;
			EffectManager.vertexCount = 0;
			for (int i = 0; i < EffectManager.effectList.Count; i++) {
				EffectData effectData = EffectManager.effectList[i];
				if (!effectData.action()) {
					effectData.release();
					EffectManager.effectList.RemoveAt(i);
					i--;
				}
			}
		}

		public static void addVertexEffectManager(VertexEffectManager vertexEffectManager)
		{
			EffectManager.vertexEffectManagerList.Add(vertexEffectManager);
		}

		public static void paint()
		{
			foreach (EffectData current in EffectManager.effectList) {
				current.paint();
			}
		}

		public static void offset(float x, float y)
		{
			EffectManager.offsetX = x;
			EffectManager.offsetY = y;
		}

		public static EffectData createEffectData()
		{
			EffectData effectData;
			if (EffectManager.cache.Count != 0) {
				effectData = EffectManager.cache.Pop();
			} else {
				effectData = new EffectData();
				effectData.address = EffectManager.instanceList.Count;
				EffectManager.instanceList.Add(effectData);
				System.Console.WriteLine("WARNING EFFECT!! : [" + EffectManager.instanceList.Count + "]");
			}
			effectData.liveFlag = true;
			effectData.uid = EffectManager.nextUID++;
			return effectData;
		}

		public static void releaseEffectData(EffectData data)
		{
			data.liveFlag = false;
			EffectManager.cache.Push(data);
		}

		public static EffectData getEffectData(EffectHandle handle)
		{
			if (handle.uid == 0) {
				return null;
			}
			EffectData effectData = EffectManager.instanceList[handle.address];
			if (!effectData.liveFlag || effectData.uid != handle.uid) {
				return null;
			}
			return effectData;
		}

		public static void save(EffectRootTemplate root, string path, drarira.util.VeldariaRandom rand)
		{
			EffectManager.recursiveParentDel(root);
			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(EffectRootTemplate), EffectManager.serializerTypes);
			System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create);
			xmlSerializer.Serialize(fileStream, root);
			fileStream.Close();
			EffectManager.recursiveParentSet(root, rand);
		}

		public static EffectRootTemplate load(string path, drarira.util.VeldariaRandom rand)
		{
			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(EffectRootTemplate), EffectManager.serializerTypes);
			System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open);
			EffectRootTemplate effectRootTemplate = (EffectRootTemplate)xmlSerializer.Deserialize(fileStream);
			fileStream.Close();
			EffectManager.recursiveParentSet(effectRootTemplate, rand);
			return effectRootTemplate;
		}

		private static void recursiveParentDel(EffectTemplateNode node)
		{
			for (int i = 0; i < node.childList.Count; i++) {
				node.childList[i].parent = null;
				EffectManager.recursiveParentDel(node.childList[i]);
			}
			for (int j = 0; j < node.fieldList.Count; j++) {
				node.fieldList[j].parent = null;
				EffectManager.recursiveParentDel(node.fieldList[j]);
			}
		}

		private static void recursiveParentSet(EffectTemplateNode node, drarira.util.VeldariaRandom rand)
		{
			System.Type type = node.GetType();
			System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			System.Reflection.FieldInfo[] array = fields;
			for (int i = 0; i < array.Length; i++) {
				System.Reflection.FieldInfo fieldInfo = array[i];
				if (fieldInfo.FieldType == typeof(drarira.util.StateValue)) {
					drarira.util.StateValue stateValue = (drarira.util.StateValue)fieldInfo.GetValue(node);
					stateValue.rand = rand;
				}
			}
			for (int j = 0; j < node.childList.Count; j++) {
				node.childList[j].parent = node;
				EffectManager.recursiveParentSet(node.childList[j], rand);
			}
			for (int k = 0; k < node.fieldList.Count; k++) {
				node.fieldList[k].parent = node;
				EffectManager.recursiveParentSet(node.fieldList[k], rand);
			}
		}

		public static void deleteAll(int fadeOut)
		{
			for (int i = 0; i < EffectManager.effectList.Count; i++) {
				EffectData effectData = EffectManager.effectList[i];
				effectData.instance.delete(effectData, fadeOut);
				EffectManager.effectList.Remove(effectData);
				effectData.release();
				i--;
			}
			if (fadeOut == 0) {
				EffectManager.effectList.Clear();
			}
		}
	}

	public struct EffectHandle
	{
		public delegate void ManualAction(EffectData data);

		public static EffectHandle Null = new EffectHandle(0, 0);

		public int uid;

		public int address;

		public EffectHandle(int uid, int address)
		{
			this.uid = uid;
			this.address = address;
		}

		public void rotate(float x, float y, float z)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				effectData.effectRotate = new Microsoft.Xna.Framework.Vector3(x, y, z);
			}
		}

		public void rotateAdd(float x, float y, float z)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				effectData.effectRotate.X += x;
				effectData.effectRotate.Y += y;
				effectData.effectRotate.Z += z;
			}
		}

		public void setGoal(float x, float y, float z)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null && effectData.goal != null) {
				effectData.goal.nowPos = new Microsoft.Xna.Framework.Vector3(x, y, z);
			}
		}

		public int getTime()
		{
			return 100;
		}

		public void delete(int fadeOutTime)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				effectData.instance.delete(effectData, fadeOutTime);
				if (fadeOutTime == 0) {
					EffectManager.effectList.Remove(effectData);
					effectData.release();
				}
			}
		}

		public void setManualAction(string name, EffectHandle.ManualAction action)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				EffectHandle.recursiveManualAction(effectData, name, action, true);
			}
		}

		public void setManualActionAll(string name, EffectHandle.ManualAction action)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				EffectHandle.recursiveManualAction(effectData, name, action, false);
			}
		}

		private static bool recursiveManualAction(EffectData data, string name, EffectHandle.ManualAction action, bool singleFlag)
		{
			for (int i = 0; i < data.childList.Count; i++) {
				if (data.childList[i].instance.name == name) {
					action(data.childList[i]);
					if (singleFlag) {
						return true;
					}
				}
				if (EffectHandle.recursiveManualAction(data.childList[i], name, action, singleFlag)) {
					return true;
				}
			}
			return false;
		}
	}
}
