/*
 * Builds and animates a 3D scrolling background for a shooting stage, drives scripted camera moves
 * and a timed white flash, and runs billboard particle emitters. init loads the stage's content,
 * configures the ground planes and resets emitter state, and must run before update or paint.
 * update runs once per frame: it reacts to an id passed through fook, steps the active camera
 * routine, advances planes and models, and starts, emits and retires emitters whose start frame is
 * reached. paint then draws the far planes, the models, the near planes and the flash overlay from
 * the same shared state. debugSkip replays update for a span of frames, and release returns pooled
 * billboards and clears the loaded content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using drarira.util;
using drarira.canvas;
using drarira.script;
using drarira.posteffect;
using drarira.shooting_info;
using drarira.effect;
using drarira.game_object;
using drarira.graphics;

namespace drarira.stage{
	/// <summary>
	/// Keeps all background state for one stage at a time; the billboard pool persists across init
	/// and release calls while the other lists are rebuilt per stage.
	/// </summary>
	public class StageManager{

		/// <summary>
		/// Emitter definitions, which init sorts by start frame; nowPos indexes the next entry
		/// still to be activated.
		/// </summary>
		private List<StageInfo> stageInfoList = new List<StageInfo>();
		/// <summary>
		/// Emitters that have started and not yet finished, together with the billboards they still
		/// own.
		/// </summary>
		private List<StageInfo> activeStageInfoList = new List<StageInfo>();
		/// <summary>
		/// Meshes by name, looked up by the names stored in modelInfoList entries; a missing name
		/// throws when paint indexes it.
		/// </summary>
		private Dictionary<string, Model> modelList = new Dictionary<string,Model>();
		private int stage;
		private Random random = new Random();
		private VeldariaRandom svRand = new GameManager.OtherRandom();
		/// <summary>
		/// Textures for the plate emitters, keyed by the emitter's modelName and loaded once per
		/// name until release clears the map.
		/// </summary>
		private Dictionary<string, Texture2D> texMap = new Dictionary<string, Texture2D>();
		/// <summary>
		/// Number of BillboardInfo objects created once for the pool; emission draws from this pool
		/// and stops silently when it is empty.
		/// </summary>
		public const int CHACE_SIZE = 1000;
		private Camera camera;
		/// <summary>
		/// Index into stageInfoList of the next emitter to activate; it only moves forward during
		/// update.
		/// </summary>
		private int nowPos;
		/// <summary>
		/// Frame offset added to update's frame before comparing with emitter start counters;
		/// debugSkip sets it to the number of frames it replayed.
		/// </summary>
		private int initFrame;
		private BasicEffect basicEffect;
		/// <summary>
		/// Pool of reusable billboards: popped on emission and pushed back when a billboard expires
		/// or on release.
		/// </summary>
		private Stack<BillboardInfo> billboardCache;
		private VertexDeclaration vertexDeclaration;
		private FieldInfo fieldInfo1 = new FieldInfo();
		private FieldInfo fieldInfo2 = new FieldInfo();
		private FieldInfo fieldInfo3 = new FieldInfo();
		private FieldInfo fieldInfo4 = new FieldInfo();
		private FieldInfo fieldInfo5 = new FieldInfo();
		private Texture2D whiteTex;
		private List<ModelInfo> modelInfoList = new List<ModelInfo>();
		private int modelCounter;
		private float scrollSpeed;
		/// <summary>
		/// Id set by fook and read by the next stage-3 update, which then clears it so each id acts
		/// only once.
		/// </summary>
		private string fookID;
		private delegate bool CameraFunc();
		/// <summary>
		/// Camera routine that runs once per update until it returns true, after which it is
		/// dropped.
		/// </summary>
		private CameraFunc cameraFunc;
		/// <summary>
		/// 1 after the stage-3 init; cameraStage1MiddleBoss switches it to 2 when it finishes.
		/// </summary>
		private int stageMode = 0;
		/// <summary>
		/// Working values for the camera routines; each routine fills them on its first call, when
		/// cameraInit is true.
		/// </summary>
		float[] cameraFVal = new float[10];
		int[] cameraIVal = new int[10];
		bool cameraInit = false;
		private int whiteAlphaInCount;
		private int whiteAlphaOutCount;
		private int whiteAlphaStopCount;
		/// <summary>
		/// Frame counter of the white flash overlay; -1 means no flash, 0 or more counts through
		/// the out, stop and in phases.
		/// </summary>
		private int whiteAlphaCounter = -1;
		public BloomSettings bloomSetting;
		public EffectHandle effectHandle;
		private float s;
		private float s2;

		/// <summary>
		/// Prepares a stage: for stage 3 it sets the scroll speed, bloom and camera, clears the
		/// per-stage lists and configures the planes; for every stage it then sorts and resets the
		/// emitters and loads their textures.
		/// </summary>
		public void init(int stage, ContentManager content){
			this.stage = stage;
			modelCounter = 0;
			modelInfoList.Clear();
			whiteTex = content.Load<Texture2D>("white");

			// The pool is filled only on the first call, so billboards taken from it on later
			// stages are recycled rather than created again.
			if (billboardCache == null) {
				billboardCache = new Stack<BillboardInfo>();
				for (int i = 0; i < CHACE_SIZE; i++) {
					billboardCache.Push(new BillboardInfo());
				}
			}

			// ステージ３
			if (stage == 3) {
				scrollSpeed = 10;
				stageMode = 1;
				bloomSetting = BloomSettings.settings["background3"];
				// The stage-3 camera is placed at the origin looking toward (0, -160, 280), with a
				// 45 degree field of view, an 800 by 600 aspect and near and far distances of 10
				// and 20000.
				camera = new Camera(new Vector3(0, 0, 0), new Vector3(0, -160, 280), Vector3.Up, MathHelper.ToRadians(45), 800, 600, 10, 20000, false);
				stageInfoList.Clear();
				modelList.Clear();
				activeStageInfoList.Clear();

				nowPos = 0;
				fieldInfo1.useFlag = true;
				fieldInfo1.tex = content.Load<Texture2D>("setugen");
				fieldInfo1.pos = new Vector3(0, 2000, 0);
				fieldInfo1.rotate = new Vector3(90, 0, 0);
				fieldInfo1.alpha = 1;
				fieldInfo1.width = 15000;
				fieldInfo1.height = 25000;
				fieldInfo1.uLen = 15;
				fieldInfo1.vLen = 15;
				fieldInfo1.uScroll = new OldStateValue();
				fieldInfo1.vScroll = new OldStateValue();
				fieldInfo1.vScroll.startVal = 0;
				// With a scroll speed of 10 this is -(10 * 0.01) / 50 = -0.002, the rate at which
				// the ground texture scrolls along V.
				fieldInfo1.vScroll.a = -(scrollSpeed * 0.01f)/50;
				fieldInfo1.vScroll.div = OldStateValue.UNIFORM3;
				// 32 by 32 cells give paintField a grid of 2 * 32 * 32 + 4 * 32 = 2176 vertices
				// for this plane.
				fieldInfo1.divX = 32;
				fieldInfo1.divY = 32;
				fieldInfo1.waveCount = 1;
				fieldInfo1.wavePow = 1;
				fieldInfo1.waveSeed = 0;
				fieldInfo1.waveSeedAdd = 0;

				// Defined but switched off; paint draws this plane after the models only when
				// useFlag is later set to true.
				fieldInfo2.useFlag = false;
				fieldInfo2.tex = content.Load<Texture2D>("water-textures-2");
				fieldInfo2.pos = new Vector3(0, 600, 0);
				fieldInfo2.rotate = new Vector3(90, 0, 0);
				fieldInfo2.alpha = 0.4f;
				fieldInfo2.width = 15000;
				fieldInfo2.height = 25000;
				fieldInfo2.uLen = 15;
				fieldInfo2.vLen = 20;
				fieldInfo2.uScroll = new OldStateValue();
				fieldInfo2.vScroll = new OldStateValue();
				fieldInfo2.vScroll.startVal = 0;
				fieldInfo2.vScroll.a = -(scrollSpeed * 0.01f)/50;
				fieldInfo2.vScroll.div = OldStateValue.UNIFORM3;
				fieldInfo2.divX = 32;
				fieldInfo2.divY = 32;
				fieldInfo2.waveCount = 1;
				fieldInfo2.wavePow = 1;
				fieldInfo2.waveSeed = 0;
				fieldInfo2.waveSeedAdd = 0;

				fieldInfo4.useFlag = true;
				// Far backdrop standing upright (no rotation) at the far end of the map; paint
				// draws it first, and the mid-boss camera routine hides it.
				fieldInfo4.tex = content.Load<Texture2D>("sea05");
				fieldInfo4.pos = new Vector3(0, 1000, 12510);	// マップ奥端手前10000
				fieldInfo4.rotate = new Vector3(0, 0, 0);
				fieldInfo4.alpha = 1;
				fieldInfo4.width = 15000;
				fieldInfo4.height = 11000;
				// A single cell with uLen and vLen of 1 maps the texture once across the whole
				// backdrop without repeating it.
				fieldInfo4.uLen = 1;
				fieldInfo4.vLen = 1;
				fieldInfo4.uScroll = new OldStateValue();
				fieldInfo4.vScroll = new OldStateValue();
				fieldInfo4.divX = 1;
				fieldInfo4.divY = 1;
				fieldInfo4.waveCount = 1;
				fieldInfo4.wavePow = 1;
				fieldInfo4.waveSeed = 0;
				fieldInfo4.waveSeedAdd = 0;

				fieldInfo5.useFlag = false;
				fieldInfo5.tex = content.Load<Texture2D>("bgtest");
				fieldInfo5.pos = new Vector3(0, 0, 1);
				fieldInfo5.rotate = new Vector3(0, 0, 0);
				fieldInfo5.alpha = 0.1f;
				fieldInfo5.width = 15000;
				fieldInfo5.height = 10000;
				fieldInfo5.uLen = 100;
				fieldInfo5.vLen = 100;
				fieldInfo5.uScroll = new OldStateValue();
				fieldInfo5.vScroll = new OldStateValue();
				fieldInfo5.waveCount = 1;
				fieldInfo5.wavePow = 1;
				fieldInfo5.waveSeed = 0;
				fieldInfo5.waveSeedAdd = 0;
				fieldInfo5.divX = 32;
				fieldInfo5.divY = 32;

				// Adding a key that is already present throws, which the Clear on modelList a few
				// lines above prevents.
				modelList.Add("stage1_skydorm",content.Load<Model>("stage1_skydorm"));
				modelList.Add("stage1_cloud1", content.Load<Model>("stage1_cloud1"));
				modelList.Add("stage1_cloud2", content.Load<Model>("stage1_cloud2"));
			}

			// Sorts ascending by start frame; update's activation loop relies on this order,
			// because it only looks at the entry at nowPos.
			stageInfoList.Sort(new Comparison<StageInfo>((StageInfo x, StageInfo y) => { return x.counter - y.counter; }));

			// Every emitter restarts at its initial position with zero age, so a repeated init
			// replays the same emitters.
			foreach (StageInfo info in stageInfoList) {
				info.nowPos = info.initPos;
				info.nowLife = 0;

				// Only plate emitters with a non-empty name need a texture, and the ContainsKey
				// check loads each name once even when several emitters share it.
				if (info.modelName != null && info.modelName != "" && info.div == "板ポリエミッター" && !texMap.ContainsKey(info.modelName)) {
					texMap[info.modelName] = content.Load<Texture2D>(info.modelName);
				}
			}

			// Clearing both here means no pending id or camera routine carries over into the new
			// stage.
			fookID = null;
			cameraFunc = null;
		}

		/// <summary>
		/// Stores the id for the next stage-3 update, which chooses a camera routine from it;
		/// update clears it at the end of every call.
		/// </summary>
		public void fook(string fookID){
			this.fookID = fookID;
		}

		/// <summary>
		/// Replays frames 0 to frame-1 without drawing so the background reaches the state it would
		/// have at that frame, passing every "background" script entry to fook on its frame.
		/// </summary>
		public void debugSkip(int frame, List<ScriptInfo> sl) {

			// Scan start into sl, which is expected to be sorted by counter; each frame resumes
			// from where the last frame stopped instead of rescanning the whole list.
			int i = 0;
			for (int f = 0; f < frame; f++) {
				// An entry whose counter matches f is handled, an earlier one is stepped over, and
				// the first later one ends the scan for this frame, leaving i at the last entry
				// checked.
				for (int it = i; it < sl.Count; it++) {
					if (sl[it].counter == f) {
						if (sl[it].div == "background") {
							fook(sl[it].id);
						}
					} else if (sl[it].counter > f) {
						break;
					}
					i = it;
				}
				// Each replayed frame runs the full update, so camera routines and emitters
				// advance exactly as in normal play.
				update(f);
			}

			// Set only after the replay, so from now on emitter counters are compared with frame
			// plus the skipped count.
			initFrame = frame;
		}

		/// <summary>
		/// Advances everything by one frame; frame is added to initFrame and compared with each
		/// emitter's start counter.
		/// </summary>
		public void update(int frame){
			if (stage == 3) {

				// Any non-null id sets cameraInit, so an id that matches neither name restarts the
				// routine already running from its first step.
				if (fookID != null) {
					cameraInit = true;

					if (fookID == "cameraStage1MiddleBoss") {
						cameraFunc = cameraStage1MiddleBoss;
					} else if (fookID == "cameraStage3Boss") {
						cameraFunc = cameraStage3Boss;
					}

				}

				if (cameraFunc != null) {
					// The routine returns true on its last step, which removes it so it is not
					// called again.
					if (cameraFunc()) {
						cameraFunc = null;
					}
				}

				fieldInfo1.action();
				fieldInfo2.action();
				fieldInfo4.action();
				fieldInfo5.action();

				// This overwrites speed1 every frame; for a scroll speed of 10 it is -(10 * 0.009)
				// / 50 = -0.0018.
				fieldInfo1.vScroll.speed1 = -(scrollSpeed * 0.009f) / 50;
				fieldInfo2.vScroll.speed1 = -(scrollSpeed * 0.009f) / 50;

				modelCounter++;
				// modelCounter only grows, so the snow effect starts exactly once, on the tenth
				// update after init.
				if (modelCounter == 10) {
					effectHandle = EffectManager.effect("stage1_back_snow", 0, 0, 350, new Vector3(0, 0, 0), GameObjectHandle.Null);
				}

				if (stageMode == 2) {

					if (modelCounter % 20 == 0) {
						ModelInfo mi = new ModelInfo();
						mi.modelName = "stage1_cloud1";
						mi.pos = camera.cameraPos + camera.cameraDest * 50 + new Vector3(rand(-50, 50), rand(-50, 50), rand(-50, 50));
						mi.scale.startVal = rand(50, 100);
						mi.rotateX = new OldStateValue((int)rand(-180, 180));
						mi.rotateY = new OldStateValue((int)rand(-180, 180));
						mi.rotateZ = new OldStateValue((int)rand(-180, 180));
						mi.moveRotateX = new OldStateValue((int)rand(100, 190));
						mi.moveRotateY = new OldStateValue((int)rand(90, 180));
						mi.moveRotateZ = new OldStateValue((int)rand(50, 70));
						mi.moveSpeed.startVal = 100;
						mi.billboardFlag = true;
						mi.alpha.startVal = 0.05f;
						mi.alpha.a = 0.1f;
						mi.alpha.div = OldStateValue.UNIFORM2;
						mi.alpha.endVal = 1;
					}
				}

				List<ModelInfo> killList = new List<ModelInfo>();
				// Each model moves along its local X axis, turned by moveRotateX as yaw,
				// moveRotateY as pitch and moveRotateZ as roll, by moveSpeed units per frame,
				// before its values advance.
				foreach (ModelInfo mi in modelInfoList) {
					if (mi.moveSpeed.val != 0) {
						Vector3 moveD = Vector3.Transform(new Vector3(mi.moveSpeed.val, 0, 0), Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(mi.moveRotateX.val), MathHelper.ToRadians(mi.moveRotateY.val), MathHelper.ToRadians(mi.moveRotateZ.val)));
						mi.pos.X += moveD.X;
						mi.pos.Y += moveD.Y;
						mi.pos.Z += moveD.Z;
					}
					mi.rotateX.action();
					mi.rotateY.action();
					mi.rotateZ.action();
					mi.moveRotateX.action();
					mi.moveRotateY.action();
					mi.moveRotateZ.action();
					mi.moveSpeed.action();
					mi.scale.action();
					mi.alpha.action();
				}

				foreach (ModelInfo mi in killList) {
					modelInfoList.Remove(mi);
				}
			}


			// The flash lasts out + stop + in frames; with the boss values 60, 30 and 120 the
			// counter runs from 0 to 209 and then returns to -1.
			if (whiteAlphaCounter >= 0) {
				whiteAlphaCounter++;
				if (whiteAlphaCounter >= whiteAlphaOutCount + whiteAlphaStopCount + whiteAlphaInCount) {
					whiteAlphaCounter = -1;
				}
			}

			//////////////// エミッター
			while(stageInfoList.Count > nowPos && stageInfoList[nowPos].counter == initFrame + frame) {
				activeStageInfoList.Add(stageInfoList[nowPos]);
				nowPos++;
			}

			for(int i = 0; i < activeStageInfoList.Count; i++){
				StageInfo info = activeStageInfoList[i];
				// An emitter is removed only after its own time (fadeIn + life + fadeOut) has run
				// out and all of its billboards have expired and gone back to the pool.
				if (info.fadeIn + info.life + info.fadeOut <= info.nowLife && info.billboardInfoList.Count == 0) {
					activeStageInfoList.RemoveAt(i);
					i--;
					continue;
				}

				if (info.div == "板ポリエミッター") {

					// Emits only while the emitter is alive and on every emitterInterval-th frame
					// of its age; an interval of 0 makes the modulo throw DivideByZeroException.
					if (info.nowLife < info.fadeIn + info.life + info.fadeOut && info.nowLife % info.emitterInterval == 0) {

						if (info.emitterDiv == StageInfo.DIV_POINT) {		// 直線
							float initX = info.initPos.X;
							float initY = info.initPos.Y;
							float initZ = info.initPos.Z;
							float moveRotateX = info.moveRotateX.val;
							float moveRotateY = info.moveRotateY.val;
							float moveRotateZ = info.moveRotateZ.val;
							for (int i2 = 0; i2 < info.emitterCount; i2++) {

								float rX = moveRotateX;
								float rY = moveRotateY;
								float rZ = moveRotateZ;
								if (info.emitterRandomDirection != 0) {
									// NextDouble() * r - r / 2 spreads the angle evenly over
									// [-r/2, r/2); with r = 30 each axis varies by up to 15
									// degrees either way.
									rX += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									rY += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									rZ += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
								}
								Vector3 dRo = new Vector3(rX, rY, rZ);

								// When the pool is empty the billboard is skipped rather than
								// created, so the pool size caps how many billboards exist at
								// once.
								if (billboardCache.Count != 0) {
									BillboardInfo bi = billboardCache.Pop();
									// Throws if init did not load a texture under this emitter's
									// name.
									bi.tex = texMap[info.modelName];
									bi.fadeIn = info.emitterFadeIn;
									bi.life = info.emitterLife;
									bi.fadeOut = info.emitterFadeOut;
									bi.nowLife = 0;
									// emitterShake jitters the spawn point by up to half its value
									// along each axis around the emitter position.
									bi.nowPos.X = initX + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Y = initY + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Z = initZ + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									Vector3 d = new Vector3(1, 0, 0);
									// The direction is the unit X vector turned by dRo, with X
									// passed as yaw, Y as pitch and Z as roll; speed.val later
									// scales it in actionBillboard.
									d = Vector3.Transform(d, Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(dRo.X), MathHelper.ToRadians(dRo.Y), MathHelper.ToRadians(dRo.Z)));
									bi.dRotate = dRo;
									bi.d = d;
									bi.uLen = info.uLen;
									bi.vLen = info.vLen;
									bi.alpha = info.alpha;
									bi.billCurveFlag = info.billCurveFlag;
									bi.billCurveDivCount = info.billCurveDivCount;
									bi.billCurveLen = info.billCurveLen;
									bi.billCurveCircleFlag = info.billCurveCircleFlag;
									// copy is called on the emitter's values with the billboard's
									// own objects as argument, so every billboard starts from the
									// emitter's current settings.
									info.moveSpeed.copy(bi.speed);

									info.rotateX.copy(bi.rotateX);
									info.rotateY.copy(bi.rotateY);
									info.rotateZ.copy(bi.rotateZ);
									info.scale.copy(bi.scale);

									info.uScroll.copy(bi.uScroll);
									info.vScroll.copy(bi.vScroll);

									bi.billboardFlag = info.billboardFlag;

									info.billboardInfoList.Add(bi);
								}
							}
						} else if (info.emitterDiv == StageInfo.DIV_LINE) {	// 斜め直線
							float initX = info.initPos.X;
							float initY = info.initPos.Y;
							float initZ = info.initPos.Z;
							float moveRotateX = info.moveRotateX.val;
							float moveRotateY = info.moveRotateY.val;
							float moveRotateZ = info.moveRotateZ.val;
							for (int i2 = 0; i2 < info.emitterCount; i2++) {

								// Picks a point a random distance in [0, emitterLineLen) along X,
								// then turns it by the line's rotation and moves it to the emitter
								// position; a length of 100 with no rotation gives initPos.X plus
								// 0 to 100.
								float rLL = (float)random.NextDouble() * info.emitterLineLen.val;
								Vector3 nowPos = new Vector3(rLL, 0, 0);
								Matrix world = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(info.emitterLineRotateX.val), MathHelper.ToRadians(info.emitterLineRotateY.val), MathHelper.ToRadians(info.emitterLineRotateZ.val));
								nowPos = Vector3.Transform(nowPos, world * Matrix.CreateTranslation(new Vector3(initX, initY, initZ)));

								float rX = moveRotateX;
								float rY = moveRotateY;
								float rZ = moveRotateZ;
								if (info.emitterRandomDirection != 0) {
									rX += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									rY += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									rZ += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
								}
								Vector3 dRo = new Vector3(rX, rY, rZ);

								if (billboardCache.Count != 0) {
									BillboardInfo bi = billboardCache.Pop();
									bi.tex = texMap[info.modelName];
									bi.fadeIn = info.emitterFadeIn;
									bi.life = info.emitterLife;
									bi.fadeOut = info.emitterFadeOut;
									bi.nowLife = 0;

									bi.nowPos.X = nowPos.X + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Y = nowPos.Y + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Z = nowPos.Z + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									Vector3 d = new Vector3(1, 0, 0);
									d = Vector3.Transform(d, Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(dRo.X), MathHelper.ToRadians(dRo.Y), MathHelper.ToRadians(dRo.Z)));
									bi.dRotate = dRo;
									bi.d = d;
									bi.uLen = info.uLen;
									bi.vLen = info.vLen;
									bi.alpha = info.alpha;
									bi.billCurveFlag = info.billCurveFlag;
									bi.billCurveDivCount = info.billCurveDivCount;
									bi.billCurveLen = info.billCurveLen;
									bi.billCurveCircleFlag = info.billCurveCircleFlag;
									info.moveSpeed.copy(bi.speed);

									info.rotateX.copy(bi.rotateX);
									info.rotateY.copy(bi.rotateY);
									info.rotateZ.copy(bi.rotateZ);
									info.scale.copy(bi.scale);

									info.uScroll.copy(bi.uScroll);
									info.vScroll.copy(bi.vScroll);

									bi.billboardFlag = info.billboardFlag;

									info.billboardInfoList.Add(bi);
								}
							}
						} else if (info.emitterDiv == StageInfo.DIV_CIRCLE) {	// 円
							float initX = info.initPos.X;
							float initY = info.initPos.Y;
							float initZ = info.initPos.Z;
							float moveRotateX = info.moveRotateX.val;
							float moveRotateY = info.moveRotateY.val;
							float moveRotateZ = info.moveRotateZ.val;
							for (int i2 = 0; i2 < info.emitterCount; i2++) {

								// Random angle in [0, 360) degrees, added to the circle's Z roll
								// so the point lands anywhere on the ring.
								float rL = (float)random.NextDouble() * 360;

								float cR = info.emitterCircleR.val;
								// With emitterOutside the radius is fixed, so points lie on the
								// rim; otherwise the radius is random in [0, R), which spreads
								// points over the disc.
								if (!info.emitterOutside) {
									cR = (float)(random.NextDouble() * info.emitterCircleR.val);
								}

								Vector3 nowPos = new Vector3(cR, 0, 0);
								Matrix world = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(info.emitterCircleRotateX.val), MathHelper.ToRadians(info.emitterCircleRotateY.val), MathHelper.ToRadians(info.emitterCircleRotateZ.val + rL));
								nowPos = Vector3.Transform(nowPos, world * Matrix.CreateTranslation(new Vector3(initX, initY, initZ)));

								Vector3 dRo = new Vector3(0, 0, 0);
								// Inward and outward directions reuse the same rotation that
								// placed the point, so the billboard moves along the radius;
								// adding 180 to the roll turns it toward the centre.
								if (info.emitterDirectionDiv == StageInfo.DIRECTION_IN || info.emitterDirectionDiv == StageInfo.DIRECTION_OUT) {	// 4...中心方向　5...外側方向

									float rX = info.emitterCircleRotateX.val;
									float rY = info.emitterCircleRotateY.val;
									float rZ = info.emitterCircleRotateZ.val + rL;
									if (info.emitterDirectionDiv == StageInfo.DIRECTION_IN) {
										rZ += 180;
									}
									if (info.emitterRandomDirection != 0) {
										rX += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
										rY += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
										rZ += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									}
									dRo = new Vector3(rX, rY, rZ);
								} else {
									// Other direction modes ignore the ring position and use the
									// emitter's own move rotation, as the point and line shapes
									// do.
									float rX = moveRotateX;
									float rY = moveRotateY;
									float rZ = moveRotateZ;
									if (info.emitterRandomDirection != 0) {
										rX += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
										rY += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
										rZ += (float)(random.NextDouble() * info.emitterRandomDirection - info.emitterRandomDirection / 2);
									}
									dRo = new Vector3(rX, rY, rZ);
								}

								if (billboardCache.Count != 0) {
									BillboardInfo bi = billboardCache.Pop();
									bi.tex = texMap[info.modelName];
									bi.fadeIn = info.emitterFadeIn;
									bi.life = info.emitterLife;
									bi.fadeOut = info.emitterFadeOut;
									bi.nowLife = 0;
									bi.nowPos.X = nowPos.X + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Y = nowPos.Y + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									bi.nowPos.Z = nowPos.Z + (float)(random.NextDouble() * info.emitterShake - info.emitterShake / 2);
									Vector3 d = new Vector3(1, 0, 0);
									d = Vector3.Transform(d, Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(dRo.X), MathHelper.ToRadians(dRo.Y), MathHelper.ToRadians(dRo.Z)));
									bi.dRotate = dRo;
									bi.d = d;
									bi.uLen = info.uLen;
									bi.vLen = info.vLen;
									bi.alpha = info.alpha;
									bi.billCurveFlag = info.billCurveFlag;
									bi.billCurveDivCount = info.billCurveDivCount;
									bi.billCurveLen = info.billCurveLen;
									bi.billCurveCircleFlag = info.billCurveCircleFlag;
									info.moveSpeed.copy(bi.speed);

									info.rotateX.copy(bi.rotateX);
									info.rotateY.copy(bi.rotateY);
									info.rotateZ.copy(bi.rotateZ);
									info.scale.copy(bi.scale);

									info.uScroll.copy(bi.uScroll);
									info.vScroll.copy(bi.vScroll);

									bi.billboardFlag = info.billboardFlag;

									info.billboardInfoList.Add(bi);
								}
							}
						}
					}

					// Expired billboards are returned to the pool and removed; i2 is stepped back
					// so the element shifted into the freed slot is not skipped.
					for (int i2 = 0; i2 < info.billboardInfoList.Count; i2++) {
						BillboardInfo bi = info.billboardInfoList[i2];
						if (actionBillboard(bi)) {
							billboardCache.Push(bi);
							info.billboardInfoList.RemoveAt(i2);
							i2--;
						}
					}

				}

				// Every active entry ages one frame per update, whether or not it is a plate
				// emitter.
				info.nowLife++;
			}

			camera.update();
			fookID = null;
		}

		/// <summary>
		/// Moves the billboard one step along d at speed.val and returns true once its age has
		/// reached fadeIn + life + fadeOut; with 10 + 30 + 10 it returns true on the 51st call,
		/// after 51 moves.
		/// </summary>
		public bool actionBillboard(BillboardInfo bi) {
			bi.nowPos = bi.nowPos + bi.d * bi.speed.val;

			if (bi.nowLife >= bi.fadeIn + bi.life + bi.fadeOut) {
				return true;
			}

			bi.nowLife++;

			return false;
		}

		/// <summary>
		/// Draws one frame in layers: clear to black, far backdrop and ground plane, the optional
		/// bloom end, the models, the near planes, and finally the white overlay.
		/// </summary>
		public void paint(GraphicsDevice graphicsDevice, VertexEffectManager backgroundEffectManager, bool backgroundEffectBloomFlag){		// 60fps
			
			// BasicEffect needs a GraphicsDevice, so it is created on the first paint instead of
			// in init.
			if(basicEffect == null){
				basicEffect = new BasicEffect(graphicsDevice);
			}

			graphicsDevice.Clear(Color.Black);

			graphicsDevice.BlendState = BlendState.NonPremultiplied;
			graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
			graphicsDevice.DepthStencilState = DepthStencilState.Default;

			basicEffect.VertexColorEnabled = true;
			basicEffect.TextureEnabled = true;
			basicEffect.View = camera.view;
			basicEffect.Projection = camera.projection;
			// Fog is switched off, so the fog colour and distances below have no effect unless
			// FogEnabled is turned on.
			basicEffect.FogEnabled = false;
			basicEffect.FogColor = Vector3.One;
			basicEffect.FogStart = 2500.0f;
			basicEffect.FogEnd = 3200.0f;

			foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes) {
				pass.Apply();

				// The backdrop is drawn before the ground plane; both write depth, so their order
				// matters only where they overlap in depth.
				paintField(graphicsDevice, fieldInfo4);
				paintField(graphicsDevice, fieldInfo1);
			}

			backgroundEffectManager.camera = camera;
			// end is called only when the caller asks for bloom on the background, before the
			// models are drawn.
			if (backgroundEffectBloomFlag) {
				backgroundEffectManager.end();
			}

			foreach (ModelInfo mi in modelInfoList) {
				Model model = modelList[mi.modelName];

				foreach (ModelMesh mesh in model.Meshes) {
					foreach (BasicEffect beffect in mesh.Effects) {

						if (mi.billboardFlag) {
							// The inverse view matrix holds the camera's orientation; clearing its
							// translation and projection terms leaves a pure rotation, so the
							// model always faces the camera and can only spin about Z.
							Matrix billboardMat = Matrix.Invert(camera.view);
							billboardMat.M14 = 0;
							billboardMat.M24 = 0;
							billboardMat.M34 = 0;
							billboardMat.M41 = 0;
							billboardMat.M42 = 0;
							billboardMat.M43 = 0;
							billboardMat.M44 = 1;
							// Order is scale, Z spin, turn to face the camera, then move to pos,
							// so the spin stays in the screen plane.
							beffect.World = Matrix.CreateScale(mi.scale.val) * Matrix.CreateRotationZ(MathHelper.ToRadians(mi.rotateZ.val)) * billboardMat * Matrix.CreateTranslation(mi.pos);
						} else {
							// Non-billboard models use scale, then rotations about X, Y and Z in
							// that order, then the translation.
							beffect.World = Matrix.CreateScale(mi.scale.val) * Matrix.CreateRotationX(MathHelper.ToRadians(mi.rotateX.val)) * Matrix.CreateRotationY(MathHelper.ToRadians(mi.rotateY.val)) * Matrix.CreateRotationZ(MathHelper.ToRadians(mi.rotateZ.val)) * Matrix.CreateTranslation(mi.pos);
						}

						beffect.View = camera.view;
						beffect.Projection = camera.projection;
						beffect.Alpha = mi.alpha.val;
					}
					mesh.Draw();
				}
			}
			graphicsDevice.BlendState = BlendState.NonPremultiplied;

			foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes) {
				pass.Apply();

				paintField(graphicsDevice, fieldInfo2);
				paintField(graphicsDevice, fieldInfo5);
			}

			// The overlay alpha ramps from 0 to 255, holds, then falls back; with out 60, stop 30
			// and in 120, counter 30 gives 255 * 30 / 60 = 127 and counter 150 gives 255 - 255 *
			// 60 / 120 = 128 in integer maths.
			if (whiteAlphaCounter >= 0) {
				int baseA = 0;
				if (whiteAlphaCounter < whiteAlphaOutCount) {
					baseA = 255 * whiteAlphaCounter / whiteAlphaOutCount;
				} else if (whiteAlphaCounter < whiteAlphaOutCount + whiteAlphaStopCount) {
					baseA = 255;
				} else if (whiteAlphaCounter < whiteAlphaOutCount + whiteAlphaStopCount + whiteAlphaInCount) {
					baseA = 255 - 255 * (whiteAlphaCounter - whiteAlphaOutCount - whiteAlphaStopCount) / whiteAlphaInCount;
				}

				Sprite2D.begin(1);
				// A white image scaled up and centred on the screen covers it, tinted only through
				// the alpha computed above.
				Sprite2D.drawImage(whiteTex, GameManager.screenWidth / 2f, GameManager.screenHeight / 2f, 0, 0, whiteTex.Width, whiteTex.Height, 255, 255, 255, (byte)baseA, 0, 1000, 1000);
				Sprite2D.end();
			}
		}

		/// <summary>
		/// Builds a divX by divY grid for one plane, gives it sine-wave height and scrolled texture
		/// coordinates, and draws it as a single triangle strip; planes with useFlag off are
		/// skipped.
		/// </summary>
		private void paintField(GraphicsDevice graphicsDevice, FieldInfo info) {
			if (!info.useFlag) return;

			// Each column takes 2 * divY + 4 vertices: one repeated start vertex, a left and right
			// pair per row, the closing row pair and one repeated end vertex.
			VertexPositionColorTexture[] vpct = new VertexPositionColorTexture[info.divY * info.divX * 2 + (info.divX * 4)];
			// Y is negated, so a plane set at Y 2000 is drawn at -2000.
			Vector3 posVec = new Vector3(info.pos.X, -info.pos.Y, info.pos.Z);
			Matrix world = Matrix.CreateRotationX(MathHelper.ToRadians(info.rotate.X)) * Matrix.CreateRotationY(MathHelper.ToRadians(info.rotate.Y)) * Matrix.CreateRotationZ(MathHelper.ToRadians(info.rotate.Z)) * Matrix.CreateTranslation(posVec);
			float width = info.width;
			float height = info.height;
			basicEffect.World = world;
			basicEffect.Texture = info.tex;
			// Wrap addressing lets texture coordinates run past 1, so the repeats and the growing
			// scroll values tile instead of clamping.
			basicEffect.Texture.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

			foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes) {
				pass.Apply();

				float xDiv = width / info.divX;
				float yDiv = height / info.divY;
				// Texture coordinates advance by uLen / divX per column and vLen / divY per row,
				// starting at the current scroll values.
				float uDiv = info.uLen / info.divX;
				float vDiv = info.vLen / info.divY;

				Color color = new Color(1.0f, 1.0f, 1.0f, info.alpha);

				bool firstFlag = true;
				int totalCount = 0;

				// Phase step per cell so that waveCount full sine periods fit across the grid; the
				// height is sin(row phase + column phase + waveSeed) * wavePow.
				float uSin = (float)(Math.PI * 2) * info.waveCount / info.divX;
				float vSin = (float)(Math.PI * 2) * info.waveCount / info.divY;
				for (int x = 0; x < info.divX; x++) {

					firstFlag = true;

					float xTmp = -(width / 2) + xDiv * x;
					float xTmp2 = -(width / 2) + xDiv * (x + 1);

					float uTmp = info.uScroll.val + uDiv * x;
					float uTmp2 = info.uScroll.val + uDiv * (x + 1);

					float x1Seed = info.waveSeed + uSin * x;
					float x2Seed = info.waveSeed + uSin * (x + 1);

					for (int y = 0; y < info.divY; y++) {

						float yTmp = height / 2 - yDiv * y;

						float vTmp = info.vScroll.val + vDiv * y;

						float z1 = (float)Math.Sin(vSin * y + x1Seed) * info.wavePow;
						float z2 = (float)Math.Sin(vSin * y + x2Seed) * info.wavePow;

						// Repeating the first vertex of each column, together with the repeated
						// last vertex of the previous one, forms zero-area triangles that join the
						// columns into one strip.
						if (firstFlag) {
							vpct[totalCount].Color = color;
							vpct[totalCount].Position = new Vector3(xTmp, yTmp, z1);
							vpct[totalCount].TextureCoordinate = new Vector2(uTmp, vTmp);

							totalCount++;
							firstFlag = false;
						}

						vpct[totalCount].Color = color;
						vpct[totalCount].Position = new Vector3(xTmp, yTmp, z1);
						vpct[totalCount].TextureCoordinate = new Vector2(uTmp, vTmp);

						totalCount++;

						vpct[totalCount].Color = color;
						vpct[totalCount].Position = new Vector3(xTmp2, yTmp, z2);
						vpct[totalCount].TextureCoordinate = new Vector2(uTmp2, vTmp);

						totalCount++;
					}

					float yTmp3 = height / 2 - yDiv * info.divY;
					float vTmp3 = info.vScroll.val + vDiv * info.divY;
					float z3 = (float)Math.Sin(vSin * info.divY + x1Seed) * info.wavePow;
					float z4 = (float)Math.Sin(vSin * info.divY + x2Seed) * info.wavePow;

					vpct[totalCount].Color = color;
					vpct[totalCount].Position = new Vector3(xTmp, yTmp3, z3);
					vpct[totalCount].TextureCoordinate = new Vector2(uTmp, vTmp3);

					totalCount++;

					vpct[totalCount].Color = color;
					vpct[totalCount].Position = new Vector3(xTmp2, yTmp3, z4);
					vpct[totalCount].TextureCoordinate = new Vector2(uTmp2, vTmp3);

					totalCount++;

					// The last vertex is repeated so the next column's strip starts after a
					// degenerate triangle.
					vpct[totalCount].Color = color;
					vpct[totalCount].Position = new Vector3(xTmp2, yTmp3, z4);
					vpct[totalCount].TextureCoordinate = new Vector2(uTmp2, vTmp3);

					totalCount++;
				}
				// A strip of n vertices gives n - 2 triangles; with a 32 by 32 grid that is 2176 -
				// 2 = 2174.
				graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vpct, 0, totalCount - 2);
			}
		}

		/// <summary>
		/// Returns every billboard still held by any emitter to the pool and drops the stage's
		/// textures, models and emitter lists; modelInfoList and nowPos are left for the next init.
		/// </summary>
		public void release(){
			foreach (StageInfo info in stageInfoList) {
				foreach (BillboardInfo bi in info.billboardInfoList) {
					bi.tex = null;
					billboardCache.Push(bi);
				}
				info.billboardInfoList.Clear();
			}
			texMap.Clear();
			activeStageInfoList.Clear();
			stageInfoList.Clear();
			modelList.Clear();
		}

		private float rand(float min, float max) {
			// Uniform float in [min, max); rand(-50, 50) gives a value from -50 up to but not
			// including 50.
			return (float)random.NextDouble() * (max - min) + min;
		}

		/// <summary>
		/// Mid-boss camera sequence, timed by cameraIVal[0]: a slow roll and zoom, a swing while a
		/// sky dome appears and the snow effect changes, a swing back, then two cloud billboards
		/// are added and the routine ends.
		/// </summary>
		private bool cameraStage1MiddleBoss() {

			if (cameraInit) {
				cameraFVal[0] = -0.0055f;	// ズーム
				cameraFVal[1] = 0;		// roc
				cameraFVal[2] = 0;		// roc
				cameraFVal[3] = 0;		// roc
				cameraFVal[4] = 0;		// roc

				cameraIVal[0] = 0;		// カウンター
				cameraInit = false;
			}

			// The counter is raised before the checks, so the first phase covers counts 1 to 59.
			cameraIVal[0]++;

			if (cameraIVal[0] < 60) {
				// The blend weight rises by 0.1 per frame and caps at 1, so the roll eases from 0
				// to -0.01 over the first 10 frames and then stays there.
				cameraFVal[1] = Math.Min(1, cameraFVal[1] + 0.1f);
				camera.rollCamera(0, MathHelper.Lerp(0, -0.01f, cameraFVal[1]), 0);
				camera.zoom(-0.005f);
			} else if (cameraIVal[0] < 90) {
				fieldInfo4.useFlag = false;
				// Runs only at count 60, so the sky dome is added and the snow effect replaced
				// exactly once.
				if (cameraIVal[0] < 61) {
					ModelInfo mi = new ModelInfo();
					mi.modelName = "stage1_skydorm";
					mi.pos = new Vector3(0, -3000, 0);
					mi.scale.startVal = 9;
					mi.moveRotateX = new OldStateValue(0);
					mi.moveRotateY = new OldStateValue(0);
					mi.moveRotateZ = new OldStateValue(0);
					mi.rotateX = new OldStateValue(0);
					mi.rotateZ = new OldStateValue(0);
					mi.moveSpeed.startVal = 0;
					mi.billboardFlag = false;
					mi.alpha.startVal = 255;
					modelInfoList.Add(mi);
					// The old snow effect is given 30 frames before removal while the new one
					// starts at the camera position.
					effectHandle.delete(30);
					effectHandle = EffectManager.effect("stage1_back_snow_2", camera.cameraPos.X, camera.cameraPos.Y, camera.cameraPos.Z, new Vector3(110, 60, 40), GameObjectHandle.Null);
				}
				cameraFVal[2] = Math.Min(1, cameraFVal[2] + 0.1f);
				camera.rollCamera(MathHelper.Lerp(0, -0.035f, cameraFVal[2]), MathHelper.Lerp(0, 0.047f, cameraFVal[2]), MathHelper.Lerp(0, -0.082f, cameraFVal[2]));
				camera.zoom(0.0001f);
			} else if (cameraIVal[0] < 100) {
				// The weight is read before it is raised, so the first frame of this phase still
				// applies the full swing and it fades to nothing over about 10 frames.
				camera.rollCamera(MathHelper.Lerp(-0.035f, 0, cameraFVal[3]), MathHelper.Lerp(0.047f, 0, cameraFVal[3]), MathHelper.Lerp(-0.082f, 0, cameraFVal[3]));
				camera.zoom(MathHelper.Lerp(0.0001f, 0, cameraFVal[3]));
				cameraFVal[3] = Math.Min(1, cameraFVal[3] + 0.1f);
			} else {
				ModelInfo mi = new ModelInfo();
				mi.modelName = "stage1_cloud1";
				mi.pos = camera.cameraPos + camera.cameraDest * 50;
				mi.scale.startVal = 80;
				mi.rotateX = new OldStateValue(0);
				mi.rotateY = new OldStateValue(0);
				mi.rotateZ = new OldStateValue(0);
				mi.rotateZ.frame = 0;
				mi.rotateZ.a = 1.25f;
				mi.rotateZ.div = OldStateValue.UNIFORM3;
				mi.moveRotateX = new OldStateValue(0);
				mi.moveRotateY = new OldStateValue(0);
				mi.moveRotateZ = new OldStateValue(0);
				mi.moveSpeed.startVal = 0;
				mi.billboardFlag = true;
				mi.alpha.startVal = 0.05f;
				mi.alpha.a = 0.01f;
				mi.alpha.div = OldStateValue.UNIFORM2;
				mi.alpha.endVal = 0.7f;
				modelInfoList.Add(mi);

				ModelInfo mi2 = new ModelInfo();
				mi2.modelName = "stage1_cloud1";
				mi2.pos = camera.cameraPos + camera.cameraDest * 40;
				mi2.scale.startVal = 100;
				mi2.rotateX = new OldStateValue(0);
				mi2.rotateY = new OldStateValue(0);
				mi2.rotateZ = new OldStateValue(0);
				mi2.rotateZ.frame = 0;
				mi2.rotateZ.a = -2;
				mi2.rotateZ.div = OldStateValue.UNIFORM3;
				mi2.moveRotateX = new OldStateValue(0);
				mi2.moveRotateY = new OldStateValue(0);
				mi2.moveRotateZ = new OldStateValue(0);
				mi2.moveSpeed.startVal = 0;
				mi2.billboardFlag = true;
				mi2.alpha.startVal = 0.05f;
				mi2.alpha.a = 0.01f;
				mi2.alpha.div = OldStateValue.UNIFORM2;
				mi2.alpha.endVal = 0.5f;
				modelInfoList.Add(mi2);

				// Switching to mode 2 lets update's mode-2 branch run from the next frame on.
				stageMode = 2;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Boss-entry camera move: it starts the white flash, eases zoom and roll toward zero for
		/// 71 frames, then replaces the camera with a fixed one and ends.
		/// </summary>
		private bool cameraStage3Boss() {
			if (cameraInit) {
				cameraFVal[0] = -0.02f;	// ズーム
				cameraFVal[1] = -8;		// roc
				cameraFVal[2] = 4;		// roc
				cameraFVal[3] = -2;		// roc
				cameraFVal[4] = scrollSpeed;		// roc
				cameraFVal[5] = 0;		// カウンター

				whiteAlphaOutCount = 60;
				whiteAlphaInCount = 120;
				whiteAlphaStopCount = 30;
				whiteAlphaCounter = 0;

				// The shooting layer's flash is started only when it is not already running, so a
				// flash in progress there is not restarted.
				if (ShootingInfo.whiteAlphaCounter == -1) {
					ShootingInfo.whiteAlphaInCount = 120;
					ShootingInfo.whiteAlphaOutCount = 60;
					ShootingInfo.whiteAlphaStopCount = 30;
					ShootingInfo.whiteAlphaVal = -ShootingInfo.whiteAlphaBaseVal;
					ShootingInfo.whiteAlphaCounter = 0;
				}

				cameraInit = false;
			}

			// Post-increment compares the old value, so counts 0 to 70 ease the camera and the
			// 72nd call, with 71, swaps the camera and returns true.
			if (cameraFVal[5]++ > 70) {
				camera = new Camera(new Vector3(0, 0, 0), new Vector3(0, 0, 100), Vector3.Up, MathHelper.ToRadians(45), 800, 600, 10, 15000, false);
				scrollSpeed = 10;
				return true;
			} else {
				// Each Lerp toward 0 keeps 99.5 percent of the zoom rate per frame; the roll
				// values keep 99 percent, so -8 becomes -7.92 and gives a first roll step of -7.92
				// / 300, about -0.026.
				cameraFVal[0] = MathHelper.Lerp(cameraFVal[0], 0, 0.005f);
				camera.zoom(cameraFVal[0]);
				cameraFVal[1] = MathHelper.Lerp(cameraFVal[1], 0, 0.01f);
				cameraFVal[2] = MathHelper.Lerp(cameraFVal[2], 0, 0.01f);
				cameraFVal[3] = MathHelper.Lerp(cameraFVal[3], 0, 0.01f);
				camera.rollCamera(cameraFVal[1] / 300, cameraFVal[2] / 300, cameraFVal[3] / 300);
			}

			return false;
		}
	}
}
