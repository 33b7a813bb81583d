/*
 * Builds a flat ring or arc from values that animate per frame, and emits it as textured, coloured
 * vertices into the vertex manager chosen by drawPriority. createSub links each StateValue to its
 * state data in EffectData, but only for the features whose flags are set. paintSub later reads
 * those values for the current frame under the same flag conditions, so createSub must run first.
 * paintSub picks the texture and its UV rectangle and places the ring with one of three
 * world-matrix modes. It then works out colours and fade and walks the arc once; in separate mode
 * it walks back along an inner band, so both bands form one unbroken run of vertices.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.util;
using drarira.xna_component;
using drarira.animation;

namespace drarira.effect
{
    /// <summary>
    /// エフェクトのリングテンプレートです。
    /// </summary>
    [Serializable]
    public class EffectDrawRingTemplate : EffectDrawItemTemplate
    {

        /// <summary>
        /// Number of segments the arc is split into. Both the sweep angle and the U range are
        /// divided by it, so 36 segments over 360 degrees gives 10 degrees each. Every segment adds
        /// one outer and one inner vertex per band.
        /// </summary>
        public int drawRingVertexCount;

        /// <summary>
        /// When set, paintSub orients the ring with the camera's rotation and ignores
        /// drawTexRotateX/Y/Z and handleMatrix. It is checked before drawRingFireRotateFlag and
        /// wins over it.
        /// </summary>
        public bool drawRingBillboardFlag;
        /// <summary>
        /// Used only when billboarding is off. It builds the ring's basis from data.localD and then
        /// applies drawTexRotateX/Y/Z. handleMatrix is not applied in this mode either.
        /// </summary>
        public bool drawRingFireRotateFlag;

        // separate関連
        public bool drawSeparateFlag;
        /// <summary>
        /// Read only together with drawSeparateFlag. When both are set, the middle height comes
        /// from drawRingCenterH; otherwise it is interpolated between the inner and outer heights
        /// by the separate centre value.
        /// </summary>
        public bool drawRingCenterHFlag;

        /// <summary>
        /// Enables drawTexColorR/G/B/A, which colour the middle edge shared by the two bands in
        /// separate mode. Without separate mode this flag changes nothing.
        /// </summary>
        public bool drawTexColorFlag;
        /// <summary>
        /// When off, the outer edge keeps white, fully opaque 255 channels.
        /// </summary>
        public bool drawTexOutsideColorFlag;
        /// <summary>
        /// When off, the inner edge keeps white, fully opaque 255 channels.
        /// </summary>
        public bool drawTexInsideColorFlag;

        /// <summary>
        /// Angles in degrees passed to Matrix.CreateFromYawPitchRoll in this order, so X is yaw, Y
        /// is pitch and Z is roll. They are unused in billboard mode.
        /// </summary>
        public StateValue drawTexRotateX = new StateValue();
        public StateValue drawTexRotateY = new StateValue();
        public StateValue drawTexRotateZ = new StateValue();
        public EffectEditorStateValueData drawTexRotateEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// In separate mode this is only the radius of the inner band's inner edge, because the
        /// outer band's inner edge is moved outward by drawSeparateCenter.
        /// </summary>
        public StateValue drawRingInsideR = new StateValue();
        public EffectEditorStateValueData drawRingInsideREditorData = new EffectEditorStateValueData();

        /// <summary>
        /// The outer radius is multiplied by drawRingScaleW on the first axis and drawRingScaleH on
        /// the second, so unequal scales give an ellipse.
        /// </summary>
        public StateValue drawRingOutsideR = new StateValue();
        public EffectEditorStateValueData drawRingOutsideREditorData = new EffectEditorStateValueData();

        // セパレート
        public StateValue drawSeparateCenter = new StateValue();
        /// <summary>
        /// The drawSeparateCenter value above is a fraction between the inner and outer radius.
        /// With inner 10, outer 30 and fraction 0.5, the bands meet at radius 20.
        /// </summary>
        public EffectEditorStateValueData drawSeparateCenterEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// Scale factors applied to every radius, after the cosine and sine respectively.
        /// </summary>
        public StateValue drawRingScaleW = new StateValue();
        public StateValue drawRingScaleH = new StateValue();
		public EffectEditorStateValueData drawRingScaleEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// Height of the inner edge, written into the third vertex component; the ring itself lies
        /// in the first two components.
        /// </summary>
        public StateValue drawRingInsideH = new StateValue();
        public EffectEditorStateValueData drawRingInsideHEditorData = new EffectEditorStateValueData();

        // セパレート
        public StateValue drawRingCenterH = new StateValue();
        /// <summary>
        /// The drawRingCenterH value above is used only when both drawSeparateFlag and
        /// drawRingCenterHFlag are set.
        /// </summary>
        public EffectEditorStateValueData drawRingCenterHEditorData = new EffectEditorStateValueData();

        public StateValue drawRingOutsideH = new StateValue();
        public EffectEditorStateValueData drawRingOutsideHEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// Start angle in degrees. Both it and the sweep are negated before use, so increasing
        /// either turns in the same direction.
        /// </summary>
        public StateValue drawRingStartD = new StateValue();
        public EffectEditorStateValueData drawRingStartDEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// Sweep angle in degrees: 360 closes the ring, smaller values leave an open arc.
        /// </summary>
        public StateValue drawRingAngle = new StateValue();
        public EffectEditorStateValueData drawRingAngleEditorData = new EffectEditorStateValueData();

        // セパレート
        public StateValue drawTexColorR = new StateValue();
        /// <summary>
        /// Like the other colour groups, these channels are treated as 0 to 255 values and
        /// truncated by a byte cast when the Color is built.
        /// </summary>
        public StateValue drawTexColorG = new StateValue();
        public StateValue drawTexColorB = new StateValue();
        public StateValue drawTexColorA = new StateValue();
        public EffectEditorStateValueData drawTexColorEditorData = new EffectEditorStateValueData();

        public StateValue drawTexOutsideColorR = new StateValue();
        public StateValue drawTexOutsideColorG = new StateValue();
        public StateValue drawTexOutsideColorB = new StateValue();
        public StateValue drawTexOutsideColorA = new StateValue();
        public EffectEditorStateValueData drawTexOutsideColorEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// In separate mode the inside colour goes on the inner band's inner edge; otherwise it
        /// goes on the single band's inner edge.
        /// </summary>
        public StateValue drawTexInsideColorR = new StateValue();
        public StateValue drawTexInsideColorG = new StateValue();
        public StateValue drawTexInsideColorB = new StateValue();
        public StateValue drawTexInsideColorA = new StateValue();
        public EffectEditorStateValueData drawTexInsideColorEditorData = new EffectEditorStateValueData();

        /// <summary>
        /// このテンプレートを用いて初期化処理を行います。
        /// </summary>
        /// <param name="data">例によって各ステートを保持しているので</param>
        public override void createSub(EffectData data)
        {
            // Each call links a StateValue to its entry in EffectData, and paintSub passes that
            // same entry back into getValue every frame.
            drawTexRotateX.setStateValueData(data.drawTexRotateXSVD);
            drawTexRotateY.setStateValueData(data.drawTexRotateYSVD);
            drawTexRotateZ.setStateValueData(data.drawTexRotateZSVD);

            drawRingInsideR.setStateValueData(data.drawRingInsideRSVD);
            drawRingOutsideR.setStateValueData(data.drawRingOutsideRSVD);

            // Linked only in separate mode, and paintSub reads drawSeparateCenter only under the
            // same condition. The two checks must stay in step.
            if (drawSeparateFlag)
            {
                drawSeparateCenter.setStateValueData(data.drawSeparateCenterSVD);
            }

            drawRingScaleW.setStateValueData(data.drawRingScaleWSVD);
            drawRingScaleH.setStateValueData(data.drawRingScaleHSVD);
            drawRingInsideH.setStateValueData(data.drawRingInsideHSVD);

            // The centre height is linked only when both flags are set, which matches the branch
            // in paintSub that reads it.
            if (drawSeparateFlag && drawRingCenterHFlag)
            {
                drawRingCenterH.setStateValueData(data.drawRingCenterHSVD);
            }

            drawRingOutsideH.setStateValueData(data.drawRingOutsideHSVD);
            drawRingStartD.setStateValueData(data.drawRingStartDSVD);
            drawRingAngle.setStateValueData(data.drawRingAngleSVD);

            // Star色だけ、セパレートのみでしか有効にしない
            if (drawSeparateFlag && drawTexColorFlag)
            {
                drawTexColorR.setStateValueData(data.drawTexColorRSVD);
                drawTexColorG.setStateValueData(data.drawTexColorGSVD);
                drawTexColorB.setStateValueData(data.drawTexColorBSVD);
                drawTexColorA.setStateValueData(data.drawTexColorASVD);
            }

            // Outer colours are linked only with their flag; without it paintSub keeps the 255
            // defaults.
            if (drawTexOutsideColorFlag)
            {
                drawTexOutsideColorR.setStateValueData(data.drawTexOutsideColorRSVD);
                drawTexOutsideColorG.setStateValueData(data.drawTexOutsideColorGSVD);
                drawTexOutsideColorB.setStateValueData(data.drawTexOutsideColorBSVD);
                drawTexOutsideColorA.setStateValueData(data.drawTexOutsideColorASVD);
            }

            // Inner colours follow the same rule as the outer ones.
            if (drawTexInsideColorFlag)
            {
                drawTexInsideColorR.setStateValueData(data.drawTexInsideColorRSVD);
                drawTexInsideColorG.setStateValueData(data.drawTexInsideColorGSVD);
                drawTexInsideColorB.setStateValueData(data.drawTexInsideColorBSVD);
                drawTexInsideColorA.setStateValueData(data.drawTexInsideColorASVD);
            }

            // UV scroll and length are linked for every mode except IMAGE_DIV_3D, although
            // paintSub reads them only in IMAGE_DIV_NORMAL_UV mode.
            if (drawUvFlag && drawTexImageDiv != IMAGE_DIV_3D)
            {
                drawUVScrollU.setStateValueData(data.drawUVScrollUSVD);
                drawUVScrollV.setStateValueData(data.drawUVScrollVSVD);
                drawUVLenU.setStateValueData(data.drawUVLenUSVD);
                drawUVLenV.setStateValueData(data.drawUVLenVSVD);
            }
        }

        /// <summary>
        /// このテンプレートを用いて演算処理を行います。
        /// </summary>
        /// <param name="data">例によって各ステートを保持しているので</param>
        public override void actionSub(EffectData data)
        {
        }


        /// <summary>
        /// リングテンプレートを用いて、実際に描画を呼び出します。
        /// </summary>
        /// <param name="data"></param>
        public override void paintSub(EffectData data)
        {
            // A hidden ring adds no vertices and does not increase EffectManager.drawCount.
            if(!viewFlag)
			{
                return;
			}
			
            // This template draws nothing in IMAGE_DIV_3D mode.
            if(drawTexImageDiv == IMAGE_DIV_3D)
            {
                return;
            }
           	// drawPriority indexes vertexEffectManagerList directly, so it must be a valid index
           	// into that list.
           	VertexEffectManager vertexEffectManager = EffectManager.vertexEffectManagerList[drawPriority];

            string imageName = "";

            // The default UV rectangle is the whole texture, from 0 to 1 on both axes.
            float border_left = 0;
            float border_top = 0;
            float border_right = 1;
            float border_bottom =1;

            if(drawTexImageName != null)
            {

               if( drawTexImageDiv == IMAGE_DIV_NORMAL || drawTexImageDiv == IMAGE_DIV_ANIMATION )
               {
                   AnimationImageData image = null;

                   if( drawTexImageDiv == IMAGE_DIV_NORMAL )
                   {
                       // A static image is looked up by name alone.
                       image = EffectManager.animationManager.imageList[drawTexImageName];
                   }
                   else
                   {
                       // An animated image is picked by name, ID and the current frame.
                       image = EffectManager.animationManager.getImage( drawTexImageName,  drawTexImageID,  data.frame );
                   }


                   if( image != null )
                   {
                       // The texture key is animationFileName followed by texNo.
                       imageName = EffectManager.animationManager.animationFileName + image.texNo;

                       Texture2D texture = ResourceManager.getInstance().getTexture(imageName);

                       float tex_w = texture.Width;
                       float tex_h = texture.Height;

                       // The image's pixel rectangle becomes normalized texture coordinates. For
                       // example, x 64 and w 64 on a 256-pixel-wide texture give left 0.25 and
                       // right 0.5.
                       border_left = image.x/tex_w;
                       border_top = image.y/tex_h;
                       border_right = (image.x+image.w)/tex_w;
                       border_bottom = (image.y+image.h)/tex_h;
                   }
               }
               else if( drawTexImageDiv == IMAGE_DIV_NORMAL_UV )
               {
                  // In this mode the name itself is the texture key and the borders stay 0 to 1.
                  // The UV comes from the scroll and length values instead.
                  imageName = drawTexImageName;
               }
            }

            // Drawing stops when no name was set: for a null drawTexImageName, a mode other than
            // the three handled, or a null image.
            if(imageName == "")
                return;
            
            // Step angle per segment, in radians and negated. An angle of 360 over 36 segments
            // gives -10 degrees, about -0.1745 radians.
            float division = MathHelper.ToRadians(-drawRingAngle.getValue(data.frame,data.drawRingAngleSVD) / drawRingVertexCount);
            float startAngleD = drawRingStartD.getValue(data.frame,data.drawRingStartDSVD);


            float scaleW = drawRingScaleW.getValue(data.frame,data.drawRingScaleWSVD);
            float scaleH = drawRingScaleH.getValue(data.frame,data.drawRingScaleHSVD);

            // UVの幅とスクロール量
            float uvLenU = 1;
            // These defaults hold in IMAGE_DIV_NORMAL_UV mode without drawUvFlag: the full texture
            // width and height with no scroll.
            float uvLenV = 1;
            float uvScrollV = 0;
            float uvScrollU = 0;

            if(drawUvFlag && drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
            {
                uvLenU = drawUVLenU.getValue(data.frame,data.drawUVLenUSVD);
                uvLenV = drawUVLenV.getValue(data.frame,data.drawUVLenVSVD);
                uvScrollV = drawUVScrollV.getValue(data.frame,data.drawUVScrollVSVD);
                uvScrollU = drawUVScrollU.getValue(data.frame,data.drawUVScrollUSVD);
            }
            else if(drawTexImageDiv != IMAGE_DIV_NORMAL_UV)
            {
                // For atlas images, U spans only the sub-image's width starting at its left edge;
                // V is taken from the borders further down.
                uvScrollU = border_left;
                uvLenU = border_right - border_left;
            }

            // ポリゴンの角度ごとのU幅
            float unitU = uvLenU / drawRingVertexCount;

            // テクスチャのv
            float centerV = 0;
            // centerV is the V of the inner-edge vertices and vertexV that of the outer-edge ones.
            // With scroll 0 and length 1, separate mode gives 0.5 and 1, so the outer band shows
            // the lower half; otherwise they are 0 and 1. unitU shares uvLenU equally, e.g. 1 over
            // 4 segments gives 0.25.
            float vertexV = 0;

            if(drawSeparateFlag)
            {
                // 頂点とセンターでテクスチャのVが異なる
                if(drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
                {
                    centerV = uvScrollV + uvLenV / 2;
                    vertexV = uvScrollV + uvLenV;
                }
                else
                {
                    centerV = (border_bottom - border_top) / 2 + border_top;
                    vertexV = border_bottom; 
                }
            }
            else if(drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
            {
                centerV = uvScrollV;
                vertexV = uvScrollV + uvLenV;
            }
            else
            {
                centerV = border_top;
                vertexV = border_bottom;
            }

            // 外円の半径
            float outsideR = drawRingOutsideR.getValue(data.frame,data.drawRingOutsideRSVD);
            // 外円の端のXZ
            float outEdgeX = outsideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD)) * scaleW;
            // Positions are stored as the first two Vector3 components with the height third, so
            // the ring lies in the local X/Y plane and its heights run along Z.
            float outEdgeZ = outsideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD)) * scaleH;

            // 内円の半径
            float insideR = drawRingInsideR.getValue(data.frame,data.drawRingInsideRSVD);

            // セパレートのセンター座標
            float centerPower = 1;
            // centerPower moves the outer band's inner edge: 0 keeps drawRingInsideR, and 1
            // shrinks the outer band to zero width.
            if(drawSeparateFlag)
            {
                centerPower = drawSeparateCenter.getValue(data.frame,data.drawSeparateCenterSVD);
                insideR += ( outsideR - insideR ) * centerPower;
            }

            // 内円の端のXZ
            float inEdgeX = insideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD)) * scaleW;
            float inEdgeZ = insideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD)) * scaleH;

            // isWorld stays true while this ring's vertices are added and is reset to false at the
            // end.
            vertexEffectManager.isWorld = true;

            // 面向きの指定に伴い、ワールド行列構築を変更
            if(drawRingBillboardFlag)
            {
                //ビルボードの時だよ
                Matrix wBm = Matrix.Invert(vertexEffectManager.getCamera().view);
                // Clearing the translation row and the last column leaves only the camera's
                // rotation. The ring then faces the camera while localPos and worldMatrix still
                // place it.
                wBm.M14 = 0;
                wBm.M24 = 0;
                wBm.M34 = 0;
                wBm.M41 = 0;
                wBm.M42 = 0;
                wBm.M43 = 0;
                wBm.M44 = 1.0f;
                vertexEffectManager.world = wBm * Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
            }
            else if(drawRingFireRotateFlag)
            {
                // ファイヤーローテートの時だよ
                Matrix a = Matrix.Identity;

                // x is perpendicular to both localD and Up, and y completes the basis. If localD
                // is parallel to Up, the cross product is zero and no direction results.
                Vector3 x = Vector3.Normalize(Vector3.Cross(data.localD, Vector3.Up));
                Vector3 y = Vector3.Normalize(Vector3.Cross(x, data.localD));


                // localD becomes the ring's first axis. In XNA's row-vector order, a is applied
                // before the rotation rBa.
                a.Backward = y;
                a.Right = data.localD;
                a.Up = x;

                Matrix rBa = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(drawTexRotateX.getValue(data.frame,data.drawTexRotateXSVD)),MathHelper.ToRadians(drawTexRotateY.getValue(data.frame,data.drawTexRotateYSVD)),MathHelper.ToRadians(drawTexRotateZ.getValue(data.frame,data.drawTexRotateZSVD)));

                Matrix m = a * rBa;

                vertexEffectManager.world = m * Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
            }
            else
            {
                // 面向き指定がない場合、回転値をワールド行列にいれこむ
                Matrix rBa = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(drawTexRotateX.getValue(data.frame,data.drawTexRotateXSVD)),MathHelper.ToRadians(drawTexRotateY.getValue(data.frame,data.drawTexRotateYSVD)),MathHelper.ToRadians(drawTexRotateZ.getValue(data.frame,data.drawTexRotateZSVD)));

                // Only this mode includes handleMatrix, between the localPos translation and
                // worldMatrix.
                vertexEffectManager.world = rBa * Matrix.CreateTranslation(data.localPos) * data.handleMatrix * data.worldMatrix;
            }


            // Doubleの場合線の色になるので初期化
            float insideColorR = 255;
            // White, fully opaque defaults apply to every channel whose colour flag is off.
            float insideColorG = 255;
            float insideColorB = 255;
            float insideColorA = 255;

            float texColorR = 255;
            float texColorG = 255;
            float texColorB = 255;
            float texColorA = 255;

            float outsideColorR = 255;
            float outsideColorG = 255;
            float outsideColorB = 255;
            float outsideColorA = 255;


            if(drawTexInsideColorFlag)
            {
                insideColorR = drawTexInsideColorR.getValue(data.frame,data.drawTexInsideColorRSVD);
                insideColorG = drawTexInsideColorG.getValue(data.frame,data.drawTexInsideColorGSVD);
                insideColorB = drawTexInsideColorB.getValue(data.frame,data.drawTexInsideColorBSVD);
                insideColorA = drawTexInsideColorA.getValue(data.frame,data.drawTexInsideColorASVD);
            }

            if(drawTexOutsideColorFlag)
            {
                outsideColorR = drawTexOutsideColorR.getValue(data.frame,data.drawTexOutsideColorRSVD);
                outsideColorG = drawTexOutsideColorG.getValue(data.frame,data.drawTexOutsideColorGSVD);
                outsideColorB = drawTexOutsideColorB.getValue(data.frame,data.drawTexOutsideColorBSVD);
                outsideColorA = drawTexOutsideColorA.getValue(data.frame,data.drawTexOutsideColorASVD);
            }

            float fadeInOutAlpha = 1;

            if(data.frame < fadeIn)
            {
                // With fadeIn 10, frame 5 gives 0.5. A zero fadeIn never reaches this division for
                // non-negative frames.
                fadeInOutAlpha = data.frame / (float)fadeIn;
            }
            else if(data.frame > life-fadeOut && mugenFlag == false)
            {
                // This equals (life - frame) / fadeOut: with life 100, fadeOut 20 and frame 90 it
                // gives 0.5. It is skipped while mugenFlag is set.
                fadeInOutAlpha = -((float)(data.frame-life) / (float)fadeOut);
            }
            
            if(data.deleteFadeFlag == true)
	        {
		        // The delete fade scales the alpha further: 3 of 12 frames elapsed multiplies it
		        // by 0.75.
		        fadeInOutAlpha = fadeInOutAlpha*( 1 - (float)data.nowFadeOutTime/(float)data.fadeOutTime );
	        }

            Color texColor;
            Color outsideColor;
            float alpha;

            if(drawSeparateFlag)
            {
                // セパレートの時はテクスチャの色が意味が変わるので

                if(drawTexColorFlag)
                {
                    texColorR = drawTexColorR.getValue(data.frame,data.drawTexColorRSVD);
                    texColorG = drawTexColorG.getValue(data.frame,data.drawTexColorGSVD);
                    texColorB = drawTexColorB.getValue(data.frame,data.drawTexColorBSVD);
                    texColorA = drawTexColorA.getValue(data.frame,data.drawTexColorASVD);
                }

                alpha = texColorA * fadeInOutAlpha;
                // The byte cast drops fractions, so alpha 255 at fade 0.5 gives 127.5, which
                // becomes 127. Inside the outer band, the tex colour sits on its inner edge and
                // the outside colour on its outer edge.
                texColor = new Color((int)(byte)texColorR, (int)(byte)texColorG, (int)(byte)texColorB, (int)(byte)alpha);

                alpha = outsideColorA * fadeInOutAlpha;
                outsideColor = new Color((int)(byte)outsideColorR, (int)(byte)outsideColorG, (int)(byte)outsideColorB, (int)(byte)alpha);
            }
            else
            {
                // テクスチャの色計算
                alpha = insideColorA * fadeInOutAlpha;
                // A single band uses the inside colour at its inner edge and the outside colour at
                // its outer edge.
                texColor = new Color((int)(byte)insideColorR, (int)(byte)insideColorG, (int)(byte)insideColorB, (int)(byte)alpha);

                alpha = outsideColorA * fadeInOutAlpha;
                outsideColor = new Color((int)(byte)outsideColorR, (int)(byte)outsideColorG, (int)(byte)outsideColorB, (int)(byte)alpha);
            }

            float vertexOutH;
            float vertexInH;
            float inH = drawRingInsideH.getValue(data.frame,data.drawRingInsideHSVD);
            float centerH = 0;
            float outH = drawRingOutsideH.getValue(data.frame,data.drawRingOutsideHSVD);

            if(drawSeparateFlag)
            {
                if(drawRingCenterHFlag)
                {
                    centerH = drawRingCenterH.getValue(data.frame,data.drawRingCenterHSVD);
                }
                else
                {
                    // Interpolates from the lower height toward the higher one, whichever edge has
                    // it. inH 0 and outH 10 at power 0.3 give 3, and so do inH 10 and outH 0.
                    centerH = (Math.Max(outH,inH)-Math.Min(outH,inH))*centerPower+Math.Min(outH,inH);
                }

                // 頂点のH
                vertexOutH = centerH;
                // vertexOutH is used on inner-edge vertices and vertexInH on outer-edge vertices.
                vertexInH = outH;
            }
            else
            {
                vertexOutH = inH;
                vertexInH = outH;
            }

            // Adds an extra copy of the first outer vertex, at the same position and U as the
            // loop's first vertex. The sequence therefore starts on a doubled vertex.
            vertexEffectManager.addVertex(imageName, new Vector3(outEdgeX,
            outEdgeZ,
            vertexInH),outsideColor,new Vector2(uvScrollU,vertexV));
            // 外円の最初の座標を保管しておいて、最後に描く 
            for(int i=0;i<drawRingVertexCount;i++)
            {
                // Each pass adds the outer and inner vertex at angle step i, then moves both
                // positions to step i+1, so after the loop they sit at the end angle. With 4
                // segments the U values are 0, 0.25, 0.5 and 0.75.
                vertexEffectManager.addVertex(imageName, new Vector3(outEdgeX,
                outEdgeZ,
                vertexInH),outsideColor,new Vector2(unitU*i+uvScrollU,vertexV));

                vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX,inEdgeZ,vertexOutH),texColor,new Vector2(unitU*i+uvScrollU,centerV));

                outEdgeX = outsideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division * (i+1))) *scaleW;
                outEdgeZ = outsideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division * (i+1))) * scaleH;

                inEdgeX = insideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division * (i+1))) * scaleW;
                inEdgeZ = insideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division * (i+1))) * scaleH;
            }

            //外側のつなげ
            vertexEffectManager.addVertex(imageName, new Vector3(outEdgeX,
            outEdgeZ,
            vertexInH),outsideColor,new Vector2(uvLenU+uvScrollU,vertexV));

            // The closing pair at the end angle uses U uvLenU+uvScrollU, so this band adds 2N+3
            // vertices for N segments.
            vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX,inEdgeZ,vertexOutH),texColor,new Vector2(uvLenU+uvScrollU,centerV));

            if(drawSeparateFlag)
            {
                //内側
                if(drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
                {
                    // The inner band takes the upper half of the V range.
                    centerV = uvScrollV;
                    vertexV = uvScrollV + uvLenV / 2;
                }
                else
                {
                    centerV = border_top;
                    vertexV = (border_bottom - border_top) / 2 + border_top;
                }

                // 小円に立てなおす(内側が小円という意図)
                outsideR = insideR;
                // 外円の端のXZを移動
                outEdgeX = outsideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division * drawRingVertexCount)) * scaleW;
                // The middle radius now becomes the inner band's outer edge, placed at the end
                // angle. Its first vertex matches the outer band's last inner vertex in position,
                // height, colour and UV, so the run continues without a gap.
                outEdgeZ = outsideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division * drawRingVertexCount)) * scaleH;
                // Read again because insideR was replaced by the interpolated middle radius.
                insideR = drawRingInsideR.getValue(data.frame,data.drawRingInsideRSVD);
                inEdgeX = insideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division * drawRingVertexCount)) * scaleW;
                inEdgeZ = insideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division * drawRingVertexCount)) * scaleH;

                alpha = insideColorA * fadeInOutAlpha;
                // Inner band colours: the inside colour on its inner edge and the tex colour on
                // the shared middle edge.
                texColor = new Color((int)(byte)insideColorR, (int)(byte)insideColorG, (int)(byte)insideColorB, (int)(byte)alpha);
                alpha = texColorA * fadeInOutAlpha;
                outsideColor = new Color((int)(byte)texColorR, (int)(byte)texColorG, (int)(byte)texColorB, (int)(byte)alpha);

                vertexOutH = inH;
                vertexInH = centerH;

                // count walks from N down to 1. Each pass adds vertices at angle step count and
                // moves to count-1, tracing the band from the end angle back to the start.
                int j = 0, count = drawRingVertexCount;
                while(j < drawRingVertexCount)
                {
                    vertexEffectManager.addVertex(imageName, new Vector3(outEdgeX,
                    outEdgeZ,
                    vertexInH),outsideColor,new Vector2(unitU*count+uvScrollU,vertexV));

                    vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX,inEdgeZ,vertexOutH),texColor,new Vector2(unitU*count+uvScrollU,centerV));

                    outEdgeX = outsideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division * (count-1))) * scaleW;
                    outEdgeZ = outsideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division * (count-1))) * scaleH;

                    inEdgeX = insideR * (float)Math.Cos(-MathHelper.ToRadians(startAngleD) + (division *(count-1))) * scaleW;
                    inEdgeZ = insideR * (float)Math.Sin(-MathHelper.ToRadians(startAngleD) + (division *(count-1))) * scaleH;
                    j++;count--;
                }
                // After the loop both positions sit at the start angle, where the closing pair
                // uses U uvScrollU.
                vertexEffectManager.addVertex(imageName, new Vector3(outEdgeX,
                outEdgeZ,
                vertexInH),outsideColor,new Vector2(uvScrollU,vertexV));

                vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX, inEdgeZ,vertexOutH),texColor,new Vector2(uvScrollU,centerV));

                // The last inner vertex is added twice; the single-band branch does the same, so
                // both modes end on a doubled vertex.
                vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX,inEdgeZ,vertexOutH),texColor,new Vector2(uvScrollU,centerV));
            }
            else
            {
                vertexEffectManager.addVertex(imageName, new Vector3(inEdgeX,inEdgeZ,vertexOutH),texColor,new Vector2(uvLenU+uvScrollU,centerV));
            }

            vertexEffectManager.isWorld = false;

            // Counts each ring that reached this point, i.e. one that was visible and had a
            // texture.
            EffectManager.drawCount++;
        }
    }
}
