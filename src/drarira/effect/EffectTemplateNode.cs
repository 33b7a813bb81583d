/*
 * Defines the template node from which every effect element is instanced, and drives each instance
 * frame by frame. create turns a template into an EffectData, binding its curves to slots on that
 * data and working out an initial direction. action advances one instance through actionBase, then
 * steps its children and fields, releasing and dropping those that finish. paint draws the live
 * instance and its children, and delete starts a fade-out down the tree. Subclasses add their own
 * work in createSub, actionSub and paintSub, which run after the base steps.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.game_object;
using drarira.util;

namespace drarira.effect {

	[Serializable]
	abstract public class EffectTemplateNode {

		/// <summary>
		/// Each template child is instanced under every instance of this node; fieldList holds
		/// field templates such as the goal the root creates.
		/// </summary>
		public List<EffectTemplateNode> childList = new List<EffectTemplateNode>();
		public List<EffectTemplateNode> fieldList = new List<EffectTemplateNode>();
		public EffectTemplateNode parent;

		public string name;
		/// <summary>
		/// Added to the position on both movement paths, and subtracted from the goal direction in
		/// create.
		/// </summary>
		public Vector3 initPos;

		public StateValue directionX = new StateValue();
		public StateValue directionY = new StateValue();
		public StateValue directionZ = new StateValue();
		public EffectEditorStateValueData directionEditorData = new EffectEditorStateValueData();

		public StateValue rotateR = new StateValue();
		public StateValue rotateX = new StateValue();
		public StateValue rotateY = new StateValue();
		public StateValue rotateZ = new StateValue();
		public EffectEditorStateValueData rotateEditorData = new EffectEditorStateValueData();
		public EffectEditorStateValueData rotateREditorData = new EffectEditorStateValueData();

		public StateValue coordinateMoveX = new StateValue();
		public StateValue coordinateMoveY = new StateValue();
		public StateValue coordinateMoveZ = new StateValue();
		public EffectEditorStateValueData coordinateMoveEditorData = new EffectEditorStateValueData();

		public StateValue speed = new StateValue();
		public EffectEditorStateValueData speedEditorData = new EffectEditorStateValueData();

		public int rapidExtendDiv;

		public bool directionFlag;
		public int directionExtendDiv;

		public bool rotateFlag;
		public int rotateExtendDiv;

		public bool coordinateMoveFlag;
		public int speedExtendDiv;

		public bool goalFlag;
		public bool goalRapidFlag;

		/// <summary>
		/// Turns the position by the root's effectRotate (in degrees) about the root origin.
		/// </summary>
		public bool handleRotateFlag;

		/// <summary>
		/// Makes the world origin follow how far the root's target object has moved.
		/// </summary>
		public bool targetFlag;

		/// <summary>
		/// Number of frames an instance waits before it starts moving, counted in data.delayTime.
		/// </summary>
		public int delay;

		/// <summary>
		/// With mugenFlag set, or with a life of zero or less, an instance ends only through
		/// delete; rapidLastFlag spawns the children again when life runs out.
		/// </summary>
		public bool mugenFlag;
		public int life;
		public bool rapidLastFlag;

		public bool viewFlag;

		/// <summary>
		/// Codes for the *ExtendDiv fields. RECEIVE adds the parent's current curve value every
		/// frame, UNRECEIVE ignores the parent, and CREATE_RECEIVE adds the parent value captured
		/// once in create.
		/// </summary>
		public const int EXTEND_DIV_RECEIVE = 0;
		public const int EXTEND_DIV_UNRECEIVE = 1;
		public const int EXTEND_DIV_CREATE_RECEIVE = 2;

		/// <summary>
		/// parent is the creating instance. data.parent is set only afterwards by registChild, so
		/// every parent value read here must come from the argument.
		/// </summary>
		public EffectData create(Vector3 localPos,Vector3 localRapidPos, Vector3 d,Vector3 rapidHandleRotate, EffectData parent) {
			EffectData data = EffectManager.createEffectData();

			data.instance = this;
			data.rapidHandleRotate = rapidHandleRotate;
			data.rapidPos = localRapidPos;

			// Each curve is paired with its own slot on data, and the same pair is passed back to
			// getValue on every later read.
			if(directionFlag) {
				this.directionX.setStateValueData(data.directionXSVD);
				this.directionY.setStateValueData(data.directionYSVD);
				this.directionZ.setStateValueData(data.directionZSVD);

				// Snapshot of the parent's direction at its current frame; it is added to this
				// node's direction on every later frame.
				if(this.directionExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ
					data.parentDirection = new Vector3(
						parent.instance.directionX.getValue(parent.frame,parent.directionXSVD),
						parent.instance.directionY.getValue(parent.frame,parent.directionYSVD),
						parent.instance.directionZ.getValue(parent.frame,parent.directionZSVD)
					);
				}
			}

			if(coordinateMoveFlag) {
				this.coordinateMoveX.setStateValueData(data.coordinateMoveXSVD);
				this.coordinateMoveY.setStateValueData(data.coordinateMoveYSVD);
				this.coordinateMoveZ.setStateValueData(data.coordinateMoveZSVD);
			}

			if(rotateFlag){
				rotateR.setStateValueData(data.rotateRSVD);
				rotateX.setStateValueData(data.rotateXSVD);
				rotateY.setStateValueData(data.rotateYSVD);
				rotateZ.setStateValueData(data.rotateZSVD);

				if(rotateExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ
					data.parentRotateD = new Vector3(
						parent.instance.rotateX.getValue(parent.frame,parent.rotateXSVD),
						parent.instance.rotateY.getValue(parent.frame,parent.rotateYSVD),
						parent.instance.rotateZ.getValue(parent.frame,parent.rotateZSVD)
					);
					data.parentRotateR = parent.instance.rotateR.getValue(parent.frame,parent.rotateRSVD);
				}
			}

			// Speed is bound even without any flag, because the direction path always adds it into
			// moveLen.
			speed.setStateValueData(data.speedSVD);
			if(speedExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ
				data.parentSpeed = parent.instance.speed.getValue(parent.frame,parent.speedSVD);
			}

			data.initD = new Vector3(1f,0f,0f);

			// Starts from the unit vector from localPos toward the goal's current position. It is
			// then passed through the inverse of each offset actionBase applies later: the world
			// origin (shifted by target movement), the spawn point relative to the root, the
			// handle rotation, and, without coordinate moves, initPos and the direction rotation.
			// Finally it is normalized again. Without a goal on the parent, initD stays +X and d
			// is ignored.
			if(goalRapidFlag) {//ゴールからの方向
				if(parent.goal != null) {
					data.initD = (parent.goal.nowPos - localPos);
					data.initD.Normalize();

					Matrix mat;

					if(targetFlag) {

						Vector3 effectPos = parent.root.effectPos;

						//対象物の移動量を加算

						GameObjectInfo targetObj = GameObjectManager.getGameObject(parent.root.target);
						if(targetObj != null) {
							Vector2 nowTargetPos = targetObj.getPos();
							Vector2 d2 = nowTargetPos - parent.root.targetInitPos;
							// Target Y moves are subtracted, which matches the Y flip the root
							// applies when it places the effect.
							effectPos = new Vector3(effectPos.X + d2.X,effectPos.Y - d2.Y,effectPos.Z);
						}

						mat = Matrix.CreateTranslation(effectPos);

						mat = Matrix.Invert(mat);
						data.initD = Vector3.Transform(data.initD,mat);
					} else {
						mat = Matrix.CreateTranslation(parent.root.effectPos);
						mat = Matrix.Invert(mat);
						data.initD = Vector3.Transform(data.initD,mat);
					}

					mat = Matrix.CreateTranslation(data.rapidPos - parent.root.effectPos);
					mat = Matrix.Invert(mat);
					data.initD = Vector3.Transform(data.initD,mat);

					if(handleRotateFlag) {
						mat = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(parent.root.effectRotate.X),MathHelper.ToRadians(parent.root.effectRotate.Y),MathHelper.ToRadians(parent.root.effectRotate.Z));
						mat = Matrix.Invert(mat);
						data.initD = Vector3.Transform(data.initD,mat);
					}

					if(!coordinateMoveFlag) {

						//親要素の初期位置
						data.initD = data.initD - initPos;

						//方向
						if(directionFlag) {
							float dx = directionX.getValue(data.frame,data.directionXSVD);
							float dy = directionY.getValue(data.frame,data.directionYSVD);
							float dz = directionZ.getValue(data.frame,data.directionZSVD);

							if(directionExtendDiv == EXTEND_DIV_RECEIVE) {//親と同じ方向にする
								dx += parent.instance.directionX.getValue(parent.frame,parent.directionXSVD);
								dy += parent.instance.directionY.getValue(parent.frame,parent.directionYSVD);
								dz += parent.instance.directionZ.getValue(parent.frame,parent.directionZSVD);
							} else if(directionExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ
								dx += data.parentDirection.X;
								dy += data.parentDirection.Y;
								dz += data.parentDirection.Z;
							}

							mat = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(dx),MathHelper.ToRadians(dy),MathHelper.ToRadians(dz));
							mat = Matrix.Invert(mat);
							data.initD = Vector3.Transform(data.initD,mat);
						}
					}

					data.initD.Normalize();
				}
			} else if(rapidExtendDiv == EXTEND_DIV_RECEIVE) {//親と同じ方向
				data.initD = d;
			}

			data.localD = data.initD;

			//子クラスの初期化処理
			this.createSub(data);

			return data;
		}

		/// <summary>
		/// Runs last in create, after the base fields, initD and localD are set.
		/// </summary>
		abstract public void createSub(EffectData data);

		public bool actionBase(EffectData data) {

			// While delayed, frame does not advance and nothing moves, e.g. delay 3 uses three
			// calls before the first move.
			if(delay > 0 && (delay > data.delayTime)) {
				data.delayTime++;
				return true;
			}

			// Life is checked only for a finite life or during a fade. A node without a finite
			// life uses fadeOutTime as its limit while it fades.
			if(life > 0 && !mugenFlag || data.deleteFadeFlag) {
				int deadLifeTime = life;
				if(data.deleteFadeFlag) {
					if(life <= 0 || mugenFlag) {
						deadLifeTime = data.fadeOutTime;
					}
					data.nowFadeOutTime++;
				}
				if(deadLifeTime <= data.lifeTime) {
					//effect child erase rap.

					if(rapidLastFlag && !data.deleteFadeFlag) {
						//プロパティを引数にして、子要素をrapする。
						foreach(EffectTemplateNode node in childList) {
							EffectData item = node.create(data.rapidPos + data.localPos,data.localRapidPos,data.localD,data.root.effectRotate,data);
							registChild(data,item);
						}
					}

					// finishFlag stops all later actionBase calls; action removes a finished
					// instance only once it has no children left.
					data.finishFlag = true;
					return false;
				} else {
					data.lifeTime++;
				}
			}

			//方向規定回転
			Vector3 rapidD = Vector3.Zero;
			// Adds an orbit offset: initD turned by the rotate curves and scaled by radius r. The
			// X curve lands in rotY and is used as yaw; the Y curve is used as pitch.
			if(rotateFlag) {

				float r = rotateR.getValue(data.frame,data.rotateRSVD);

				float rotY = rotateX.getValue(data.frame,data.rotateXSVD);
				float rotX = rotateY.getValue(data.frame,data.rotateYSVD);
				float rotZ = rotateZ.getValue(data.frame,data.rotateZSVD);

				if(rotateExtendDiv == EXTEND_DIV_RECEIVE) {//親と同じ方向にする

					rotY += data.parent.instance.rotateX.getValue(data.parent.frame,data.parent.rotateXSVD);
					rotX += data.parent.instance.rotateY.getValue(data.parent.frame,data.parent.rotateYSVD);
					rotZ += data.parent.instance.rotateZ.getValue(data.parent.frame,data.parent.rotateZSVD);

					r += data.parent.instance.rotateR.getValue(data.parent.frame,data.parent.rotateRSVD);

				} else if(rotateExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ

					rotY += data.parentRotateD.X;
					rotX += data.parentRotateD.Y;
					rotZ += data.parentRotateD.Z;

					r += data.parentRotateR;
				}

				// E.g. initD +X, yaw 90, pitch and roll 0 and r 10 give an offset of (0,0,-10).
				rapidD = Vector3.Transform(data.initD,Quaternion.CreateFromYawPitchRoll(MathHelper.ToRadians(rotY),MathHelper.ToRadians(rotX),MathHelper.ToRadians(rotZ))) * r;
			}

			//座標計算
			Vector3 worldD = Vector3.Zero;
			if(coordinateMoveFlag) {
				//直接座標指定

				Vector3 coordinatePos = new Vector3(
					coordinateMoveX.getValue(data.frame,data.coordinateMoveXSVD),
					coordinateMoveY.getValue(data.frame,data.coordinateMoveYSVD),
					coordinateMoveZ.getValue(data.frame,data.coordinateMoveZSVD)
				);

				// The position comes straight from the curves plus initPos. Unless the mode is
				// UNRECEIVE, it is turned using initD's components as yaw, pitch and roll given
				// directly in radians.
				worldD = initPos + coordinatePos;

				if(directionExtendDiv != EXTEND_DIV_UNRECEIVE) {//親の子座標にする
					worldD = Vector3.Transform(worldD,Matrix.CreateFromYawPitchRoll(data.initD.X,data.initD.Y,data.initD.Z));//初期方向
				}

				// localD becomes the step made this frame: on frame 0 the curve position itself,
				// later the change from the previous frame, taken from the manual history when a
				// slot is manual. E.g. X values 0, 2, 5 give steps of 2 and then 3.
				if(data.frame == 0) {
					data.localD = coordinatePos;
				} else {

					//直進で座標指定した場合の値を格納

					float oldX;
					float oldY;
					float oldZ;

					if(data.coordinateMoveXSVD.manualFlag) {
						oldX = StateValue.getManualBeforeValue(data.coordinateMoveXSVD);
					} else {
						oldX = coordinateMoveX.getValue(data.frame - 1,data.coordinateMoveXSVD);
					}

					if(data.coordinateMoveYSVD.manualFlag) {
						oldY = StateValue.getManualBeforeValue(data.coordinateMoveYSVD);
					} else {
						oldY = coordinateMoveY.getValue(data.frame - 1,data.coordinateMoveYSVD);
					}

					if(data.coordinateMoveZSVD.manualFlag) {
						oldZ = StateValue.getManualBeforeValue(data.coordinateMoveZSVD);
					} else {
						oldZ = coordinateMoveZ.getValue(data.frame - 1,data.coordinateMoveZSVD);
					}

					data.localD = coordinatePos - new Vector3(oldX,oldY,oldZ);
				}

				// A zero step falls back to +X, so localD stays a unit vector.
				if(data.localD == Vector3.Zero) {
					data.localD = new Vector3(1,0f,0f);
				} else {
					data.localD.Normalize();
				}
			} else {
				//方向から座標計算
				switch(speedExtendDiv) {
					case EXTEND_DIV_RECEIVE://親要素と子座標にかかる速度を加算
						data.moveLen += this.speed.getValue(data.frame,data.speedSVD) + data.parent.instance.speed.getValue(data.parent.frame,data.parent.speedSVD);
						break;
					case EXTEND_DIV_UNRECEIVE://速度は親要素の値を加算しない
						data.moveLen += this.speed.getValue(data.frame,data.speedSVD);
						break;
					default:
					case EXTEND_DIV_CREATE_RECEIVE://速度は親要素の値で固定
						data.moveLen += this.speed.getValue(data.frame,data.speedSVD) + data.parentSpeed;
						break;
				}

				//direction

				data.localD = data.initD;

				if(directionFlag) {
					float dx = directionX.getValue(data.frame,data.directionXSVD);
					float dy = directionY.getValue(data.frame,data.directionYSVD);
					float dz = directionZ.getValue(data.frame,data.directionZSVD);

					if(directionExtendDiv == EXTEND_DIV_RECEIVE) {//親と同じ方向にする

						dx += data.parent.instance.directionX.getValue(data.parent.frame,data.parent.directionXSVD);
						dy += data.parent.instance.directionY.getValue(data.parent.frame,data.parent.directionYSVD);
						dz += data.parent.instance.directionZ.getValue(data.parent.frame,data.parent.directionZSVD);
					} else if(directionExtendDiv == EXTEND_DIV_CREATE_RECEIVE) {//生成時引き継ぎ

						dx += data.parentDirection.X;
						dy += data.parentDirection.Y;
						dz += data.parentDirection.Z;
					}

					Quaternion dQ = Quaternion.CreateFromYawPitchRoll(MathHelper.ToRadians(dx),MathHelper.ToRadians(dy),MathHelper.ToRadians(dz));
					data.localD = Vector3.Transform(data.localD,dQ);

					//回転をかける
					if(rapidD != Vector3.Zero) {
						rapidD = Vector3.Transform(rapidD,dQ);
					}
				}

				// E.g. localD +X, moveLen 20, initPos zero and no orbit give (20,0,0).
				worldD = data.localD * data.moveLen + initPos + rapidD;
			}

			// localPos is relative to rapidPos, the spawn point the creator passed in;
			// localRapidPos is relative to the root and is where emitters and rapidLast children
			// spawn.
			data.localPos = worldD;
			worldD = worldD + data.rapidPos;
			data.localRapidPos = worldD;

			if(handleRotateFlag) {

				data.handleMatrix = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(data.root.effectRotate.X),MathHelper.ToRadians(data.root.effectRotate.Y),MathHelper.ToRadians(data.root.effectRotate.Z));
				worldD = Vector3.Transform(worldD,data.handleMatrix);
			}

			//座標を世界座標にする
			if(targetFlag) {

				Vector3 effectPos = data.root.effectPos;

				//対象物の移動量を加算

				GameObjectInfo targetObj = GameObjectManager.getGameObject(data.root.target);
				if(targetObj != null) {
					Vector2 nowTargetPos = targetObj.getPos();
					Vector2 d = nowTargetPos - data.root.targetInitPos;
					effectPos = new Vector3(effectPos.X + d.X,effectPos.Y - d.Y,effectPos.Z);
				}

				data.worldPos = effectPos;
			} else {
				data.worldPos = data.root.effectPos;
			}

			Vector3 pos = worldD + data.worldPos;

			data.worldMatrix = Matrix.CreateTranslation(pos);

			//現在座標の格納

			data.nowD = pos - data.nowPos;
			data.nowD.Normalize();

			data.nowPos = pos;

			// actionSub runs after the new position is stored, so emitters spawn from this frame's
			// position; frame advances only afterwards.
			this.actionSub(data);

			data.frame++;

			return true;
		}

		abstract public void actionSub(EffectData data);

		/// <summary>
		/// Returns false when this instance should be removed: its own life is over and it has no
		/// children left.
		/// </summary>
		public bool action(EffectData data) {

			bool isExist = false;

			if(data.finishFlag != true) {
				isExist = this.actionBase(data);
			}

			// A child that returns false is released and removed, and i steps back so the next
			// child is not skipped.
			for(int i = 0;i < data.childList.Count;i++) {
				EffectData child = data.childList[i];

				bool flag = child.action();

				if(flag == false) {
					child.release();

					data.childList.RemoveAt(i);
					i--;
				}
			}

			//生存自体は終了しているが、子要素が存在している場合は終了とみなさない
			if(!isExist && data.childList.Count == 0) {
				return false;
			}

			// Fields are stepped after the children and do not keep the instance alive.
			for(int i = 0;i < data.fieldList.Count;i++) {
				EffectData field = data.fieldList[i];

				bool flag = field.action();

				if(flag == false) {
					field.release();

					data.fieldList.RemoveAt(i);
					i--;
				}
			}

			return true;
		}

		public void paint(EffectData data) {

			// The instance's own drawing depends on frame, not lifeTime; children are painted
			// either way.
			if(data.frame < life || mugenFlag) {
				paintSub(data);
			}

			for(int i = 0;i < data.childList.Count;i++) {
				EffectData child = data.childList[i];

				child.paint();
			}
		}

		abstract public void paintSub(EffectData data);

		/// <summary>
		/// Sets the parent, root and goal links on the new instance; copying goal this way passes
		/// the root's goal down to every descendant.
		/// </summary>
		protected void registChild(EffectData parent,EffectData child) {
			child.parent = parent;
			child.root = parent.root;
			child.goal = parent.goal;

			parent.childList.Add(child);
		}

		/// <summary>
		/// Fields get only a parent link; root and goal are left as create set them.
		/// </summary>
		protected void registField(EffectData parent,EffectData field) {
			field.parent = parent;

			parent.fieldList.Add(field);
		}

		/// <summary>
		/// Marks the instance to fade over fadeOutTime frames, then applies the same call to every
		/// child and field. With a zero fade, every child and field is released and dropped at
		/// once, and the instance itself ends the next time actionBase runs past its delay.
		/// </summary>
		public void delete(EffectData data,int fadeOutTime) {
			data.deleteFadeFlag = true;
			data.fadeOutTime = fadeOutTime;
			data.nowFadeOutTime = 0;
			// Pulls lifeTime forward so a finite life ends within the fade, e.g. life 60, fade 10
			// and lifeTime 20 jump to 50, ending ten frames later; a lifeTime already past 50 is
			// kept.
			if(data.instance.life > 0 && !data.instance.mugenFlag && data.lifeTime < (data.instance.life - fadeOutTime)) {
				data.lifeTime = data.instance.life - fadeOutTime;
			}

			if(fadeOutTime == 0) {
				for(int i = 0;i < data.childList.Count;i++) {
					data.childList[i].instance.delete(data.childList[i],fadeOutTime);
					data.childList[i].release();
				}
				data.childList.Clear();

				for(int i = 0;i < data.fieldList.Count;i++) {
					data.fieldList[i].instance.delete(data.fieldList[i],fadeOutTime);
					data.fieldList[i].release();
				}
				data.fieldList.Clear();
			} else {
				for(int i = 0;i < data.childList.Count;i++) {
					data.childList[i].instance.delete(data.childList[i],fadeOutTime);
				}

				for(int i = 0;i < data.fieldList.Count;i++) {
					data.fieldList[i].instance.delete(data.fieldList[i],fadeOutTime);
				}
			}
		}

		//子要素に描画クラスがあるか参照してカメラを返す
		public Camera getChildCamera() {
			return recursiveGetCamera(this);
		}

		/// <summary>
		/// Checks a node's direct children for a draw item first, then searches each child subtree
		/// in order. The first draw item found picks its camera by drawPriority; the search returns
		/// null when the tree holds none.
		/// </summary>
		static private Camera recursiveGetCamera(EffectTemplateNode node) {
			for(int i = 0;i < node.childList.Count;i++) {
				if(node.childList[i] is EffectDrawItemTemplate) {
					return EffectManager.vertexEffectManagerList[((EffectDrawItemTemplate)node.childList[i]).drawPriority].getCamera();
				}
			}

			for(int i = 0;i < node.childList.Count;i++) {
				Camera camera = recursiveGetCamera(node.childList[i]);
				if(camera != null) {
					return camera;
				}
			}

			return null;
		}
	}
}
