/*
 * Batches textured, colored vertices and 3D model draws for one frame and renders them in end.
 * Vertices go into one shared array that is carved into a fixed range per image ID on first use;
 * begin rewinds every range and the model counter, addVertex fills them, and end draws each
 * non-empty range as one triangle strip with that image's texture, then draws the queued models.
 * Blend and depth state come from the DrawMode given to init, and the camera is built lazily from
 * the screen size. The expected per-frame order is begin, then addVertex and getModelData calls,
 * then end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using drarira.util;
using drarira.xna_component;

namespace drarira.effect
{
    /// <summary>
    /// 頂点管理クラス
    /// </summary>
    public class VertexEffectManager
    {
        /// <summary>
        /// Chooses the blend setup in end: NORMAL uses non-premultiplied alpha, ADD uses additive
        /// blending, and SUBTRACT leaves the blend state the device already had; all three switch
        /// depth testing off.
        /// </summary>
        public enum DrawMode
        {
            /// <summary>通常描画</summary>
            NORMAL,
            /// <summary>加算描画</summary>
            ADD,
            /// <summary>減算描画</summary>
            SUBTRACT,
        }

        /// <summary>
        /// 頂点キャッシュ
        /// </summary>
        private VertexPositionColorTexture[] vertexCache;

        /// <summary>
        /// 頂点メモリ管理データ
        /// </summary>
        private Dictionary<String, VertexManagerData> vertexCacheManagerData = new Dictionary<String, VertexManagerData>();

        /// <summary>
        /// 頂点キャッシュのメモリ使用箇所
        /// </summary>                
        private int vertexCacheUseMemPos = 0;

        /// <summary>
        /// 3Dモデルキャッシュ
        /// </summary>
        private List<ModelData> modelDataList = new List<ModelData>();

        /// <summary>
        /// 3Dモデルキャッシュの使用箇所
        /// </summary>
        private int modelCount = 0;

        /// <summary>
        /// ワールド行列
        /// </summary>
        public Matrix world;

        /// <summary>
        /// ワールド行列が有効か
        /// </summary>
        public bool isWorld = false;

        /// <summary>
        /// カメラ
        /// </summary>
        public Camera camera;

        /// <summary>
        /// エフェクト
        /// </summary>
        private BasicEffect basicEffect;

        /// <summary>
        /// Device, screen size and mode are all set by init; the size can later change through
        /// resize(w, h).
        /// </summary>
        private GraphicsDevice graphicsDevice;
        
        private float screenWidth;
        private float screenHeight;

        private DrawMode drawMode;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="gd"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="size"></param>
        /// <param name="mode"></param>
        public void init(GraphicsDevice gd, float w, float h, int size, DrawMode mode)
        {
            graphicsDevice = gd;
            screenWidth = w;
            screenHeight = h;
            drawMode = mode;

            // 描画キャッシュを用意しておく
            vertexCache = new VertexPositionColorTexture[size];
            // The cache is sized once here; every image ID later claims 3000 entries from it, so
            // size must cover 3000 per distinct image ID, e.g. 9000 for three IDs.
            for (int i = 0; i < vertexCache.Length; i++)
            {
                vertexCache[i] = new VertexPositionColorTexture();
            }

            // エフェクトを用意しておく
            basicEffect = new BasicEffect(graphicsDevice);
            basicEffect.VertexColorEnabled = true;

            // 3Dモデルキャッシュを用意しておく
            for (int i = 0; i < 1000; i++)
            {
                // A fixed 1000 ModelData objects are appended, which caps getModelData at 1000
                // calls between begin calls; calling init again appends another 1000.
                modelDataList.Add(new ModelData());
            }
        }

        /// <summary>
        /// 破棄する
        /// </summary>
        public void dispose()
        {
            basicEffect.Dispose();
        }

        /// <summary>
        /// 頂点を追加する
        /// </summary>
        /// <param name="imageID"></param>
        /// <param name="pos"></param>
        /// <param name="c"></param>
        /// <param name="uv"></param>
        /// <returns></returns>
        public VertexManagerData addVertex(string imageID, Vector3 pos, Color c, Vector2 uv)
        {
            VertexManagerData data = null;
            // The first vertex for an unseen image ID reserves a fresh 3000-entry range; later
            // calls reuse that range for the life of this object.
            if (vertexCacheManagerData.ContainsKey(imageID))
            {
                data = vertexCacheManagerData[imageID];
            }
            else
            {
                // 新しく作る
                data = createVertexManagerData(imageID, 3000);
            }

            // When the image's range is full the vertex is not written and the caller still gets
            // the data back, so nowPos never exceeds size.
            if (data.nowPos >= data.size)
            {
                return data;
            }

            // キャッシュデータに書き込み
            vertexCache[data.cacheIndex + data.nowPos].Color = c;
            // The world transform is applied at write time, so isWorld and world must be set
            // before addVertex, not before end.
            if (isWorld)
            {
                vertexCache[data.cacheIndex + data.nowPos].Position = Vector3.Transform(pos, world);
            }
            else
            {
                vertexCache[data.cacheIndex + data.nowPos].Position = pos;
            }
            vertexCache[data.cacheIndex + data.nowPos].TextureCoordinate = uv;
            data.nowPos++;

            // カウントを増やす
            EffectManager.vertexCount++;

            return data;
        }

        /// <summary>
        /// 頂点管理データを作成する
        /// </summary>
        /// <param name="imageID"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public VertexManagerData createVertexManagerData(string imageID, int size)
        {
            // Ranges are allocated back to back: the first image gets 0..2999, the second
            // 3000..5999, and so on; vertexCacheUseMemPos only grows.
            VertexManagerData data = new VertexManagerData(vertexCacheUseMemPos, size);
            vertexCacheUseMemPos += size;
            // Dictionary.Add throws on an existing key, so calling this with an image ID already
            // present fails.
            vertexCacheManagerData.Add(imageID, data);
            return data;
        }

        /// <summary>
        /// 3Dモデルデータを取り出す
        /// </summary>
        /// <returns></returns>
        public ModelData getModelData()
        {
            // Returns preallocated objects in order; the counter is rewound only by begin, and
            // asking past the 1000th throws from the list indexer.
            ModelData modelData = modelDataList[modelCount];
            modelCount++;
            return modelData;
        }

        /// <summary>
        /// 描画を開始する
        /// </summary>
        public void begin()
        {
            // 使用ポインタをクリアしておく
            foreach (string s in vertexCacheManagerData.Keys)
            {
                // Only the fill positions are cleared; the ranges stay reserved and old vertex
                // data is simply overwritten.
                vertexCacheManagerData[s].nowPos = 0;
            }
            modelCount = 0;
        }

        /// <summary>
        /// 描画を終了する
        /// </summary>
        public void end()
        {
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            if (drawMode == DrawMode.NORMAL)
            {
                graphicsDevice.BlendState = BlendState.NonPremultiplied;
                graphicsDevice.DepthStencilState = DepthStencilState.None;
            }
            else if (drawMode == DrawMode.ADD)
            {
                graphicsDevice.BlendState = BlendState.Additive;
                graphicsDevice.DepthStencilState = DepthStencilState.None;
            }
            else if (drawMode == DrawMode.SUBTRACT)
            {
                // SUBTRACT changes only depth state; the blend state is whatever was last set on
                // the device.
                graphicsDevice.DepthStencilState = DepthStencilState.None;
            }
            else
            {
                graphicsDevice.BlendState = BlendState.NonPremultiplied;
            }
            ResourceManager rsrcManager = ResourceManager.getInstance();

            // 2D描画
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // getCamera may build the camera here, which the 3D section below then reads
                // through the camera field.
                Camera camera = getCamera();
                basicEffect.View = camera.view;
                basicEffect.Projection = camera.projection;
                basicEffect.TextureEnabled = true;
                basicEffect.VertexColorEnabled = true;

                foreach (string imageID in vertexCacheManagerData.Keys)
                {
                    VertexManagerData data = vertexCacheManagerData[imageID];
                    if (data.nowPos == 0)
                    {
                        continue;
                    }

                    Texture2D tex = rsrcManager.getTexture(imageID);
                    basicEffect.Texture = tex;
                    // Each pass is applied again after the texture changes so the texture set just
                    // above is in effect for the draw.
                    foreach (EffectPass pass2 in basicEffect.CurrentTechnique.Passes)
                    {
                        pass2.Apply();
                        basicEffect.Texture.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                        // A strip of n vertices forms n - 2 triangles, so all of this image's
                        // vertices are drawn as one strip from its range start; e.g. 4 vertices
                        // give 2 triangles, one quad.
                        graphicsDevice.DrawUserPrimitives<VertexPositionColorTexture>(
                            PrimitiveType.TriangleStrip, vertexCache, data.cacheIndex, data.nowPos - 2);

                    }
                }
            }

            // 3D描画
            {
                for (int i = 0; i < modelCount; i++)
                {
                    ModelData data = modelDataList[i];
                    // The foreach casts each mesh effect to BasicEffect, so models must use
                    // BasicEffect materials.
                    foreach (ModelMesh mesh in data.model.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.World = data.world;
                            effect.View = camera.view;
                            effect.Projection = camera.projection;
                            // Alpha comes from the color's byte alpha scaled to 0..1, e.g. A = 128
                            // gives about 0.502; the RGB part of color is not used here.
                            effect.Alpha = (float)data.color.A / 255;
                        }
                        mesh.Draw();
                    }
                    // The model reference is dropped after drawing so the reused slot does not
                    // keep it alive.
                    data.model = null;
                }
            }
        }

        /// <summary>
        /// カメラを取得する
        /// </summary>
        /// <returns></returns>
        public Camera getCamera()
        {
            if (camera == null)
            {
                resize();
            }
            return camera;
        }

        /// <summary>
        /// サイズを変更する
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void resize(float w, float h)
        {
            screenWidth = w;
            screenHeight = h;
            resize();
        }

        /// <summary>
        /// サイズを変更する
        /// </summary>
        public void resize()
        {
            float per = 1.0f;
            // Eye distance is 1748.5 times tan(π/8), about 1748.5 × 0.4142 ≈ 724.3; the initial
            // 1.0 is overwritten.
            per = (float)(1748.5 * Math.Tan(MathHelper.PiOver4 / 2.0));
            Vector3 eye = new Vector3(0.0f, 0.0f, per);
            // Eye and target sit on the z axis on opposite sides of the origin, so the view looks
            // down -z through the origin.
            Vector3 target = new Vector3(0.0f, 0.0f, -per);

            // Field of view is π/4 with near and far planes 1 and 1110000; a new Camera replaces
            // the old one on every resize.
            camera = new Camera(eye, target, Vector3.Up, MathHelper.PiOver4, screenWidth,
                screenHeight, 1, 1110000, true);
    }
    }
}
