/*
 * Spawns the child templates at random points along a straight segment that starts at the
 * emitter's current position. createSub binds StateValues to EffectData slots, and actionSub reads
 * them back each frame. On each emitting frame it works out the base direction and the segment's
 * unit direction once. Then for each of count spawns it picks a distance along the segment and
 * creates and registers every child there.
 */
namespace drarira.effect
{
	using Microsoft.Xna.Framework;
	using System;
	using drarira.util;

	/// <summary>
	/// 線状から出るエフェクトまとめ.
	/// </summary>
	[Serializable]
	public class EffectLineEmitterTemplate : EffectEmitterTemplate
	{
		/// <summary>
		/// Segment length. A spawn lands at a random distance in [0, len) along the line.
		/// </summary>
		public StateValue emitterLineLen = new StateValue();
		public EffectEditorStateValueData emitterLineLenEditorData = new EffectEditorStateValueData();
		/// <summary>
		/// Orientation of the segment in degrees, applied to X as yaw, pitch and roll.
		/// </summary>
		public StateValue emitterLineRotateX = new StateValue();
		public StateValue emitterLineRotateY = new StateValue();
		public StateValue emitterLineRotateZ = new StateValue();
		public EffectEditorStateValueData emitterLineRotateEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// The length and orientation reuse the drawUVLenU and drawTexRotate slots, which actionSub
		/// also reads.
		/// </summary>
		public override void createSub(EffectData data)
		{
			emitterRotateX.setStateValueData(data.subRotateXSVD);
			emitterRotateY.setStateValueData(data.subRotateYSVD);
			emitterRotateZ.setStateValueData(data.subRotateZSVD);
			emitterCount.setStateValueData(data.emitterCountSVD);
			if (emitterRandomDFlag)
			{
				emitterRandomD.setStateValueData(data.emitterRandomDSVD);
			}
			emitterLineLen.setStateValueData(data.drawUVLenUSVD);
			emitterLineRotateX.setStateValueData(data.drawTexRotateXSVD);
			emitterLineRotateY.setStateValueData(data.drawTexRotateYSVD);
			emitterLineRotateZ.setStateValueData(data.drawTexRotateZSVD);
		}

		public override void actionSub(EffectData data)
		{
			// Emits when the interval is non-zero, the frame is in [start, end] (end 0 or less has
			// no limit), the frame minus start is a multiple of the interval, and the instance is
			// not fading out.
			if (emitterInterval != 0)
			{
				if (emitterStartFrame <= data.frame)
				{
					if ((emitterEndFrame >= data.frame) || (emitterEndFrame <= 0))
					{
						if (((data.frame - emitterStartFrame) % emitterInterval == 0)
							&& (data.deleteFadeFlag == false))
						{
							Vector3 localD = new Vector3(1, 0, 0);
							if (emitterDirectionDiv == DIRECTION_RANDOM)
							{
								localD = new Vector3(
									(float)(EffectManager.rand.NextDouble() * 300.0) - 150,
									(float)(EffectManager.rand.NextDouble() * 300.0) - 150,
									(float)(EffectManager.rand.NextDouble() * 300.0) - 150);
								localD.Normalize();
							}
							else
							{
								if (emitterDirectionDiv == DIRECTION_FORWARD)
								{
									localD = data.localD;
								}
								// Unlike the ball and circle emitters, the emitter rotation
								// applies to every non-random mode here.
								Quaternion rotMat = Quaternion.CreateFromYawPitchRoll(
									MathHelper.ToRadians(emitterRotateX.getValue(data.frame, data.subRotateXSVD)),
									MathHelper.ToRadians(emitterRotateY.getValue(data.frame, data.subRotateYSVD)),
									MathHelper.ToRadians(emitterRotateZ.getValue(data.frame, data.subRotateZSVD)));
								localD = Vector3.Transform(localD, rotMat);
							}
							int count = (int)(emitterCount.getValue(data.frame, data.emitterCountSVD));
							float randomD = 0;
							if (emitterRandomDFlag)
							{
								randomD = emitterRandomD.getValue(data.frame, data.emitterRandomDSVD);
							}
							// The segment direction is computed once per emitting frame, so all
							// spawns lie on one line.
							Vector3 offset = new Vector3(1, 0, 0);
							offset = Vector3.Transform(offset, Matrix.CreateFromYawPitchRoll(
								MathHelper.ToRadians(emitterLineRotateX.getValue(data.frame, data.drawTexRotateXSVD)),
								MathHelper.ToRadians(emitterLineRotateY.getValue(data.frame, data.drawTexRotateYSVD)),
								MathHelper.ToRadians(emitterLineRotateZ.getValue(data.frame, data.drawTexRotateZSVD))));
							offset.Normalize();
							float len = emitterLineLen.getValue(data.frame, data.drawUVLenUSVD);
							for (int counter = 0; counter < count; counter++)
							{
								Vector3 localD2 = localD; // 同期用.
								bool syncFlag = true;
								Vector3 worldPos = Vector3.Zero;
								foreach (EffectTemplateNode child in childList)
								{
									// With emitterChildSyncFlag set, only the first child picks a
									// point and direction and the others reuse them.
									if ((syncFlag == true) || (emitterChildSyncFlag == false))
									{
										if (emitterRandomDFlag)
										{
											// Each angle is jittered by a random amount in
											// [-randomD/2, randomD/2) degrees. When randomD is
											// off, localD2 keeps the base direction.
											localD2 = Vector3.Transform(localD,
												Quaternion.CreateFromYawPitchRoll(
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD)),
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD)),
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD))));
										}
										// For len 10, a draw of 0.5 places the spawn 5 units along
										// the segment.
										worldPos = offset * ((float)EffectManager.rand.NextDouble() * len);
										syncFlag = false;
									}
									// The point is added to nowPos directly, with no world matrix,
									// and the same offset is added to the rapid position.
									EffectData childData = child.create(data.nowPos + worldPos, data.localRapidPos + worldPos, localD2, data.root.effectRotate, data);
									registChild(data, childData);
								}
							}
						}
					}
				}
			}
		}

		public override void paintSub(EffectData data)
		{
		}
	}
}
