/*
 * Keeps every effect instance in one preallocated pool and drives the live ones each frame.
 * effect() builds an EffectData from a template registered with regist() and appends it to
 * effectList. action() updates that list and drops entries whose own action returns false, and
 * paint() draws what remains. Callers hold an EffectHandle (uid plus address), which getEffectData
 * checks against the pooled slot, so a handle to a released or reused slot yields null. save and
 * load move template trees to and from XML, cutting parent links before writing and restoring
 * them, with the random source, afterwards.
 */
namespace drarira.effect
{
	public class EffectManager
	{
		/// <summary>
		/// Number of EffectData objects the first init() preallocates; more are made on demand when
		/// cache is empty.
		/// </summary>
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

		/// <summary>
		/// Given to XmlSerializer as extra types so the concrete template subclasses inside a tree
		/// can be written and read back; a subclass absent from this list cannot be serialized.
		/// </summary>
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

		/// <summary>
		/// Makes the preallocation in init run once, while nextUID is reset on every call.
		/// </summary>
		private static bool chaceFirst = true;

		/// <summary>
		/// Every EffectData ever created, indexed by its address, so a handle's address finds its
		/// slot directly.
		/// </summary>
		private static System.Collections.Generic.List<EffectData> instanceList = new System.Collections.Generic.List<EffectData>();

		private static System.Collections.Generic.Stack<EffectData> cache = new System.Collections.Generic.Stack<EffectData>();

		/// <summary>
		/// Starts at 1 because uid 0 marks EffectHandle.Null.
		/// </summary>
		private static int nextUID = 1;

		public static void init()
		{
			EffectManager.nextUID = 1;
			if (EffectManager.chaceFirst) {
				for (int i = 0; i < CHACE_SIZE; i++) {
					EffectData effectData = new EffectData();
					// address equals the index in instanceList; createEffectData keeps the same
					// rule for objects made later.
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
			// Throws KeyNotFoundException for a name never registered.
			EffectData item = EffectManager.effectRootTemplateList[name].createRoot(x, y, z, rotate, target);
			EffectManager.effectList.Add(item);
			return item.getHandle();
		}

		public static void regist(EffectRootTemplate effectRoot)
		{
			// Registering an existing name replaces the previous template.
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
					// RemoveAt shifts the next effect into slot i, so i steps back to avoid
					// skipping it.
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
			// This is a foreach, so effectList must not be added to or removed from during paint,
			// or the enumerator throws InvalidOperationException.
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
			// When the pool is empty, a new object is appended with address equal to its index,
			// and the new pool size is printed as a warning.
			if (EffectManager.cache.Count != 0) {
				effectData = EffectManager.cache.Pop();
			} else {
				effectData = new EffectData();
				effectData.address = EffectManager.instanceList.Count;
				EffectManager.instanceList.Add(effectData);
				System.Console.WriteLine("WARNING EFFECT!! : [" + EffectManager.instanceList.Count + "]");
			}
			effectData.liveFlag = true;
			// A fresh uid on every reuse means a handle taken before the slot was released no
			// longer matches.
			effectData.uid = EffectManager.nextUID++;
			return effectData;
		}

		public static void releaseEffectData(EffectData data)
		{
			// The object stays in instanceList; the cleared liveFlag is what makes getEffectData
			// reject old handles.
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
			// Parent fields point back up the tree, and XmlSerializer cannot write such cycles, so
			// they are cleared first and restored afterwards.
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
			// Parent links are not in the XML, so they are rebuilt here, and each StateValue field
			// gets the given random source.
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
			// Only public instance fields declared exactly as StateValue are touched; a field
			// declared as a subclass or as object is skipped.
			System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			for (int i = 0; i < fields.Length; i++) {
				System.Reflection.FieldInfo fieldInfo = fields[i];
				if (fieldInfo.FieldType == typeof(drarira.util.StateValue)) {
					drarira.util.StateValue stateValue = (drarira.util.StateValue)fieldInfo.GetValue(node);
					stateValue.rand = rand;
				}
			}
			// Both childList and fieldList are walked, so field nodes get parents just as child
			// nodes do.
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
				// Unlike EffectHandle.delete, this removes and releases every effect whatever
				// fadeOut is.
				effectData.instance.delete(effectData, fadeOut);
				// Remove takes the first occurrence, which is the one at index i, so stepping i
				// back keeps the walk on the next effect.
				EffectManager.effectList.Remove(effectData);
				effectData.release();
				i--;
			}
			if (fadeOut == 0) {
				EffectManager.effectList.Clear();
			}
		}
	}

	/// <summary>
	/// A value-type reference to a pooled EffectData. Each method resolves it through getEffectData
	/// and does nothing on null, which is what Null (uid 0) always gets.
	/// </summary>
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
			// Returns the constant 100 whatever the effect.
			return 100;
		}

		public void delete(int fadeOutTime)
		{
			EffectData effectData = EffectManager.getEffectData(this);
			if (effectData != null) {
				effectData.instance.delete(effectData, fadeOutTime);
				// With a nonzero time, the effect stays in effectList and leaves it only when
				// action() sees its action return false.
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

		/// <summary>
		/// Walks descendants depth first, comparing instance.name, and never checks the starting
		/// effect's own name. With singleFlag true, the first match ends the whole search through
		/// the true return. With false, no call returns true, so every match in the tree gets the
		/// action.
		/// </summary>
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
