/*
 * Emits bursts of child effect instances from a single point on a frame schedule. createSub binds
 * the emitter's curves to slots on the EffectData. actionSub runs from the base actionBase after
 * the position is updated each frame. It decides whether this frame fires, builds a base
 * direction, and creates every child template count times, registering each result under the
 * emitting instance.
 */
using Microsoft.Xna.Framework;
using System;

namespace drarira.effect {
	[Serializable]
	public class EffectPointEmitterTemplate : EffectEmitterTemplate {
		public override void createSub(EffectData data) {
			emitterRotateX.setStateValueData(data.subRotateXSVD);
			emitterRotateY.setStateValueData(data.subRotateYSVD);
			emitterRotateZ.setStateValueData(data.subRotateZSVD);

			emitterCount.setStateValueData(data.emitterCountSVD);

			if(emitterRandomDFlag) {
				emitterRandomD.setStateValueData(data.emitterRandomDSVD);
			}
		}

		public override void actionSub(EffectData data) {
			// A zero interval turns emission off and keeps the modulo below from dividing by zero;
			// frames before emitterStartFrame emit nothing.
			if(emitterInterval != 0 && data.frame >= emitterStartFrame) {
				// An end frame of zero or less means there is no end; past a positive end frame no
				// burst fires.
				if(emitterEndFrame < data.frame && emitterEndFrame > 0) {
				} else {
					// Fires every emitterInterval frames counted from the start frame, e.g. start
					// 10 and interval 5 fire at frames 10, 15 and 20.
					if(((data.frame - emitterStartFrame) % emitterInterval) == 0) {
						//delete中のフラグが至っていない
						if(!data.deleteFadeFlag) {
							Vector3 d = new Vector3(1f,0f,0f);
							if(emitterDirectionDiv == DIRECTION_RANDOM) {
								// Each component is drawn from [-150,150) and then normalized; the
								// emitter rotation is not applied on this path.
								d = new Vector3((float)(EffectManager.rand.NextDouble() * 300) - 150,(float)(EffectManager.rand.NextDouble() * 300) - 150,(float)(EffectManager.rand.NextDouble() * 300) - 150);
								d.Normalize();
							} else {
								if(emitterDirectionDiv == DIRECTION_FORWARD) {//常に親要素と平行
									d = data.localD;
								}

								// The rotation curves give degrees: the X curve feeds yaw, Y feeds
								// pitch and Z feeds roll.
								Quaternion Q = Quaternion.CreateFromYawPitchRoll(MathHelper.ToRadians(emitterRotateX.getValue(data.frame,data.subRotateXSVD)),MathHelper.ToRadians(emitterRotateY.getValue(data.frame,data.subRotateYSVD)),MathHelper.ToRadians(emitterRotateZ.getValue(data.frame,data.subRotateZSVD)));
								d = Vector3.Transform(d,Q);
							}

							// The count is truncated to int, so a value of zero or less emits
							// nothing this burst.
							int count = (int)this.emitterCount.getValue(data.frame,data.emitterCountSVD);

							float randF = 0;
							if(this.emitterRandomDFlag) {
								randF = this.emitterRandomD.getValue(data.frame,data.emitterRandomDSVD);
							}

							for(int s = 0;s < count;s++) {
								Vector3 nextD = d;

								bool firstFlag = true;
								foreach(EffectTemplateNode node in this.childList) {
									// Without sync every child gets its own jittered direction;
									// with sync only the first child draws one, and later children
									// in the same burst reuse it.
									if(firstFlag || !emitterChildSyncFlag) {
										if(emitterRandomDFlag) {
											// Each axis is jittered uniformly within ±randF/2
											// degrees, e.g. a randF of 30 gives up to ±15.
											nextD = Vector3.Transform(d,Quaternion.CreateFromYawPitchRoll(MathHelper.ToRadians(-randF / 2 + (float)(EffectManager.rand.NextDouble() * randF)),MathHelper.ToRadians(-randF / 2 + (float)(EffectManager.rand.NextDouble() * randF)),MathHelper.ToRadians(-randF / 2 + (float)(EffectManager.rand.NextDouble() * randF))));
										}

										firstFlag = false;
									}

									// Children spawn at the emitter's current position relative to
									// the root and take the root's rotation as their handle
									// rotation.
									EffectData item = node.create(data.localRapidPos,data.localRapidPos,nextD,data.root.effectRotate,data);
									registChild(data,item);
								}
							}
						}
					}
				}
			}
		}

		public override void paintSub(EffectData data) {

		}
	}
}
