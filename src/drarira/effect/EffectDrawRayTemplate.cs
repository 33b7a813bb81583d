/*
 * Draws a ribbon that trails behind an effect's moving point, using state kept in the instance's
 * EffectData. createSub binds the width, split-point, color and UV curves to that data and caps
 * the trail length. actionSub runs each update and writes the current local position and a width
 * direction into a ring buffer. paintSub walks that buffer from the newest sample to the oldest
 * and sends two vertices per sample to a VertexEffectManager, blending width, color and texture U
 * along the trail. Nothing is drawn until actionSub has stored at least two samples.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.animation;
using drarira.xna_component;
using drarira.util;

namespace drarira.effect
{
	[Serializable]
	public class EffectDrawRayTemplate : EffectDrawItemTemplate
	{
		//max光線数
		public const int RAY_MAX = 60;
		//光線数
		public int drawRayCount;
		/// <summary>
		/// Ray width at the newest sample (drawFirstWidth) and at the oldest (drawLastWidth).
		/// paintSub blends linearly between the two by sample index.
		/// </summary>
		public StateValue drawFirstWidth = new StateValue();
		public EffectEditorStateValueData drawFirstWidthEditorData = new EffectEditorStateValueData();
		public StateValue drawLastWidth = new StateValue();
		public EffectEditorStateValueData drawLastWidthEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Position along the trail where the color gradient changes from first-to-middle to
		/// middle-to-last. paintSub scales it by count-1 to get a sample index. It is bound and
		/// read only when drawRayCenterFlag is set; otherwise it counts as 1.
		/// </summary>
		public StateValue drawSeparateCenter = new StateValue();
		public EffectEditorStateValueData drawSeparateCenterEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// drawRayCenterFlag turns on the three-stop gradient (first, middle, last) split at
		/// drawSeparateCenter. drawWidthCenterFlag adds a center line with its own color set, and
		/// makes paintSub emit a second run for the opposite half of the width.
		/// </summary>
		public bool drawRayCenterFlag;
		public bool drawWidthCenterFlag;

		/// <summary>
		/// Each color group has a flag and RGBA curves. When the flag is off, createSub leaves the
		/// curves unbound and paintSub uses 255 for every channel. This group colors the outer edge
		/// at the newest sample.
		/// </summary>
		public bool drawFirstColorFlag;
		public StateValue drawFirstColorR = new StateValue();
		public StateValue drawFirstColorG = new StateValue();
		public StateValue drawFirstColorB = new StateValue();
		public StateValue drawFirstColorA = new StateValue();
		public EffectEditorStateValueData drawFirstColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Center-line color at the newest sample; used only when drawWidthCenterFlag is also set.
		/// </summary>
		public bool drawFirstCenterColorFlag;
		public StateValue drawFirstCenterColorR = new StateValue();
		public StateValue drawFirstCenterColorG = new StateValue();
		public StateValue drawFirstCenterColorB = new StateValue();
		public StateValue drawFirstCenterColorA = new StateValue();
		public EffectEditorStateValueData drawFirstCenterColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Edge color at the split point; also needs drawRayCenterFlag.
		/// </summary>
		public bool drawMiddleColorFlag;
		public StateValue drawMiddleColorR = new StateValue();
		public StateValue drawMiddleColorG = new StateValue();
		public StateValue drawMiddleColorB = new StateValue();
		public StateValue drawMiddleColorA = new StateValue();
		public EffectEditorStateValueData drawMiddleColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Center-line color at the split point; needs both drawWidthCenterFlag and
		/// drawRayCenterFlag.
		/// </summary>
		public bool drawMiddleCenterColorFlag;
		public StateValue drawMiddleCenterColorR = new StateValue();
		public StateValue drawMiddleCenterColorG = new StateValue();
		public StateValue drawMiddleCenterColorB = new StateValue();
		public StateValue drawMiddleCenterColorA = new StateValue();
		public EffectEditorStateValueData drawMiddleCenterColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Edge color at the oldest sample.
		/// </summary>
		public bool drawLastColorFlag;
		public StateValue drawLastColorR = new StateValue();
		public StateValue drawLastColorG = new StateValue();
		public StateValue drawLastColorB = new StateValue();
		public StateValue drawLastColorA = new StateValue();
		public EffectEditorStateValueData drawLastColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Center-line color at the oldest sample; needs drawWidthCenterFlag.
		/// </summary>
		public bool drawLastCenterColorFlag;
		public StateValue drawLastCenterColorR = new StateValue();
		public StateValue drawLastCenterColorG = new StateValue();
		public StateValue drawLastCenterColorB = new StateValue();
		public StateValue drawLastCenterColorA = new StateValue();
		public EffectEditorStateValueData drawLastCenterColorEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Binds each curve to its state data in the instance's EffectData, under the same flag
		/// combinations that paintSub tests before reading it. Keep the two sets of conditions
		/// identical when a group is added or changed. The last step fixes the trail length for
		/// this instance.
		/// </summary>
		public override void createSub(EffectData data)
		{
			drawFirstWidth.setStateValueData(data.drawFirstWidthSVD);
			drawLastWidth.setStateValueData(data.drawLastWidthSVD);

			if (drawRayCenterFlag)
			{
				drawSeparateCenter.setStateValueData(data.drawSeparateCenterSVD);
			}
			if (drawFirstColorFlag)
			{
				drawFirstColorR.setStateValueData(data.drawFirstColorRSVD);
				drawFirstColorG.setStateValueData(data.drawFirstColorGSVD);
				drawFirstColorB.setStateValueData(data.drawFirstColorBSVD);
				drawFirstColorA.setStateValueData(data.drawFirstColorASVD);
			}
			if (drawFirstCenterColorFlag && drawWidthCenterFlag)
			{
				drawFirstCenterColorR.setStateValueData(data.drawFirstCenterColorRSVD);
				drawFirstCenterColorG.setStateValueData(data.drawFirstCenterColorGSVD);
				drawFirstCenterColorB.setStateValueData(data.drawFirstCenterColorBSVD);
				drawFirstCenterColorA.setStateValueData(data.drawFirstCenterColorASVD);
			}

			if (drawMiddleColorFlag && drawRayCenterFlag)
			{
				drawMiddleColorR.setStateValueData(data.drawMiddleColorRSVD);
				drawMiddleColorG.setStateValueData(data.drawMiddleColorGSVD);
				drawMiddleColorB.setStateValueData(data.drawMiddleColorBSVD);
				drawMiddleColorA.setStateValueData(data.drawMiddleColorASVD);
			}
			if (drawMiddleCenterColorFlag && drawWidthCenterFlag && drawRayCenterFlag)
			{
				drawMiddleCenterColorR.setStateValueData(data.drawMiddleCenterColorRSVD);
				drawMiddleCenterColorG.setStateValueData(data.drawMiddleCenterColorGSVD);
				drawMiddleCenterColorB.setStateValueData(data.drawMiddleCenterColorBSVD);
				drawMiddleCenterColorA.setStateValueData(data.drawMiddleCenterColorASVD);
			}

			if (drawLastColorFlag)
			{
				drawLastColorR.setStateValueData(data.drawLastColorRSVD);
				drawLastColorG.setStateValueData(data.drawLastColorGSVD);
				drawLastColorB.setStateValueData(data.drawLastColorBSVD);
				drawLastColorA.setStateValueData(data.drawLastColorASVD);
			}
			if (drawLastCenterColorFlag && drawWidthCenterFlag)
			{
				drawLastCenterColorR.setStateValueData(data.drawLastCenterColorRSVD);
				drawLastCenterColorG.setStateValueData(data.drawLastCenterColorGSVD);
				drawLastCenterColorB.setStateValueData(data.drawLastCenterColorBSVD);
				drawLastCenterColorA.setStateValueData(data.drawLastCenterColorASVD);
			}

			// The UV curves are bound only with drawUvFlag; paintSub then falls back to a length
			// of 1 and a scroll of 0.
			if (drawUvFlag)
			{
				drawUVScrollU.setStateValueData(data.drawUVScrollUSVD);
				drawUVScrollV.setStateValueData(data.drawUVScrollVSVD);
				drawUVLenU.setStateValueData(data.drawUVLenUSVD);
				drawUVLenV.setStateValueData(data.drawUVLenVSVD);
			}

			// Clamps the requested count to the buffer size. For example, drawRayCount 100 gives
			// 60. A value of 0 or 1 means paintSub never draws, because it needs two samples.
			data.drawRayMaxCount = Math.Min(drawRayCount, RAY_MAX);
		}
        /// <summary>
        /// Adds one sample to the ring buffer in EffectData on each call. The slot it writes is
        /// overwritten again after RAY_MAX calls.
        /// </summary>
        public override void actionSub(EffectData data)
		{
			//draw光線位置

			data.drawRayPos[data.drawRayPosIndex] = data.localRapidPos;

			// The width direction is localD turned 90 degrees about the Z axis (roll). For
			// example, (1,0,0) becomes (0,1,0).
			data.drawRayD[data.drawRayPosIndex] = Vector3.Transform(data.localD, Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(0.0f), MathHelper.ToRadians(0.0f), MathHelper.ToRadians(90.0f)));

			// The write index wraps at RAY_MAX, not at drawRayMaxCount. The count is capped
			// separately, so paintSub reads only the newest drawRayCount slots behind this index.
			// Example: after 65 calls with a cap of 60, the index is 5 and the count is 60.
			data.drawRayPosIndex = (data.drawRayPosIndex + 1) % RAY_MAX;
			// The count grows by one per call until it reaches drawRayMaxCount, then stays there
			// while old slots are overwritten.
			if (data.drawRayCount < data.drawRayMaxCount)
			{
				data.drawRayCount++;
			}
		}

        /// <summary>
        /// Resolves the texture and its UV rectangle, then reads every curve once for the current
        /// frame. It then emits the ribbon's vertices, newest sample first, into the manager chosen
        /// by drawPriority, with world mode switched on.
        /// </summary>
        public override void paintSub(EffectData data)
		{
			if (!viewFlag)
			{
				return;
			}

			// At least two samples are needed, because every per-sample step divides by
			// drawRayCount - 1.
			if (data.drawRayCount <= 1)
			{
				return;
			}

			// The target vertex manager is picked from EffectManager's list by drawPriority.
			VertexEffectManager v = EffectManager.vertexEffectManagerList[drawPriority];
			//texture名
			string texName = "";
			//UV座標(左上)
			float u1 = 0.0f;
			float v1 = 0.0f;
			//UV座標(右下)
			float u2 = 1.0f;
			float v2 = 1.0f;

			// Only IMAGE_DIV_NORMAL, IMAGE_DIV_ANIMATION and IMAGE_DIV_NORMAL_UV produce a texture
			// name. Any other mode, a null image name or a null image lookup leaves texName empty,
			// and the method returns without drawing.
			if (drawTexImageName != null)
			{
				if (drawTexImageDiv == IMAGE_DIV_NORMAL || drawTexImageDiv == IMAGE_DIV_ANIMATION)
				{
					AnimationImageData aid = null;
					//コピー
					if (drawTexImageDiv == IMAGE_DIV_NORMAL)
					{
						// A fixed image is looked up by name; an animated image is chosen by ID
						// and the current frame.
						aid = EffectManager.animationManager.imageList[drawTexImageName];
					}
					else
					{
						aid = EffectManager.animationManager.getImage(drawTexImageName, drawTexImageID, data.frame);
					}

					//複数の画像を使用
					if (aid != null)
					{
						// The texture name is the animation file name followed by the image's
						// texture number.
						texName = EffectManager.animationManager.animationFileName + aid.texNo;
						Texture2D tex = ResourceManager.getInstance().getTexture(texName);

						//uv座標計算

						float rtw = tex.Width;
						float rth = tex.Height;

						// Converts the image's pixel rectangle to 0-1 UVs by dividing by the
						// texture size. For example, x=32 and w=64 on a 256-wide texture give
						// u1=0.125 and u2=0.375.
						u1 = aid.x / rtw;
						v1 = aid.y / rth;

						u2 = (aid.x + aid.w) / rtw;
						v2 = (aid.y + aid.h) / rth;
					}
				}
				else if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
				{
					//固定画像を使用
					texName = drawTexImageName;
				}
			}
			if (texName == "")
			{
				return;
			}

			//添字
			int j = 0;
			// The UV curves only affect IMAGE_DIV_NORMAL_UV; the other modes use u1..u2 and
			// v1..v2.
			float uvLenU = (drawUvFlag) ? drawUVLenU.getValue(data.frame, data.drawUVLenUSVD) : 1.0f;
			float uvLenV = (drawUvFlag) ? drawUVLenV.getValue(data.frame, data.drawUVLenVSVD) : 1.0f;
			float uvScrollU = (drawUvFlag) ? drawUVScrollU.getValue(data.frame, data.drawUVScrollUSVD) : 0.0f;
			float uvScrollV = (drawUvFlag) ? drawUVScrollV.getValue(data.frame, data.drawUVScrollVSVD) : 0.0f;


			float firstWidth = drawFirstWidth.getValue(data.frame, data.drawFirstWidthSVD);
			float lastWidth = drawLastWidth.getValue(data.frame, data.drawLastWidthSVD);

			// U step per sample, so that the newest sample gets the highest U and the oldest the
			// lowest. For example, u1=0.125, u2=0.375 and 5 samples give a step of 0.0625, which
			// puts sample 4 at 0.125.
			float scale = 0;
			if (this.drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
			{
				// In NORMAL_UV mode the U span is uvLenU, and the newest sample starts at
				// uvScrollU + uvLenU.
				scale = uvLenU / (data.drawRayCount - 1);
			}
			else
			{
				scale = (u2 - u1) / (data.drawRayCount - 1);
			} //色計算

			// A color group that is switched off reads as opaque white, 255 per channel, so the
			// gradient blends toward white at that stop.
			float firstR = (drawFirstColorFlag) ? drawFirstColorR.getValue(data.frame, data.drawFirstColorRSVD) : 255.0f;

			float firstG = (drawFirstColorFlag) ? drawFirstColorG.getValue(data.frame, data.drawFirstColorGSVD) : 255.0f;
			float firstB = (drawFirstColorFlag) ? drawFirstColorB.getValue(data.frame, data.drawFirstColorBSVD) : 255.0f;
			float firstA = (drawFirstColorFlag) ? drawFirstColorA.getValue(data.frame, data.drawFirstColorASVD) : 255.0f;

			float firstCenterR = (drawFirstCenterColorFlag && drawWidthCenterFlag) ? drawFirstCenterColorR.getValue(data.frame, data.drawFirstCenterColorRSVD) : 255.0f;

			float firstCenterG = (drawFirstCenterColorFlag && drawWidthCenterFlag) ? drawFirstCenterColorG.getValue(data.frame, data.drawFirstCenterColorGSVD) : 255.0f;
			float firstCenterB = (drawFirstCenterColorFlag && drawWidthCenterFlag) ? drawFirstCenterColorB.getValue(data.frame, data.drawFirstCenterColorBSVD) : 255.0f;
			float firstCenterA = (drawFirstCenterColorFlag && drawWidthCenterFlag) ? drawFirstCenterColorA.getValue(data.frame, data.drawFirstCenterColorASVD) : 255.0f;

			float middleR = (drawMiddleColorFlag && drawRayCenterFlag) ? drawMiddleColorR.getValue(data.frame, data.drawMiddleColorRSVD) : 255.0f;

			float middleG = (drawMiddleColorFlag && drawRayCenterFlag) ? drawMiddleColorG.getValue(data.frame, data.drawMiddleColorGSVD) : 255.0f;
			float middleB = (drawMiddleColorFlag && drawRayCenterFlag) ? drawMiddleColorB.getValue(data.frame, data.drawMiddleColorBSVD) : 255.0f;
			float middleA = (drawMiddleColorFlag && drawRayCenterFlag) ? drawMiddleColorA.getValue(data.frame, data.drawMiddleColorASVD) : 255.0f;

			float middleCenterR = (drawMiddleCenterColorFlag && drawWidthCenterFlag && drawRayCenterFlag) ? drawMiddleCenterColorR.getValue(data.frame, data.drawMiddleCenterColorRSVD) : 255.0f;

			float middleCenterG = (drawMiddleCenterColorFlag && drawWidthCenterFlag && drawRayCenterFlag) ? drawMiddleCenterColorG.getValue(data.frame, data.drawMiddleCenterColorGSVD) : 255.0f;
			float middleCenterB = (drawMiddleCenterColorFlag && drawWidthCenterFlag && drawRayCenterFlag) ? drawMiddleCenterColorB.getValue(data.frame, data.drawMiddleCenterColorBSVD) : 255.0f;
			float middleCenterA = (drawMiddleCenterColorFlag && drawWidthCenterFlag && drawRayCenterFlag) ? drawMiddleCenterColorA.getValue(data.frame, data.drawMiddleCenterColorASVD) : 255.0f;

			float lastR = (drawLastColorFlag) ? drawLastColorR.getValue(data.frame, data.drawLastColorRSVD) : 255.0f;

			float lastG = (drawLastColorFlag) ? drawLastColorG.getValue(data.frame, data.drawLastColorGSVD) : 255.0f;
			float lastB = (drawLastColorFlag) ? drawLastColorB.getValue(data.frame, data.drawLastColorBSVD) : 255.0f;
			float lastA = (drawLastColorFlag) ? drawLastColorA.getValue(data.frame, data.drawLastColorASVD) : 255.0f;

			float lastCenterR = (drawLastCenterColorFlag && drawWidthCenterFlag) ? drawLastCenterColorR.getValue(data.frame, data.drawLastCenterColorRSVD) : 255.0f;

			float lastCenterG = (drawLastCenterColorFlag && drawWidthCenterFlag) ? drawLastCenterColorG.getValue(data.frame, data.drawLastCenterColorGSVD) : 255.0f;
			float lastCenterB = (drawLastCenterColorFlag && drawWidthCenterFlag) ? drawLastCenterColorB.getValue(data.frame, data.drawLastCenterColorBSVD) : 255.0f;
			float lastCenterA = (drawLastCenterColorFlag && drawWidthCenterFlag) ? drawLastCenterColorA.getValue(data.frame, data.drawLastCenterColorASVD) : 255.0f;

			float centerSep = (drawRayCenterFlag) ? drawSeparateCenter.getValue(data.frame, data.drawSeparateCenterSVD) : 1.0f;
			// Turns the split fraction into a sample index. For example, 0.5 with 11 samples gives
			// 5: samples 0-5 blend first to middle, and samples 6-10 blend middle to last.
			centerSep = (data.drawRayCount - 1) * centerSep;

			// Width falls linearly from firstWidth at the newest sample to lastWidth at the
			// oldest. For example, 8 to 2 over 5 samples steps down by 1.5.
			float widthScale = (firstWidth - lastWidth) / (data.drawRayCount - 1);

			//色の濃さ
			float a = 1.0f;
			// Alpha multiplier. It ramps up from 0 over the first fadeIn frames, then down over
			// the last fadeOut frames of life unless mugenFlag is set. For example, life 100 and
			// fadeOut 20 at frame 90 give 0.5.
			if (data.frame < fadeIn)
			{
				a = (float) data.frame / fadeIn;
			}
			else if (data.frame > life - fadeOut && !mugenFlag)
			{
				a = -((data.frame - life) / (float) fadeOut);
			}
			// A deletion fade scales the multiplier further by the share of fadeOutTime still
			// left. For example, 3 of 12 frames elapsed gives 0.75.
			if (data.deleteFadeFlag)
			{
				a *= 1.0f - data.nowFadeOutTime / (float) data.fadeOutTime;
			}

			// A single Color is reused for every vertex; each branch below sets all four channels
			// before it is used.
			Color color = new Color(255, 255, 255, 255);

			// Ray positions are stored in local space, so world mode uses the handle matrix
			// followed by a translation to worldPos. It is switched off again after drawing.
			v.isWorld = true;
			v.world = data.handleMatrix * Matrix.CreateTranslation(data.worldPos);

			float u = 0;
			float tv = 0;

			Vector3 vertexPos = Vector3.Zero;


			// Starts one slot behind the write index, at the newest sample, and walks back. The
			// wrap check inside the loop also covers a write index of 0.
			int rayIndex = data.drawRayPosIndex - 1;

			//Start:1つ目
			while (j < data.drawRayCount)
			{
				if (rayIndex == -1)
				{
					rayIndex = RAY_MAX - 1;
				}

				Vector3 rayPos = data.drawRayPos[rayIndex];

				// Edge color comes from the three-stop gradient split at centerSep, or else from a
				// straight first-to-last blend. Alpha is scaled by the fade multiplier a.
				if (drawRayCenterFlag)
				{
					if (centerSep < j)
					{
						// Past the split, blends middle to last over the remaining
						// count-1-centerSep samples.
						color.R = (byte) ((middleR) - (middleR - lastR) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
						color.G = (byte) ((middleG) - (middleG - lastG) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
						color.B = (byte) ((middleB) - (middleB - lastB) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
						color.A = (byte) ((middleA - ((middleA - lastA) / (data.drawRayCount - 1 - centerSep) * (j - centerSep))) * a);
					}
					else
					{
						// Up to and including the split, blends first to middle; at j equal to
						// centerSep the result is exactly the middle color.
						color.R = (byte) (firstR - (firstR - middleR) / centerSep * j);
						color.G = (byte) (firstG - (firstG - middleG) / centerSep * j);
						color.B = (byte) (firstB - (firstB - middleB) / centerSep * j);
						color.A = (byte) ((firstA - ((firstA - middleA) / centerSep * j)) * a);
					}
				}
				else
				{
					// Two-stop case. For example, firstR 255 and lastR 55 over 5 samples lower R
					// by 50 per step, so sample 2 gets 155.
					color.R = (byte) (firstR - (firstR - lastR) / (data.drawRayCount - 1) * j);
					color.G = (byte) (firstG - (firstG - lastG) / (data.drawRayCount - 1) * j);
					color.B = (byte) (firstB - (firstB - lastB) / (data.drawRayCount - 1) * j);
					color.A = (byte) ((firstA - ((firstA - lastA) / (data.drawRayCount - 1) * j)) * a);
				}

				// The positive-side edge uses the top of the V range (uvScrollV or v1).
				if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
				{
					u = uvScrollU + uvLenU - scale * j;
					tv = uvScrollV;
				}
				else
				{
					u = u2 - scale * j;
					tv = v1;
				}


				//width計算

				float width = firstWidth - widthScale * j;

				// First vertex of the pair: half the current width out from the sample along the
				// width direction.
				vertexPos = rayPos + data.drawRayD[rayIndex] * (width / 2);


				v.addVertex(texName, vertexPos, color, new Vector2(u, tv));

				//最初の光線のとき前に複製
				if (j == 0)
				{
					// The run's first vertex is emitted twice, and after the loop its last vertex
					// is emitted once more, so each run starts and ends with a repeated vertex.
					v.addVertex(texName, vertexPos, color, new Vector2(u, tv));
				}


				//中心波長指定ありcolorCenter適用
				if (drawWidthCenterFlag)
				{
					// With a center line, the second vertex is the sample point itself, colored
					// from the center color set and mapped to the middle of the V range. Otherwise
					// it is the opposite edge at the bottom of the V range, and the result is a
					// single band.
					if (drawRayCenterFlag)
					{
						if (centerSep < j)
						{
							color.R = (byte) ((middleCenterR) - (middleCenterR - lastCenterR) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.G = (byte) ((middleCenterG) - (middleCenterG - lastCenterG) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.B = (byte) ((middleCenterB) - (middleCenterB - lastCenterB) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.A = (byte) ((middleCenterA - ((middleCenterA - lastCenterA) / (data.drawRayCount - 1 - centerSep) * (j - centerSep))) * a);
						}
						else
						{
							color.R = (byte) (firstCenterR - (firstCenterR - middleCenterR) / centerSep * j);
							color.G = (byte) (firstCenterG - (firstCenterG - middleCenterG) / centerSep * j);
							color.B = (byte) (firstCenterB - (firstCenterB - middleCenterB) / centerSep * j);
							color.A = (byte) ((firstCenterA - ((firstCenterA - middleCenterA) / centerSep * j)) * a);
						}
					}
					else
					{
						color.R = (byte) (firstCenterR - (firstCenterR - lastCenterR) / (data.drawRayCount - 1) * j);
						color.G = (byte) (firstCenterG - (firstCenterG - lastCenterG) / (data.drawRayCount - 1) * j);
						color.B = (byte) (firstCenterB - (firstCenterB - lastCenterB) / (data.drawRayCount - 1) * j);
						color.A = (byte) ((firstCenterA - ((firstCenterA - lastCenterA) / (data.drawRayCount - 1) * j)) * a);
					}

					if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
					{
						tv = uvScrollV + uvLenV / 2.0f;
					}
					else
					{
						// Midpoint of the image's V range; for example, v1 0.25 and v2 0.75 give
						// 0.5.
						tv = (v2 - v1) / 2 + v1;
					}


					vertexPos = rayPos;
				}
				else
				{
					if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
					{
						tv = uvScrollV + uvLenV;
					}
					else
					{
						tv = v2;
					}


					vertexPos = rayPos - data.drawRayD[rayIndex] * (width / 2);
				}


				
				// Each sample adds an edge vertex and then a center or far-edge vertex, so the
				// vertices alternate across the ribbon from newest to oldest.
				v.addVertex(texName, vertexPos, color, new Vector2(u, tv));
				j++;
				rayIndex--;
			}

			//最後の光線のとき後ろに複製
			v.addVertex(texName, vertexPos, color, new Vector2(u, tv));

			//1つ目終わり

			//中心波長指定ありあさっての方向に線をもう一度引く

			if (drawWidthCenterFlag)
			{
				// Second run, for the center-line case: the other half of the ribbon, from the
				// center line (center colors, mid V) to the negative-side edge (edge colors,
				// bottom V). It uses the same index walk and the same repeated first and last
				// vertices.
				j = 0;

				rayIndex = data.drawRayPosIndex - 1;
				while (j < data.drawRayCount)
				{
					if (rayIndex == -1)
					{
						rayIndex = RAY_MAX - 1;
					}

					Vector3 rayPos = data.drawRayPos[rayIndex];

					if (drawRayCenterFlag)
					{
						if (centerSep < j)
						{
							color.R = (byte) ((middleCenterR) - (middleCenterR - lastCenterR) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.G = (byte) ((middleCenterG) - (middleCenterG - lastCenterG) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.B = (byte) ((middleCenterB) - (middleCenterB - lastCenterB) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.A = (byte) ((middleCenterA - ((middleCenterA - lastCenterA) / (data.drawRayCount - 1 - centerSep) * (j - centerSep))) * a);
						}
						else
						{
							color.R = (byte) (firstCenterR - (firstCenterR - middleCenterR) / centerSep * j);
							color.G = (byte) (firstCenterG - (firstCenterG - middleCenterG) / centerSep * j);
							color.B = (byte) (firstCenterB - (firstCenterB - middleCenterB) / centerSep * j);
							color.A = (byte) ((firstCenterA - ((firstCenterA - middleCenterA) / centerSep * j)) * a);
						}
					}
					else
					{
						color.R = (byte) (firstCenterR - (firstCenterR - lastCenterR) / (data.drawRayCount - 1) * j);
						color.G = (byte) (firstCenterG - (firstCenterG - lastCenterG) / (data.drawRayCount - 1) * j);
						color.B = (byte) (firstCenterB - (firstCenterB - lastCenterB) / (data.drawRayCount - 1) * j);
						color.A = (byte) ((firstCenterA - ((firstCenterA - lastCenterA) / (data.drawRayCount - 1) * j)) * a);
					}

					if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
					{
						u = uvScrollU + uvLenU - scale * j;
						tv = uvScrollV + uvLenV / 2.0f;
					}
					else
					{
						u = u2 - scale * j;
						tv = (v2 - v1) / 2 + v1;
					}


					//width計算

					float width = firstWidth - widthScale * j;
					vertexPos = rayPos;


					v.addVertex(texName, vertexPos, color, new Vector2(u, tv));

					//最初の光線のとき前に複製
					if (j == 0)
					{
						v.addVertex(texName, vertexPos, color, new Vector2(u, tv));
					}


					// The center vertex has already been added, so color and V are worked out
					// again for the far edge.
					if (drawRayCenterFlag)
					{
						if (centerSep < j)
						{
							color.R = (byte) ((middleR) - (middleR - lastR) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.G = (byte) ((middleG) - (middleG - lastG) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.B = (byte) ((middleB) - (middleB - lastB) / (data.drawRayCount - 1 - centerSep) * (j - centerSep));
							color.A = (byte) ((middleA - ((middleA - lastA) / (data.drawRayCount - 1 - centerSep) * (j - centerSep))) * a);
						}
						else
						{
							color.R = (byte) (firstR - (firstR - middleR) / centerSep * j);
							color.G = (byte) (firstG - (firstG - middleG) / centerSep * j);
							color.B = (byte) (firstB - (firstB - middleB) / centerSep * j);
							color.A = (byte) ((firstA - ((firstA - middleA) / centerSep * j)) * a);
						}
					}
					else
					{
						color.R = (byte) (firstR - (firstR - lastR) / (data.drawRayCount - 1) * j);
						color.G = (byte) (firstG - (firstG - lastG) / (data.drawRayCount - 1) * j);
						color.B = (byte) (firstB - (firstB - lastB) / (data.drawRayCount - 1) * j);
						color.A = (byte) ((firstA - ((firstA - lastA) / (data.drawRayCount - 1) * j)) * a);
					}

					if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
					{
						tv = uvScrollV + uvLenV;
					}
					else
					{
						tv = v2;
					}

					vertexPos = rayPos - data.drawRayD[rayIndex] * (width / 2);

					v.addVertex(texName, vertexPos, color, new Vector2(u, tv));
					j++;
					rayIndex--;
				}

				v.addVertex(texName, vertexPos, color, new Vector2(u, tv));
			}

			//後始末

			v.isWorld = false;
			// Counts finished ray draws in the shared EffectManager counter; the early returns
			// above skip it.
			EffectManager.drawCount++;
		}
	}
}
