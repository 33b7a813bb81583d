/*
 * Turns one particle's drawing settings into one textured quad or one model on each paint call.
 * createSub binds each animated StateValue to the matching StateValueData on the EffectData.
 * paintSub later reads those same fields back using that data's frame, so createSub must run on a
 * given data before paintSub reads values for it. paintSub first picks a texture with a UV
 * rectangle, or a model, according to drawTexImageDiv. It then computes a fade factor from the
 * frame and builds a world matrix in one of three orientation modes, and finally hands six
 * vertices, or a model transform and colour, to the VertexEffectManager chosen by drawPriority.
 * actionSub does nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.util;
using drarira.animation;
using drarira.xna_component;

namespace drarira.effect
{
    [Serializable]
    public class EffectDrawParticleTemplate : EffectDrawItemTemplate
    {
        /// <summary>　
        /// 拡張情報：炎の回転。ビルボードの回転ではなくＸＹＺのそれぞれの回転。
        /// </summary>
        public bool drawFireRotateFlag = false;
        /// <summary>　
        /// 拡張情報：カメラに向けて描画するビルボード。
        /// </summary>
        public bool drawBillboardFlag = false;
        /// <summary>　
        /// 拡張情報：正方形fg。
        /// </summary>
        public bool drawSquareFlag = false;
        /// <summary>　
        /// 拡張情報：テクスチャを中心から見てふたつの色で描画する。
        /// </summary>
        public bool drawSeparateFlag = false;
        /// <summary>　
        /// 拡張情報：テクスチャの色。
        /// </summary>
        public bool drawTexColorFlag = false;
        /// <summary>　
        /// 拡張情報：テクスチャの色（外側）。
        /// </summary>
        public bool drawTexOutsideColorFlag = false;
        /// <summary>　
        /// 拡張情報：テクスチャの色（内側）。
        /// </summary>
        public bool drawTexInsideColorFlag = false;

        /// <summary>　
        /// テクスチャのＸ回転。
        /// </summary>
        public StateValue drawTexRotateX = new StateValue();
        /// <summary>　
        /// テクスチャのＹ回転。
        /// </summary>
        public StateValue drawTexRotateY = new StateValue();
        /// <summary>　
        /// テクスチャのＺ回転。
        /// </summary>
        public StateValue drawTexRotateZ = new StateValue();
        /// <summary>　
        /// テクスチャの回転（エディタ情報）。
        /// </summary>
        public EffectEditorStateValueData drawTexRotateEditorData = new EffectEditorStateValueData();
        
        /// <summary>　
        /// テクスチャの赤色。
        /// </summary>
        public StateValue drawTexColorR = new StateValue();
        /// <summary>　
        /// テクスチャの緑色。
        /// </summary>
        public StateValue drawTexColorG = new StateValue();
        /// <summary>　
        /// テクスチャの青色。
        /// </summary>
        public StateValue drawTexColorB = new StateValue();
        /// <summary>　
        /// テクスチャの透明度。
        /// </summary>
        public StateValue drawTexColorA = new StateValue();
        /// <summary>　
        /// テクスチャの色（エディタ情報）。
        /// </summary>
        public EffectEditorStateValueData drawTexColorEditorData = new EffectEditorStateValueData();
        
        /// <summary>　
        /// テクスチャの赤色（外側）。
        /// </summary>
        public StateValue drawTexOutsideColorR = new StateValue();
        /// <summary>　
        /// テクスチャの緑色（外側）。
        /// </summary>
        public StateValue drawTexOutsideColorG = new StateValue();
        /// <summary>　
        /// テクスチャの青色（外側）。
        /// </summary>
        public StateValue drawTexOutsideColorB = new StateValue();
        /// <summary>　
        /// テクスチャの透明度（外側）。
        /// </summary>
        public StateValue drawTexOutsideColorA = new StateValue();
        /// <summary>　
        /// テクスチャの色（外側、エディタ情報）。
        /// </summary>
        public EffectEditorStateValueData drawTexOutsideColorEditorData = new EffectEditorStateValueData();

        /// <summary>　
        /// テクスチャの赤色（内側）。
        /// </summary>
        public StateValue drawTexInsideColorR = new StateValue();
        /// <summary>　
        /// テクスチャの緑色（内側）。
        /// </summary>
        public StateValue drawTexInsideColorG = new StateValue();
        /// <summary>　
        /// テクスチャの青色（内側）。
        /// </summary>
        public StateValue drawTexInsideColorB = new StateValue();
        /// <summary>　
        /// テクスチャの透明度（内側）。
        /// </summary>
        public StateValue drawTexInsideColorA = new StateValue();
        /// <summary>　
        /// テクスチャの色（内側、エディタ情報）。
        /// </summary>
        public EffectEditorStateValueData drawTexInsideColorEditorData = new EffectEditorStateValueData();
        
        /// <summary>　
        /// テクスチャの幅。
        /// </summary>
        public StateValue drawTexSizeW = new StateValue();
        /// <summary>　
        /// テクスチャの高さ。
        /// </summary>
        public StateValue drawTexSizeH = new StateValue();
        /// <summary>　
        /// テクスチャの大きさ。
        /// </summary>
        public EffectEditorStateValueData drawTexSizeEditorData = new EffectEditorStateValueData();
        
        /// <summary>　
        /// テクスチャを二分割にして描画するときの描画中心位置。
        /// </summary>
        public StateValue drawSeparateCenter = new StateValue();
        /// <summary>　
        /// テクスチャを二分割にして描画するときの描画中心位置。
        /// </summary>
        public EffectEditorStateValueData drawSeparateCenterEditorData = new EffectEditorStateValueData();

        #region createSub(EffectData data) 生成時処理
        /// <summary>
        /// 生成（サブ作成処理関連）。
        /// </summary>
        /// <param name="data">原画情報</param>
        public override void createSub(EffectData data)
        {
            //テクスチャ回転
            drawTexRotateX.setStateValueData(data.drawTexRotateXSVD);
            // Rotation and size are bound in every mode. paintSub reads rotation in the fire and
            // plain modes, and reads size in all modes, including as the 3D model scale.
            drawTexRotateY.setStateValueData(data.drawTexRotateYSVD);
            drawTexRotateZ.setStateValueData(data.drawTexRotateZSVD);
            //テクスチャ色
            if (drawTexColorFlag)
            {
                // Colour values are bound only when drawTexColorFlag is set. paintSub reads them
                // only under the same flag and otherwise uses opaque white, so the two checks must
                // stay in step.
                drawTexColorR.setStateValueData(data.drawTexColorRSVD);
                drawTexColorG.setStateValueData(data.drawTexColorGSVD);
                drawTexColorB.setStateValueData(data.drawTexColorBSVD);
                drawTexColorA.setStateValueData(data.drawTexColorASVD);
            }
            // The outside and inside colours each need their own flag plus drawSeparateFlag, and
            // they are skipped when the source is a 3D model.
            if (drawTexOutsideColorFlag && drawSeparateFlag && drawTexImageDiv != IMAGE_DIV_3D)
            {
                drawTexOutsideColorR.setStateValueData(data.drawTexOutsideColorRSVD);
                drawTexOutsideColorG.setStateValueData(data.drawTexOutsideColorGSVD);
                drawTexOutsideColorB.setStateValueData(data.drawTexOutsideColorBSVD);
                drawTexOutsideColorA.setStateValueData(data.drawTexOutsideColorASVD);
            }
            if (drawTexInsideColorFlag && drawSeparateFlag && drawTexImageDiv != IMAGE_DIV_3D)
            {
                drawTexInsideColorR.setStateValueData(data.drawTexInsideColorRSVD);
                drawTexInsideColorG.setStateValueData(data.drawTexInsideColorGSVD);
                drawTexInsideColorB.setStateValueData(data.drawTexInsideColorBSVD);
                drawTexInsideColorA.setStateValueData(data.drawTexInsideColorASVD);
            }
            //テクスチャの大きさ
            drawTexSizeW.setStateValueData(data.drawTexSizeWSVD);
            // Size is bound unconditionally because every draw path reads it.
            drawTexSizeH.setStateValueData(data.drawTexSizeHSVD);
            //テクスチャを二分割にして描画するときの描画中心位置。
            if (drawSeparateFlag && drawTexImageDiv != IMAGE_DIV_3D)
            {
                // The split centre applies only to separated 2D drawing, so 3D models never bind
                // it.
                drawSeparateCenter.setStateValueData(data.drawSeparateCenterSVD);
            }
            //ＵＶスクロール
            if (drawUvFlag && drawTexImageDiv != IMAGE_DIV_3D)
            {
                // The UV scroll values live on the base template and are bound only for 2D
                // textures with drawUvFlag set.
                drawUVScrollU.setStateValueData(data.drawUVScrollUSVD);
                drawUVScrollV.setStateValueData(data.drawUVScrollVSVD);
                drawUVLenU.setStateValueData(data.drawUVLenUSVD);
                drawUVLenV.setStateValueData(data.drawUVLenVSVD);
            }
        }
        #endregion

        #region actionSub(EffectData data) 実行時処理
        /// <summary>
        /// 実行（アクション []作成[登場退場：m個]作成[登場中：n個]実行 関連）。
        /// </summary>
        /// <param name="data">原画情報</param>
        public override void actionSub(EffectData data)
        {
        }
        #endregion

        #region paintSub(EffectData data) 描画処理
        /// <summary>
        /// 描画。
        /// </summary>
        /// <param name="data">原画情報</param>
        public override void paintSub(EffectData data)
        {
            // Hidden items return before any texture lookup, so they do not count toward
            // EffectManager.drawCount.
            if (!viewFlag)
                return;
            // The manager is picked by drawPriority, so items with the same priority feed the same
            // manager. The name stays empty and mod stays null until a source is found, and the
            // default UVs of 0 to 1 cover the whole texture.
            VertexEffectManager vem = EffectManager.vertexEffectManagerList[drawPriority];
            string name = "";
            ModelData mod = null;
            float u1 = 0, v1 = 0, u2 = 1, v2 = 1;
            if (drawTexImageName != null)
            {
                // Both atlas modes look up a pixel rectangle. NORMAL looks it up by name alone,
                // while ANIMATION also uses the image ID and the current frame, so the rectangle
                // changes as the frame advances.
                if (drawTexImageDiv == IMAGE_DIV_NORMAL || drawTexImageDiv == IMAGE_DIV_ANIMATION)
                {
                    AnimationImageData imageData = null;
                    if (drawTexImageDiv == IMAGE_DIV_NORMAL)
                    {
                        imageData = EffectManager.animationManager.imageList[drawTexImageName];
                    }
                    else 
                    {
                        imageData = EffectManager.animationManager.getImage(drawTexImageName, drawTexImageID, data.frame);
                    }
                    if (imageData != null)
                    {
                        // The texture key is the animation file name with the image's texture
                        // number appended. The pixel rectangle is divided by the texture size to
                        // get UVs, so x 32 and w 32 on a 128-wide texture give u1 0.25 and u2 0.5.
                        name = EffectManager.animationManager.animationFileName + imageData.texNo;
                        Texture2D tex = ResourceManager.getInstance().getTexture(name);
                        float tw = tex.Width, th = tex.Height;
                        u1 = imageData.x / tw;
                        v1 = imageData.y / th;
                        u2 = (imageData.x + imageData.w) / tw;
                        v2 = (imageData.y + imageData.h) / th;
                    }
                }
                else if (drawTexImageDiv == IMAGE_DIV_NORMAL_UV)
                {
                    // NORMAL_UV uses the image name directly as the texture key and keeps the full
                    // 0 to 1 UV range.
                    name = drawTexImageName;
                }
                else if (drawTexImageDiv == IMAGE_DIV_3D)
                {
                    // 3D mode takes a model slot from the manager and loads the named model into
                    // it; no vertices are added for this mode later.
                    mod = vem.getModelData();
                    mod.model = ResourceManager.getInstance().getModel(drawTexImageName);
                }
            }
            // Nothing is drawn when no image name was set, when an atlas lookup returned null, or
            // when the division value matched none of the four modes.
            if (name == "" && mod == null)//modelは対象外。
                return;
            float fade = 1;
            // While fading in, fade is frame / fadeIn, so fadeIn 10 at frame 5 gives 0.5.
            if (data.frame < fadeIn)
            {
                fade = data.frame / (float)fadeIn;
            }
            else if (data.frame > life - fadeOut && !mugenFlag)
            {
                // Near the end of life, unless mugenFlag is set, fade equals (life - frame) /
                // fadeOut; with life 100, fadeOut 20 and frame 90 it is 0.5.
                fade = -((float)(data.frame - life) / (float)fadeOut);
            }
            //削除設定によるフェードアウト。
            if (data.deleteFadeFlag)
            {
                // A delete request fades further on its own timer: nowFadeOutTime 3 of fadeOutTime
                // 12 multiplies fade by 0.75.
                fade *= 1 - (float)data.nowFadeOutTime / (float)data.fadeOutTime;
            }
            Matrix world;
            if (drawBillboardFlag)
            {
                // Inverting the camera view and clearing its translation row and column leaves
                // only the camera's rotation. That rotation turns the quad to face the camera
                // wherever it sits, and the texture rotation values are not applied in this mode.
                Matrix view = Matrix.Invert(vem.getCamera().view);
                view.M14 = 0.0f; view.M24 = 0.0f; view.M34 = 0.0f;
                view.M41 = 0.0f; view.M42 = 0.0f; view.M43 = 0.0f;
                view.M44 = 1.0f;

                // XNA multiplies row vectors left to right, so each vertex is rotated first, then
                // moved to localPos, then placed by data.worldMatrix.
                world = view * Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
            }
            else if (drawFireRotateFlag)
            {
                // Fire mode builds a basis whose local X axis is the direction localD, with the
                // other two axes derived through cross products with world up. Because the quad's
                // width lies along X, the quad stretches along that direction.
                Matrix world2 = Matrix.Identity;
                //Matrixにする。
                Vector3 va = Vector3.Normalize(Vector3.Cross(data.localD, Vector3.Up));
                Vector3 vb = Vector3.Normalize(Vector3.Cross(va, data.localD));
                world2.Backward = vb;
                world2.Right = data.localD;
                world2.Up = va;

                // The three degree values are converted to radians and passed as yaw, pitch and
                // roll in the order X, Y, Z, and they are applied after the direction basis.
                world =
                    world2 *
                    Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(drawTexRotateX.getValue(data.frame, data.drawTexRotateXSVD)),
                    MathHelper.ToRadians(drawTexRotateY.getValue(data.frame, data.drawTexRotateYSVD)),
                    MathHelper.ToRadians(drawTexRotateZ.getValue(data.frame, data.drawTexRotateZSVD))) *
                    Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
            }
            else
            {
                // With neither billboard nor fire mode set, the quad is oriented only by the three
                // animated rotations.
                world =
                    Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(drawTexRotateX.getValue(data.frame, data.drawTexRotateXSVD)),
                    MathHelper.ToRadians(drawTexRotateY.getValue(data.frame, data.drawTexRotateYSVD)),
                    MathHelper.ToRadians(drawTexRotateZ.getValue(data.frame, data.drawTexRotateZSVD))) *
                    Matrix.CreateTranslation(data.localPos) * data.worldMatrix;
            }
            float w = drawTexSizeW.getValue(data.frame, data.drawTexSizeWSVD);
            float h = drawTexSizeH.getValue(data.frame, data.drawTexSizeHSVD);
            // drawSquareFlag ignores the height value and copies the width into it.
            if (drawSquareFlag)
            {
                h = w;
            }
            byte r = 0, g = 0, b = 0, a = 0;
            if (drawTexColorFlag)
            {
                // Each colour value is cast directly to byte, so the bound StateValues are meant
                // to stay within 0 to 255.
                r = (byte)drawTexColorR.getValue(data.frame, data.drawTexColorRSVD);
                g = (byte)drawTexColorG.getValue(data.frame, data.drawTexColorGSVD);
                b = (byte)drawTexColorB.getValue(data.frame, data.drawTexColorBSVD);
                a = (byte)drawTexColorA.getValue(data.frame, data.drawTexColorASVD);
            }
            else
            {
                // Without the colour flag the item is drawn in opaque white, which leaves the
                // texture's own colours unchanged.
                r = 255;
                g = 255;
                b = 255;
                a = 255;
            }
            // Only alpha is faded, so an alpha of 200 with fade 0.5 becomes 100.
            a = (byte)(a * fade);
            if (drawTexImageDiv == IMAGE_DIV_3D)
            {
                // The model is scaled uniformly by the width alone and given the faded colour.
                mod.world = Matrix.CreateScale(w) * world;
                mod.color = new Color(r, g, b, a);
            }
            else
            {
                // The world matrix is set on the manager, and isWorld stays true only while these
                // six vertices are added.
                vem.isWorld = true;
                vem.world = world;

                // Corners are centred on the origin in the XY plane, so w 4 and h 2 give x of ±2
                // and y of ±1. The order is top-left, top-right, bottom-left, bottom-right, with
                // the first and last corners each added twice.
                vem.addVertex(name, new Vector3(-(w / 2), h / 2, 0), new Color(r, g, b, a), new Vector2(u1, v1));
                vem.addVertex(name, new Vector3(-(w / 2), h / 2, 0), new Color(r, g, b, a), new Vector2(u1, v1));

                vem.addVertex(name, new Vector3((w / 2), h / 2, 0), new Color(r, g, b, a), new Vector2(u2, v1));
                vem.addVertex(name, new Vector3(-(w / 2), -(h / 2), 0), new Color(r, g, b, a), new Vector2(u1, v2));

                vem.addVertex(name, new Vector3((w / 2), -(h / 2), 0), new Color(r, g, b, a), new Vector2(u2, v2));
                vem.addVertex(name, new Vector3((w / 2), -(h / 2), 0), new Color(r, g, b, a), new Vector2(u2, v2));
                vem.isWorld = false;
            }
            // drawCount grows by one for each item that reached drawing, in either 2D or 3D mode.
            EffectManager.drawCount++;
        }
        #endregion
    }
}
