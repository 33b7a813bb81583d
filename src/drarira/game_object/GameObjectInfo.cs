/*
 * Holds the whole state of one pooled game object: position, motion, combat values, images, effect
 * handles, delegates that script its behaviour, and general-purpose value slots. Each record is
 * built once for a fixed slot address and then reused. init returns the reusable fields to their
 * defaults and releases any attached mover chain to GameObjectManager.moverManager. getHandle
 * pairs the current uid with the address to form a GameObjectHandle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.effect;
using Microsoft.Xna.Framework.Graphics;
using drarira.image;
using drarira.util;

namespace drarira.game_object
{
    /// <summary>
    /// Fields that init does not assign keep whatever the previous use left, such as pos, hp,
    /// attack, target, score, the iVal, fVal and dVal slots, and lVal. The code that spawns an
    /// object must therefore set any of these it reads.
    /// </summary>
    public class GameObjectInfo : GamePosition
    {
        public bool liveFlag           = false;
        public int uid                 = 0;
        /// <summary>
        /// Set once by the constructor; init changes neither address nor uid, which getHandle
        /// combines.
        /// </summary>
        public int address             = 0;
        public List<GameObjectInfo> managerList;
        public Vector2 pos             = new Vector2(10.0f,10.0f);
        /// <summary>
        /// Seven entries are allocated by the constructor; init resets only the count oldPosSize,
        /// not the stored vectors.
        /// </summary>
        public Vector3[] oldPos;
        public int oldPosSize = 0;
        public Vector3 d               = new Vector3();
        public float s                 = 0;
        public float a                 = 0;
        public int hp                  = 0;
        public int maxHp               = 0;
        public int attack              = 0;
        public int imageFrame          = 0;
        public GameImage image         = new GameImage();
        public GameObjectHandle target;
        public GameObjectHandle target2;
        public GameObject handler;
        public Bounding bounding = new Bounding();
        /// <summary>
        /// Head of the mover chain driving this object. init disposes it back to the pool and
        /// clears the reference, which releases its child nodes too.
        /// </summary>
        public RecorderInfo<MoverInfo> moverInfo = null;
        public string imageId = null;
        public int count      = 0;
        /// <summary>
        /// BasicMover multiplies its speed by GameObjectManager.masterSpeed only while this is
        /// true; init sets it to true.
        /// </summary>
        public bool masterSpeedTargetFlag;
        public int frame       = 0;
        public int rot         = 0;
        public bool firstFlag;
        public bool bombShieldFlag = false;
        public string id       = null;
        public int bulletTime  = 0;

        public string danmakuDiv = null;
        public string bulletDiv  = null;
        public int bulletColorR;
        public int bulletColorG;
        public int bulletColorB;
        public int bulletWait      = 0;
        public int bulletCount     = 0;
        public float bulletS       = 0;
        public float bulletA       = 0;
        public float bulletLimit   = 0;
        public string itemDiv      = null;
        public int score           = 0;
        public int elementPow      = 0;
        public int turnD           = 0;
        public float curvePow      = 0;
        public float aLimit        = 0;
        public int stopTime        = 0;
        public int stopingTime     = 0;
        public float turnA         = 0;
        public float turnALimit     = 0;
        public float turnSpeed      = 0;
        public bool scriptEnemyFlag = false;
        public bool elementBulletFlag = false;
        public bool bombClearFlag;
        public int deathCount = 0;
        public int level      = 0;
        public float lockDefense;
        public bool viewHpFlag   = false;
        public int  viewHpCount  = 0;
        public int stoneLevel    = 0;
        public bool noLockTargetFlag = false;

        /// <summary>
        /// Spare value slots for object-specific logic; init clears only oVal, so object references
        /// stored there are released on reuse.
        /// </summary>
        public int[] iVal = new int[16];
        public Action action;//対象とするオブジェクトの行動を記述する
        public IsDeath isDeath;//対象とするオブジェクトの死亡を記述する
        public Move move;
        public Death death;
        public DanmakuAction danmakuAction;
        public bool danmakuActionFirst;
        public DanmakuFinal danmakuFinal;
        public long lVal;
        public long lVal2;
        public float[] fVal = new float[10];
        public double[] dVal = new double[10];
        public object[] oVal = new object[15];
        public bool screenDeathFlag;

        public delegate void Action(GameObjectInfo info);
        public delegate bool IsDeath(GameObjectInfo info);//健在かどうか
        public delegate void Move(GameObjectInfo info);
        public delegate bool Death(GameObjectInfo info);//死ぬ時
        public delegate bool DanmakuAction(GameObjectInfo info);
        public delegate bool DanmakuFinal(GameObjectInfo info);

        public int outCount;
        public GameObjectHandle parent;
        public bool movingFlag;

        public bool danmakuFlag;
        public List<GameObjectHandle> children = new List<GameObjectHandle>();
        public EffectHandle effectHandle;
        public int lockCount = 0;
        public int lockWait;
        public EffectHandle lockEffectHandle;
        public EffectHandle[] effectHandleList = new EffectHandle[5];
        public EffectHandle bossHackingEffectHandle;
        public bool hackingFlag = false;
        public int hackingTime = 0;
        public int hackingDamageCount = 0;
        public bool deathLockFlag    = false;
        public bool bossFlag         = false;

        /// <summary>
        /// Five child images and two back images are allocated once in the constructor and kept
        /// across reuse; init only zeroes childImageFlag and childBackImageFlag.
        /// </summary>
        public GameImage[] childImage = new GameImage[5];
        public EffectHandle mutekiHandle;
        public int childImageFlag = 0;
        public GameImage[] childBackImage = new GameImage[2];
        public int childBackImageFlag = 0;

        public float dd = 0;
        
        public GameObjectInfo(int address)
        {
            this.address = address;
            oldPos = new Vector3[] {new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f),
                                    new Vector3(10.0f,10.0f,10.0f)};
            for(int c = 0; c < childImage.Length; c++)
            {
                childImage[c] = new GameImage();
            }
            for(int c = 0; c < childBackImage.Length; c++)
            {
                childBackImage[c] = new GameImage();
            }
        }

        public void init()
        {
            outCount = -1;
            oldPosSize = 0;
            movingFlag = true;
            danmakuFlag = true;
            children.Clear();
            // The motion scalars s and a are zeroed here, while the direction d and position pos
            // keep their previous values.
            s = 0;   a = 0;
            imageFrame = 0; frame = 0;
            handler = null;
            bounding.div = Bounding.NONE;
            count = 0;
            danmakuAction = null;
            danmakuActionFirst = true;
            danmakuFinal = null;
            deathCount = 0;
            // Disposing through the manager also disposes every node in the chain's list and calls
            // each handler's dispose before the nodes return to the cache.
            if (moverInfo != null)
            {
                GameObjectManager.moverManager.dispose(moverInfo);
                moverInfo = null;
            }

            bombClearFlag = true;
            liveFlag = false;
            elementBulletFlag = false;

            screenDeathFlag = true;
            lockWait = 50;
            lockCount = 0;
            // Only the uid of these two handles is cleared, while effectHandle, mutekiHandle and
            // effectHandleList are replaced with EffectHandle.Null.
            lockEffectHandle.uid = 0;
            bossHackingEffectHandle.uid = 0;
            hackingFlag = false;
            hackingDamageCount = 0;
            deathLockFlag = false;
            bossFlag = false;
            viewHpFlag = false;
            viewHpCount = 0;
            noLockTargetFlag = false;
            for(int c = 0; c < oVal.Length; c++)
            {
                oVal[c] = null;
            }
            masterSpeedTargetFlag = true;

            bombShieldFlag = false;
            effectHandle = EffectHandle.Null;
            mutekiHandle = EffectHandle.Null;

            for(int c = 0; c < effectHandleList.Length; c++)
            {
                effectHandleList[c] = EffectHandle.Null;
            }
            childImageFlag = 0;
            childBackImageFlag = 0;
            rot = 0;

            lockDefense = 0.5f;
            firstFlag = true;
        }

        public Vector2 getPos()
        {
            // Returns a new Vector2 with the same coordinates, so changes to the result do not
            // move the object.
            return new Vector2(pos.X, pos.Y);
        }

        public GameObjectHandle getHandle()
        {
            return new GameObjectHandle(uid, address);
        }
    }
}
