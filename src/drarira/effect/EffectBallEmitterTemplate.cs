/*
 * Spawns the child templates from points on or inside a sphere around the emitter, in bursts on a
 * fixed frame interval. createSub binds each StateValue to its slot in the per-instance
 * EffectData, and actionSub reads the values back from those same slots each frame. On each
 * emitting frame it picks a base direction, then for each of count spawns computes a point on the
 * sphere and an optional inward or outward direction. Each child is then created at that point and
 * registered on the parent data.
 */
namespace drarira.effect
{
	using Microsoft.Xna.Framework;
	using System;
	using drarira.util;

	/// <summary>
	/// 球状から出るエフェクトまとめ.
	/// </summary>
	[Serializable]
	public class EffectBallEmitterTemplate : EffectEmitterTemplate
	{
		/// <summary>
		/// Sphere radius. A spawn lands exactly this far from the center when emitterOutsideFlag is
		/// set, otherwise at a random distance in [0, R).
		/// </summary>
		public StateValue emitterBallR = new StateValue();
		public EffectEditorStateValueData emitterBallREditorData = new EffectEditorStateValueData();
		/// <summary>
		/// Base rotation of the spawn offset in degrees. The X value is passed as yaw, Y as pitch
		/// and Z as roll.
		/// </summary>
		public StateValue emitterBallRotateX = new StateValue();
		public StateValue emitterBallRotateY = new StateValue();
		public StateValue emitterBallRotateZ = new StateValue();
		public EffectEditorStateValueData emitterBallRotateEditorData = new EffectEditorStateValueData();
		/// <summary>
		/// Spread in degrees added at random to both yaw and roll of each offset. 360 reaches every
		/// direction, and smaller values give a cap around the base rotation.
		/// </summary>
		public StateValue emitterBallAngle = new StateValue();
		public EffectEditorStateValueData emitterBallAngleEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// The radius, spread and rotation reuse the drawUVLenU, drawRingAngle and drawTexRotate
		/// slots, and actionSub reads those same slots, so a change to a slot must be made in both
		/// methods.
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
			emitterBallR.setStateValueData(data.drawUVLenUSVD);
			emitterBallAngle.setStateValueData(data.drawRingAngleSVD);
			emitterBallRotateX.setStateValueData(data.drawTexRotateXSVD);
			emitterBallRotateY.setStateValueData(data.drawTexRotateYSVD);
			emitterBallRotateZ.setStateValueData(data.drawTexRotateZSVD);
		}

		public override void actionSub(EffectData data)
		{
			// Emits only when the interval is non-zero, the frame is in [start, end] (an end of 0
			// or less means no end), the frame is a multiple of the interval past start, and the
			// instance is not fading out. For start 10 and interval 5 that means frames 10, 15, 20
			// and so on.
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
								// For IN and OUT the direction is taken from each spawn's offset
								// later, so the emitter rotation is skipped for them.
								if ((emitterDirectionDiv != DIRECTION_IN) &&
									(emitterDirectionDiv != DIRECTION_OUT))
								{
									Quaternion rotMat = Quaternion.CreateFromYawPitchRoll(
										MathHelper.ToRadians(emitterRotateX.getValue(data.frame, data.subRotateXSVD)),
										MathHelper.ToRadians(emitterRotateY.getValue(data.frame, data.subRotateYSVD)),
										MathHelper.ToRadians(emitterRotateZ.getValue(data.frame, data.subRotateZSVD)));
									localD = Vector3.Transform(localD, rotMat);
								}
							}
							// Truncated toward zero, so 2.7 spawns two and zero or less spawns
							// nothing.
							int count = (int)(emitterCount.getValue(data.frame, data.emitterCountSVD));
							float randomD = 0;
							if (emitterRandomDFlag)
							{
								randomD = emitterRandomD.getValue(data.frame, data.emitterRandomDSVD);
							}
							float R = emitterBallR.getValue(data.frame, data.drawUVLenUSVD);
							float Angle = emitterBallAngle.getValue(data.frame, data.drawRingAngleSVD);
							Vector3 offset = new Vector3(1, 0, 0);
							Matrix fireRotMat = Matrix.Identity;
							if (emitterFireRotateFlag)
							{
								// Builds a basis from the parent's direction: local X maps to
								// localD, local Y to right and local Z to up, so fire-rotated
								// offsets turn with the direction of travel.
								Vector3 right = Vector3.Normalize(Vector3.Cross(data.localD, Vector3.Up));
								Vector3 up = Vector3.Normalize(Vector3.Cross(right, data.localD));
								fireRotMat.Backward = up;
								fireRotMat.Right = data.localD;
								fireRotMat.Up = right;
							}

							float rotateX = emitterBallRotateX.getValue(data.frame, data.drawTexRotateXSVD);
							float rotateY = emitterBallRotateY.getValue(data.frame, data.drawTexRotateYSVD);
							float rotateZ = emitterBallRotateZ.getValue(data.frame, data.drawTexRotateZSVD);

							// カメラ.
							Camera camera = getChildCamera();
							Matrix worldView;
							Matrix billView = Matrix.Identity;
							if (emitterBillboardFlag && (camera != null))
							{
								// Clearing translation from the inverted view keeps only the
								// camera's rotation. With row vectors this rotation applies first,
								// then the move to localPos, then the world matrix. With no
								// camera, billView stays identity.
								billView = Matrix.Invert(camera.view);
								billView.M14 = 0;
								billView.M24 = 0;
								billView.M34 = 0;
								billView.M41 = 0;
								billView.M42 = 0;
								billView.M43 = 0;
								billView.M44 = 1;
								worldView = billView * Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
							}
							else
							{
								worldView = Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
							}
							for (int counter = 0; counter < count; counter++)
							{
								Vector3 localD2 = localD; // 同期用.
								bool syncFlag = true;
								Vector3 worldPos = Vector3.Zero;
								// With emitterChildSyncFlag set, only the first child draws a
								// position and direction and the rest reuse them. Otherwise each
								// child draws its own.
								foreach (EffectTemplateNode child in childList)
								{
									if ((syncFlag == true) || (emitterChildSyncFlag == false))
									{
										if (emitterBillboardFlag) // 常にカメラ.
										{
											offset = 
												Vector3.Transform(new Vector3(1, 0, 0),
												Matrix.CreateFromYawPitchRoll(
												MathHelper.ToRadians((float)EffectManager.rand.NextDouble() * Angle),
												MathHelper.ToRadians(0),
												MathHelper.ToRadians((float)EffectManager.rand.NextDouble() * Angle)));
										}
										else if (emitterFireRotateFlag) // 発射回転.
										{
											offset = Vector3.Transform(new Vector3(1, 0, 0),
												Matrix.CreateFromYawPitchRoll(
												MathHelper.ToRadians(rotateX + (float)EffectManager.rand.NextDouble() * Angle),
												MathHelper.ToRadians(rotateY),
												MathHelper.ToRadians(rotateZ + (float)EffectManager.rand.NextDouble() * Angle))
												* fireRotMat);
										}
										else // 通常.
										{
											offset = Vector3.Transform(new Vector3(1, 0, 0),
												Matrix.CreateFromYawPitchRoll(
												MathHelper.ToRadians(rotateX + (float)EffectManager.rand.NextDouble() * Angle),
												MathHelper.ToRadians(rotateY),
												MathHelper.ToRadians(rotateZ + (float)EffectManager.rand.NextDouble() * Angle)));
										}
										offset.Normalize();
										if (emitterOutsideFlag)
										{
											offset *= R;
										}
										else
										{
											offset *= (float)EffectManager.rand.NextDouble() * R;
										}
										if ((emitterDirectionDiv == DIRECTION_IN) || (emitterDirectionDiv == DIRECTION_OUT))
										{
											// The unit offset is the direction for OUT and its
											// negation for IN. It is turned by billView so it
											// matches the turned position.
											localD2 = offset;
											localD2.Normalize();
											if (emitterDirectionDiv == DIRECTION_IN)
											{
												localD2 *= -1;
											}
											if (emitterBillboardFlag) // ビルボード適用.
											{
												localD2 = Vector3.Transform(localD2, billView);
											}
										}
										worldPos = Vector3.Transform(offset, worldView);
										if (emitterRandomDFlag)
										{
											// Each of yaw, pitch and roll gets a random angle in
											// [-randomD/2, randomD/2) degrees. For randomD 30 that
											// is up to 15 degrees either way.
											localD2 = Vector3.Transform(((emitterDirectionDiv == DIRECTION_IN) || (emitterDirectionDiv == DIRECTION_OUT)) ? localD2 : localD,
												Quaternion.CreateFromYawPitchRoll(
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD)),
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD)),
												MathHelper.ToRadians(-(randomD / 2.0f) + (float)(EffectManager.rand.NextDouble() * randomD))));
										}
										syncFlag = false;
									}
									// The world position goes through worldView, but the rapid
									// position adds the untransformed local offset.
									EffectData childData = child.create(worldPos, data.localRapidPos + offset, localD2, data.root.effectRotate, data);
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
