/*
 * Holds the shooting game's global state as static fields: score, lives, lock-on slots, boss and
 * magic state, and the fade and blur settings. GameObjectManager reads and writes these fields
 * while it runs and draws objects. initStageData restores the per-stage starting values and must
 * run before GameObjectManager.action.
 */
using Microsoft.Xna.Framework;

using drarira.game_object;

namespace drarira.shooting_info
{
  public class ShootingInfo
  {
    //ゲームモード
    public static int mode = 1;
    //現在のステージ
    public static int stage = 1;
    //スコア
    public static long score = 0;
    //表示用ハイスコア
    public static long viewHiscore;
    //現在の残機数
    public static int player = 2;
    //現在のボム残機数
    public static int bomb = 3;
    //自機の精霊ポイント
    public static int elementPow = 0;
    //自機のレベル
    public static int level = 1;
    //魔法ゲージ
    public static float magic = 0;
    //自機タイプ
    public static int playerType = 0;
    //現在の最大コンティニュー数
    public static int nowContinueCount = 3;
    //EnemyBullet降る弾数
    public static int enemyBulletTotal = 0;
    //EnemyBullet現在数
    public static int enemyBulletNow = 0;
    //敵弾倍率
    public static float enemyBulletRate;
    //敵弾ゲージ
    public static float enemyBulletGage;
    //背景に何かえふぇく追加
    public static int whiteAlphaCounter = -1;
    /// <summary>
    /// playerType starts at 0, the value of TYPE_A.
    /// </summary>
    public const int TYPE_A = 0;
    public const int TYPE_B = 1;
    public const int TYPE_C = 2;

    //スローフリーズ
    public const float MAGIC_STOP_SLOW = 0.1f;

    public const int MODE_NORMAL = 0;
    public const int MODE_REPLAY = 1;
    public const int MODE_PRACTICE = 2;
    public static bool backgroundEffectBloomFlag = false;//ポスト、エフェクト追加

    //ロックオン用
    public static GameObjectHandle[] lockTargetList = new GameObjectHandle[8];
    public static int[] lockStateList = new int[8];
    public static int[] lockAttackList = new int[8];
    public static int[] lockAttackOverlap = new int[8];
    /// <summary>
    /// Equal to the int array default, so untouched slots read as empty.
    /// </summary>
    public const int LOCK_FLAG_NULL = 0;
    public const int LOCK_FLAG_LOCK = 1;
    public const int LOCK_FLAG_SHOOT = 2;

    //中ボス
    public static bool middleBossFlag = false;
    public static int middleBossBusterInterval;
    public static int middleBossMaxHp;
    public static GameObjectInfo middleBoss = null;
    //ボス
    public static bool bossModeFlag = false;
    public static bool bossTalk = false;
    public static bool bossTalkingFlag = false;
    public static bool bossFirstFlag = false;
    public static bool bossFlag = false;
    public static int bossHpStock,
                     bossHpStockAttack,
                     bossMaxHp;
    public static int bossTime;
    public static int bossGageIn = 0;
    public static GameObjectInfo boss = null;
    public static bool nomissFlag,
                       nobombFlag;

    public static long stageElementPow = 0;//ステージの取得精霊ポイ
    public static int enemyCount = 0;//倒した敵の数
    public static int enemyBusterCount = 0;//必殺貝で倒した敵の数
    public static int clearCount;//ステージクリアカウンター
    public static int magicStopCount = 0;//冷凍所取得数
    public static int magicStopMutekiCount = 0;//冷凍所取得時の無敵時間
    public static bool magicStopFlag = false;//冷凍所フラグ
    public static int stoneChangeTime = 0;//精霊ポイントが赤色に変化して中までの時間
    public static long crystalCount = 0;//クリスタルのコンボ（変化する）
    public static long crystalCountStopView = 0;//クリスタルのコンボ（止まったら）
    public static bool elementFieldFlag = false;//ハイパーのときに撃つ弾を強くするフラグ
    public static bool elementFieldSlowFlag = false;//ハイパーのときに動きをゆっくりにするフラグ
    public static int turnBulletElementPow;//精霊ポイントを計測する前に終了する弾のための精霊ポイント
    public static int crystalComboCount;//クリスタコンボをドカーンと表示するフラグ
    public static int crystalComboViewTime;//クリスタルのコンボ数の表示時間
    public static int nowCrystalComobCount;//現在取得したコンボ数
    public static int subCrystalComobCount;//前回取得したコンボ数とこれから取得するコンボ数
    public static byte elementFieldAlpha = 0;//ハイパーのときの自機OBJを光らせるために必要な差分
    public static int elementFieldCounter = 0;//ハイパーの準備が終了してから有効になるまでかかる時間
    public static float shockBlurPow;
    public static int shockBlurCtrl = 0;
    public static float shockBlurPosX;
    public static float shockBlurPosY;
    public static float shockBlurAddPow;
    public static float shockBlurMax;
    public static float shockBlurMinusPow;
    public static int bossComboCounter;
    public static int bossComboHitInterval;
    public static bool bossComboCounterStopFlag = false;
    public static int mutekiTime;//その１ボンバー時に必要
    public static int nextLevelupExp;//自機を次の階級まで上げられるかの数
    public static int nowFrameExp;//自機をレベルアップするための数
    public static int magicCount;//遅い　遅くする残機の数
    public static int magicGage = 0;//遅い　遅くする時用のゲージの数
    public static int magicButtonTime;
    /// <summary>
    /// -1 when idle; any value of 0 or more makes action raise magicStopSlowFlag for the enemy
    /// bullet pass.
    /// </summary>
    public static int magicStopTime;
    /// <summary>
    /// Any negative value means no bomb is running; judge then lets damage through a boss's bomb
    /// shield.
    /// </summary>
    public static int bombingCount;
    /// <summary>
    /// Raised only while enemyBList handlers act, then lowered again in the same frame.
    /// </summary>
    public static bool magicStopSlowFlag = false;
    public static int magicBarARateInTime = 0;
    public static int replayPage = 0;
    public static int replaySelectIndex = 0;
    public static int replayStageIndex = 0;
    public static int replayPlaySpeed;
    public static int replayL;
    public static int replayR;
    public static int gameMode = MODE_NORMAL;
    public static int whiteAlphaInCount = 0;
    public static int whiteAlphaOutCount = 0;
    public static int whiteAlphaStopCount = 0;
    public static int whiteAlphaVal = 0;
    public static int whiteAlphaBaseVal;
    public static int lockGage;
    public static float lockR = 0;
    public static int lockT = 0;
    public static bool lockingFlag = false;
    public static int deathCount;
    public static int startCount;
    /// <summary>
    /// Indexes enemyNextLevelExp at enemyLevel - 1, so it must be at least 1 before action runs;
    /// initStageData sets 1 and action raises it to 3 at most.
    /// </summary>
    public static int enemyLevel;
    public static float rankRate = 0;//精霊ポイントによって変わる レベル１、２　１文　３、４、５　何秒か計って動いた数に加算
    /// <summary>
    /// Compared against enemyNextLevelExp each frame; befRankVal takes its value at the end of that
    /// check.
    /// </summary>
    public static float rankVal = 0;
    public static float befRankVal = 0;
    public static int trialBestFlag = 0;
    public static void initGameData() {
      gameMode = MODE_NORMAL;
      return;
    }

    public static void initStageData(int _playerType, int _gameMode, int replayStage, long _elementPow) {
      whiteAlphaBaseVal = 80;
      // -1 is the idle value; fadeBackground starts an effect by setting 0.
      whiteAlphaCounter = -1;
      shockBlurCtrl = 0;
      mutekiTime = -1;
      // lockStateList.Length bounds all four lock arrays, which are all 8 long.
      for (int i = 0; i < lockStateList.Length; i++) {
        //プレイヤー用ロックオン情報
        lockTargetList[i].uid = 0;
        lockStateList[i] = LOCK_FLAG_NULL;
        lockAttackList[i] = 0;
        lockAttackOverlap[i] = 1;
      }
      lockR = 0;
      lockT = 0;
      lockGage = 4000;
      lockingFlag = false;
      magicCount = 4;
      magicGage = 0;
      magicButtonTime = -1;
      magicStopTime = -1;
      // Starts with no bomb running, so boss shields do not block damage at stage start.
      bombingCount = -1;
      magicStopSlowFlag = false;
      magicBarARateInTime = 0;
      deathCount = -1;
      startCount = 60;
      enemyLevel = 1;
      befRankVal = 0;
      rankVal = 0;
      rankRate = 0;
      enemyBulletNow = 0;
      enemyBulletRate = 1;
      enemyBulletGage = 0;
      ShootingInfo.player = 2;
      ShootingInfo.level = 1;

      ShootingInfo.elementPow = 0;
      // level is set to 1 just above, so this reads index 0; the order matters.
      nextLevelupExp = Player.nextLevelExp[ShootingInfo.level - 1];
      nowFrameExp = 0;
      nomissFlag = true;
      nobombFlag = true;
      trialBestFlag = 0;
      // With bossFlag false, action reads and advances the script again.
      bossFlag = false;
      clearCount = -1;
      score = 0;
    }

    public static void initStageClear() {
    }

    public static void saveGameData() {
    }

    public static void saveReplayData(int no) {
    }

    public static void input() {
    }
  }
}
