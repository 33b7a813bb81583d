/*
 * Holds the runtime state of one live effect instance: links to parent, root and goal, timing
 * counters, one StateValueData per animated parameter, ray buffers, and position, rotation and
 * matrix values. The behaviour lives in the EffectTemplateNode held in instance; action and paint
 * just hand this object to it, and action also bumps EffectManager.effectCount on each call.
 * release runs init and then returns the object to EffectManager, and init releases every entry of
 * childList and fieldList, so freeing one effect frees its whole subtree depth first. getHandle
 * packs uid and address into an EffectHandle for outside references.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.game_object;
using drarira.util;
using winJoypad;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.effect
{
    /// <summary>
    /// エフェクトデータ
    /// </summary>
    public class EffectData
    {
        /// <summary>
        /// Tree links; init nulls all three, so a recycled object starts unlinked.
        /// </summary>
        public EffectData parent;
        public EffectData root;
        public EffectData goal;
        public bool liveFlag = false;
        /// <summary>
        /// uid and address are the two values packed into the EffectHandle by getHandle; init
        /// leaves both, and liveFlag, untouched.
        /// </summary>
        public int uid = 0;
        public int address = 0;
        /// <summary>
        /// Template node that supplies the behaviour; action and paint dereference it, and init
        /// sets it to null, so it must be assigned again before either is called on a recycled
        /// object.
        /// </summary>
        public EffectTemplateNode instance;
        public bool finishFlag = false;
        /// <summary>
        /// Counters cleared to zero by init; fadeOutTime and nowFadeOutTime keep their values
        /// across init.
        /// </summary>
        public int delayTime = 0;
        public int lifeTime = 0;
        public int frame = 0;
        public bool deleteFadeFlag = false;
        public int fadeOutTime = 0;
        public int nowFadeOutTime = 0;
        /// <summary>
        /// Sub-effects owned by this object; releasing a parent recursively releases everything in
        /// both lists.
        /// </summary>
        public List<EffectData> childList = new List<EffectData>();
        public List<EffectData> fieldList = new List<EffectData>();
        /// <summary>
        /// One StateValueData per animated parameter, all allocated once with the object; init does
        /// not touch them, so their values survive recycling until overwritten.
        /// </summary>
        public StateValueData directionXSVD = new StateValueData();
        public StateValueData directionYSVD = new StateValueData();
        public StateValueData directionZSVD = new StateValueData();
        public StateValueData coordinateMoveXSVD = new StateValueData();
        public StateValueData coordinateMoveYSVD = new StateValueData();
        public StateValueData coordinateMoveZSVD = new StateValueData();
        public StateValueData rotateRSVD = new StateValueData();
        public StateValueData rotateXSVD = new StateValueData();
        public StateValueData rotateYSVD = new StateValueData();
        public StateValueData rotateZSVD = new StateValueData();
        public StateValueData speedSVD = new StateValueData();
        public StateValueData subRotateXSVD = new StateValueData();
        public StateValueData subRotateYSVD = new StateValueData();
        public StateValueData subRotateZSVD = new StateValueData();
        public StateValueData emitterCountSVD = new StateValueData();
        public StateValueData emitterRandomDSVD = new StateValueData();
        public StateValueData drawTexRotateXSVD = new StateValueData();
        public StateValueData drawTexRotateYSVD = new StateValueData();
        public StateValueData drawTexRotateZSVD = new StateValueData();
        public StateValueData drawTexColorRSVD = new StateValueData();
        public StateValueData drawTexColorGSVD = new StateValueData();
        public StateValueData drawTexColorBSVD = new StateValueData();
        public StateValueData drawTexColorASVD = new StateValueData();
        public StateValueData drawTexOutsideColorRSVD = new StateValueData();
        public StateValueData drawTexOutsideColorGSVD = new StateValueData();
        public StateValueData drawTexOutsideColorBSVD = new StateValueData();
        public StateValueData drawTexOutsideColorASVD = new StateValueData();
        public StateValueData drawTexInsideColorRSVD = new StateValueData();
        public StateValueData drawTexInsideColorGSVD = new StateValueData();
        public StateValueData drawTexInsideColorBSVD = new StateValueData();
        public StateValueData drawTexInsideColorASVD = new StateValueData();
        public StateValueData drawTexSizeWSVD = new StateValueData();
        public StateValueData drawTexSizeHSVD = new StateValueData();
        public StateValueData drawSeparateCenterSVD = new StateValueData();
        public StateValueData drawUVScrollUSVD = new StateValueData();
        public StateValueData drawUVScrollVSVD = new StateValueData();
        public StateValueData drawUVLenUSVD = new StateValueData();
        public StateValueData drawUVLenVSVD = new StateValueData();
        public Vector3 rapidPos = new Vector3();
        public Vector3 initD = new Vector3();
        /// <summary>
        /// Fixed buffers of EffectDrawRayTemplate.RAY_MAX positions and directions; drawRayPosIndex
        /// and drawRayCount are zeroed by init, while drawRayMaxCount keeps its value.
        /// </summary>
        public Vector3[] drawRayPos = new Vector3[EffectDrawRayTemplate.RAY_MAX];
        public Vector3[] drawRayD = new Vector3[EffectDrawRayTemplate.RAY_MAX];
        public int drawRayCount = 0;
        public int drawRayMaxCount = 0;
        public int drawRayPosIndex = 0;
        public StateValueData drawFirstWidthSVD = new StateValueData();
        public StateValueData drawLastWidthSVD = new StateValueData();
        public StateValueData drawFirstColorRSVD = new StateValueData();
        public StateValueData drawFirstColorGSVD = new StateValueData();
        public StateValueData drawFirstColorBSVD = new StateValueData();
        public StateValueData drawFirstColorASVD = new StateValueData();
        public StateValueData drawFirstCenterColorRSVD = new StateValueData();
        public StateValueData drawFirstCenterColorGSVD = new StateValueData();
        public StateValueData drawFirstCenterColorBSVD = new StateValueData();
        public StateValueData drawFirstCenterColorASVD = new StateValueData();
        public StateValueData drawMiddleColorRSVD = new StateValueData();
        public StateValueData drawMiddleColorGSVD = new StateValueData();
        public StateValueData drawMiddleColorBSVD = new StateValueData();
        public StateValueData drawMiddleColorASVD = new StateValueData();
        public StateValueData drawMiddleCenterColorRSVD = new StateValueData();
        public StateValueData drawMiddleCenterColorGSVD = new StateValueData();
        public StateValueData drawMiddleCenterColorBSVD = new StateValueData();
        public StateValueData drawMiddleCenterColorASVD = new StateValueData();
        public StateValueData drawLastColorRSVD = new StateValueData();
        public StateValueData drawLastColorGSVD = new StateValueData();
        public StateValueData drawLastColorBSVD = new StateValueData();
        public StateValueData drawLastColorASVD = new StateValueData();
        public StateValueData drawLastCenterColorRSVD = new StateValueData();
        public StateValueData drawLastCenterColorGSVD = new StateValueData();
        public StateValueData drawLastCenterColorBSVD = new StateValueData();
        public StateValueData drawLastCenterColorASVD = new StateValueData();
        public StateValueData drawRingAngleSVD = new StateValueData();
        public StateValueData drawRingStartDSVD = new StateValueData();
        public StateValueData drawRingScaleWSVD = new StateValueData();
        public StateValueData drawRingScaleHSVD = new StateValueData();
        public StateValueData drawRingInsideHSVD = new StateValueData();
        public StateValueData drawRingCenterHSVD = new StateValueData();
        public StateValueData drawRingOutsideHSVD = new StateValueData();
        public StateValueData drawRingInsideRSVD = new StateValueData();
        public StateValueData drawRingOutsideRSVD = new StateValueData();

        /// <summary>
        /// moveLen and nowPos are reset by init; nowD and the local, world and parent values below
        /// are not.
        /// </summary>
        public float moveLen = 0.0f;
        public Vector3 nowPos = new Vector3();
        public Vector3 nowD = new Vector3();

        public Vector3 localD = new Vector3();
        public Vector3 localPos = new Vector3();
        public Vector3 localRapidPos = new Vector3();
        public Vector3 worldPos = new Vector3();
        public Vector3 rapidHandleRotate = new Vector3();
        public Vector3 parentDirection = new Vector3();

        public Vector3 parentRotateD = new Vector3();
        public float parentRotateR = 0.0f;
        public float parentSpeed = 0.0f;
        public Matrix handleMatrix = new Matrix();
        public Matrix worldMatrix = new Matrix();
        public Vector3 handleRotate = new Vector3();
        public Vector3 effectRotate = new Vector3();
        public Vector3 effectPos = new Vector3();
        /// <summary>
        /// Handle to a followed game object; init clears only its uid, leaving targetInitPos as it
        /// was.
        /// </summary>
        public GameObjectHandle target = new GameObjectHandle();
        public Vector2 targetInitPos = new Vector2();

        /// <summary>
        /// データを初期化する
        /// </summary>
        public void init()
        {

            // Each child's release runs its own init first, so this recursion reaches
            // grandchildren before the child itself is handed back to EffectManager.
            foreach (EffectData d in childList)
            {
                d.release();
            }
            childList.Clear();

            foreach (EffectData d in fieldList)
            {
                d.release();
            }
            fieldList.Clear();

            parent = null;
            root = null;
            goal = null;

            instance = null;
            finishFlag = false;
            delayTime = 0;
            lifeTime = 0;
            frame = 0;
            drawRayPosIndex = 0;
            drawRayCount = 0;
            deleteFadeFlag = false;

            moveLen = 0.0f;
            nowPos = Vector3.Zero;

            effectRotate = Vector3.Zero;
            effectPos = Vector3.Zero;

            target.uid = 0;
        }

        /// <summary>
        /// エフェクトハンドルを取得する
        /// </summary>
        /// <returns></returns>
        public EffectHandle getHandle()
        {
            // Builds a new handle value on each call from the two ints alone, with no reference to
            // this object.
            return new EffectHandle(uid, address);
        }

        /// <summary>
        /// エフェクトを更新する
        /// </summary>
        /// <returns></returns>
        public bool action()
        {
            // Counted before delegating, so effectCount grows by one per action call whatever the
            // template returns.
            EffectManager.effectCount++;
            // The template's bool result is passed through unchanged.
            return instance.action(this);
        }

        /// <summary>
        /// エフェクトを描画する
        /// </summary>
        public void paint()
        {
            // Drawing is entirely up to the template node; this object only supplies its state.
            instance.paint(this);
        }

        /// <summary>
        /// エフェクトを解放する
        /// </summary>
        public void release()
        {
            // Clearing first means the object reaches EffectManager already unlinked, with its
            // subtree released.
            init();
            EffectManager.releaseEffectData(this);
        }
    }
}
