/*
 * Builds the top-level EffectData for a template tree at a given spot. It places the effect with Y
 * flipped, records where the target starts, creates the first goal field if there is one, and then
 * creates and registers one instance per child template.
 */
using System;
using Microsoft.Xna.Framework;
using drarira.game_object;

namespace drarira.effect {
	[Serializable]
	public class EffectRootTemplate : EffectTemplateNode {

		//エフェクトを生成
		public EffectData createRoot(float x, float y, float z, Vector3 rotate, GameObjectHandle target) {
			EffectData root = EffectManager.createEffectData();

			root.instance = this;
			root.root = root;

			//直交座標系で設定されているので、y軸を反転させて3D座標系に変換
			root.effectPos = new Vector3(EffectManager.offsetX + x,EffectManager.offsetY - y,z);
			root.effectRotate = rotate;

			root.target = target;

			//初期位置の設定
			GameObjectInfo targetObj = GameObjectManager.getGameObject(root.target);
			// targetInitPos is later subtracted from the target's current position so that nodes
			// with targetFlag follow its movement.
			if(targetObj != null) {
				root.targetInitPos = targetObj.getPos();
			}

			//goal生成
			foreach(EffectTemplateNode field in this.fieldList) {
				if(field is EffectFieldGoalTemplate) {
					// The goal is stored on the root rather than registered as a child;
					// registChild then copies it down to every descendant.
					root.goal = field.create(Vector3.Zero,Vector3.Zero,rotate,Vector3.Zero,root);
					break;
				}
			}

			//item生成
			foreach(EffectTemplateNode child in this.childList) {
				EffectData item = child.create(Vector3.Zero,Vector3.Zero,new Vector3(1f,0f,0f),Vector3.Zero,root);

				this.registChild(root,item);
			}

			// With finishFlag set the root never runs actionBase; action still steps its children
			// and keeps the root alive while any remain.
			root.finishFlag = true;

			return root;
		}

		public override void createSub(EffectData data) {

		}

		public override void actionSub(EffectData data) {

		}

		public override void paintSub(EffectData data) {

		}

	}
}
