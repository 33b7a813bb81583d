/*
 * Keeps game objects in one pool and runs them frame by frame. A shared instance list and a stack
 * of free records back it, and per-category lists hold the live objects. createGameObjectInfo pops
 * a record or grows the pool, gives it a new uid and links it to its category list. death later
 * resets the record and pushes it back. reload must fill the class-name map before create or
 * runScript can attach handlers. Each action call reads script entries, updates bullet rate and
 * enemy level, runs every handler, resolves hits and removes dead objects. draw paints the lists
 * in a fixed back-to-front order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using drarira.animation;
using drarira.canvas;
using drarira.effect;
using drarira.graphics;
using drarira.script;
using drarira.shooting_info;
using drarira.sound;
using drarira.util;
using drarira.xna_component;

namespace drarira.game_object
{
  /// <summary>
  /// ゲーム中のGameObjectを管理するクラス
  /// 使用者はこの中にあるオブジェクトを利用する
  /// </summary>
  public class GameObjectManager
  {
    //キャッシュサイズ
    private const int CHACE_SIZE = 20000;

    //ムーバーキャッシュサイズ
    public const int MOVER_CACHE_SIZE = 5000;

    //キャッシュ使用フラグ
    private static bool chaceFirst = true;
    //オブジェクトのインスタンスを格納するリスト
    private static List<GameObjectInfo> instanceList = new List<GameObjectInfo>();
    //オブジェクトのスタック方式のキャッシュ
    private static Stack<GameObjectInfo> cache = new Stack<GameObjectInfo>();
    //UID管理変数
    private static int nextUID = 1;

    public static GameRandom random = new GameRandom();
    //ムーバーマネージャ
    public static RecorderInfoManager<MoverInfo> moverManager = new RecorderInfoManager<MoverInfo>(MOVER_CACHE_SIZE);
    //プレイヤーオブジェクト
    public static GameObjectInfo player;
    //スクリプトオブジェクト
    public static GameScript script;
    //フレームカウンタ
    public static int frame;
    //スクリプトフレームカウンタ
    public static int scriptFrame;
    //スキップフレーム
    public static int skipFrame;

    /// <summary>
    /// Live objects by category; createGameObjectInfo adds a record to one of these and stores that
    /// list in its managerList, so death can unlink it without knowing the category.
    /// </summary>
    public static List<GameObjectInfo> playerList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> playerBList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> enemyList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> enemyBList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> effectLowList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> effectMiddleList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> effectHigh1List = new List<GameObjectInfo>();
    public static List<GameObjectInfo> effectHigh2List = new List<GameObjectInfo>();
    public static List<GameObjectInfo> elementStoneList = new List<GameObjectInfo>();
    public static List<GameObjectInfo> elementStoneCounterList = new List<GameObjectInfo>();
    /// <summary>
    /// Incremented once per frame in action and reset to 0 in judge after a player B hit once it
    /// has reached 4.
    /// </summary>
    private static int playerBulletSoundCount = 0;
    /// <summary>
    /// Counts frames in which utikomiFlag was raised; with the post-increment test in action, the
    /// sound plays on the 6th such frame (old values 0..4 fail, 5 passes) and the count restarts.
    /// </summary>
    private static int utikomiCount = 0;
    private static bool utikomiFlag = false;
    public static float masterSpeed = 1f;

    /// <summary>
    /// rankVal thresholds indexed by enemyLevel - 1. Because action stops raising the level at 3,
    /// only the first two entries can trigger a level-up; entry 2 is read at level 3 but the level
    /// test then fails.
    /// </summary>
    public static int[] enemyNextLevelExp =
    {
      5000,
      20000,
      99999999,
      99999999,
    };

    /// <summary>
    /// Maps each GameObject subclass's short name to one shared handler instance, so every object
    /// of a class uses the same handler and is passed its own GameObjectInfo on each call.
    /// </summary>
    private static Dictionary<string, GameObject> gameObjectInstanceMap = new Dictionary<string, GameObject>();

    /// <summary>
    /// 自機Bのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createPlayerBInfo()
    {
      return createGameObjectInfo(playerBList);
    }

    /// <summary>
    /// 敵機のオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEnemyInfo()
    {
      return createGameObjectInfo(enemyList);
    }

    /// <summary>
    /// 敵Bのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEnemyBInfo()
    {
      return createGameObjectInfo(enemyBList);
    }

    /// <summary>
    /// 精霊ポイントエフェクトのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createElementStoneEffect() {
      return createGameObjectInfo(elementStoneList);
    }
    /// <summary>
    /// Same pooling path, into the list that draw paints first and so lowest.
    /// </summary>
    public static GameObjectInfo createElementStoneCounterEffect() {
      return createGameObjectInfo(elementStoneCounterList);
    }

    /// <summary>
    /// 低エフェクトのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEffectLowInfo()
    {
      return createGameObjectInfo(effectLowList);
    }

    /// <summary>
    /// 中エフェクトのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEffectMiddleInfo()
    {
      return createGameObjectInfo(effectMiddleList);
    }

    /// <summary>
    /// 高1エフェクトのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEffectHigh1Info()
    {
      return createGameObjectInfo(effectHigh1List);
    }

    /// <summary>
    /// 高2エフェクトのオブジェクトを作成
    /// </summary>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo createEffectHigh2Info()
    {
      return createGameObjectInfo(effectHigh2List);
    }

    /// <summary>
    /// UIDを初期化し、初回のみキャッシュを作成する
    /// </summary>
    public static void initStart()
    {
      // Numbering restarts at 1 because uid 0 is reserved for GameObjectHandle.Null.
      nextUID = 1;
      // The pool is built only on the first call; later calls keep the existing records and depend
      // on clear having pushed them back onto the stack.
      if (chaceFirst)
      {
        for (int i = 0; i < CHACE_SIZE; i++)
        {
          // The constructor receives the index this record will occupy in instanceList;
          // getGameObject finds records by that index, so the two must agree.
          GameObjectInfo pInfo = new GameObjectInfo(i);
          pInfo.init();
          instanceList.Add(pInfo);
          cache.Push(pInfo);
        }
        chaceFirst = false;
      }
      System.GC.Collect();
    }

    /// <summary>
    /// スクリプトとフレームカウンタを初期化し、プレイヤーを作成する
    /// </summary>
    /// <param name="contentManager">スクリプトの読み込みに使うコンテンツマネージャ</param>
    public static void init(ContentManager contentManager)
    {
      // skipFrame -1 keeps the catch-up loop in action switched off until something sets a
      // positive target frame.
      script = new GameScript(contentManager);
      frame = 0;
      scriptFrame = 0;
      skipFrame = -1;

      //プレイヤーを作成
      player = createGameObjectInfo(playerList);
      // The player comes from the pool like any other record and gets class Player with hp 1 and
      // attack 5; reload must already have registered Player, or the dictionary lookup in
      // getGameObjectInstance throws.
      create("Player", 0, 0, 1, 5, player);
    }

    /// <summary>
    /// リストをすべて初期化し、キャッシュに戻す
    /// </summary>
    public static void clear()
    {
      // Every category list is emptied back into the pool; nextUID and the frame counters are left
      // as they are.
      player = null;
      clear(playerList);
      clear(playerBList);
      clear(enemyList);
      clear(enemyBList);
      clear(effectLowList);
      clear(effectMiddleList);
      clear(effectHigh1List);
      clear(effectHigh2List);
      clear(elementStoneList);
      clear(elementStoneCounterList);
    }

    /// <summary>
    /// 指定リストをすべて初期化する
    /// </summary>
    /// <param name="list">初期化するリスト</param>
    private static void clear(List<GameObjectInfo> list)
    {
      foreach (GameObjectInfo p in list)
      {
        // Reset before pushing so a popped record starts blank; liveFlag false makes existing
        // handles to it resolve to null.
        p.init();
        p.liveFlag = false;
        cache.Push(p);
      }
      // Emptied after the loop, since removing items inside the foreach would throw.
      list.Clear();
    }

    /// <summary>
    /// 指定したリストにオブジェクトを作成して追加する
    /// </summary>
    /// <param name="list">オブジェクトデータを格納するリスト</param>
    /// <returns>作成したオブジェクトデータ</returns>
    private static GameObjectInfo createGameObjectInfo(List<GameObjectInfo> list)
    {
      GameObjectInfo goInfo = null;
      // Reuses a free record when one is stacked; otherwise the pool grows and the new record's
      // address is its index, instanceList.Count before the Add.
      if (cache.Count != 0)
      {
        goInfo = cache.Pop();
      }
      else
      {
        goInfo = new GameObjectInfo(instanceList.Count);
        goInfo.init();
        instanceList.Add(goInfo);

        // Prints the new pool size whenever the pool has to grow past what initStart prepared.
        Console.WriteLine("WARNING!! : [" + instanceList.Count + "]");
      }
      list.Add(goInfo);
      goInfo.liveFlag = true;
      // A fresh uid for each allocation, so a handle to the slot's previous occupant now fails the
      // uid check in getGameObject; post-increment hands out 1, 2, 3 and so on.
      goInfo.uid = nextUID++;
      goInfo.managerList = list;
      return goInfo;
    }

    /// <summary>
    /// 指定リストから消滅したオブジェクトを削除する
    /// </summary>
    /// <param name="list">対象リスト</param>
    /// <param name="enemyFlag">敵リストならtrue</param>
    private static void death(List<GameObjectInfo> list, bool enemyFlag)
    {
      // Runs after action and judge each frame, so hp lost in this frame's hits is already visible
      // to handler.isDeath.
      for (int i = 0; i < list.Count; i++)
      {
        GameObjectInfo goInfo = list[i];
        if (goInfo.handler.isDeath(goInfo))
        {
          //ロックオンデータがあるので消滅したら消す
          if (enemyFlag && goInfo.lockCount != 0)
          {
            // Clears each lock slot in use at the current player level that targets this enemy,
            // matched by uid, so the lock arrays drop their handles to it; the slot count comes
            // from Player.lockCountList[level - 1].
            for (int j = 0; j < Player.lockCountList[drarira.shooting_info.ShootingInfo.level - 1]; j++)
            {
              if (drarira.shooting_info.ShootingInfo.lockStateList[j] != drarira.shooting_info.ShootingInfo.LOCK_FLAG_NULL &&
                  drarira.shooting_info.ShootingInfo.lockTargetList[j].uid == goInfo.uid)
              {
                drarira.shooting_info.ShootingInfo.lockStateList[j] = drarira.shooting_info.ShootingInfo.LOCK_FLAG_NULL;
                drarira.shooting_info.ShootingInfo.lockTargetList[j] = GameObjectHandle.Null;
              }
            }
            goInfo.lockCount = 0;
            goInfo.lockWait = 0;
            // If handler.death then declines removal, the enemy stays in the list with this flag
            // set, and judge ignores player B hits on it.
            goInfo.deathLockFlag = true;
            goInfo.lockEffectHandle.delete(10);
          }
          death(goInfo);
          // death(info) removed the record from this list, shifting the next one into index i, so
          // i is stepped back to avoid skipping it; when the handler keeps the object alive, the
          // loop just moves on.
          if (!goInfo.liveFlag)
          {
            i--;
          }
        }
      }
    }

    /// <summary>
    /// 指定したオブジェクトの消滅
    /// </summary>
    /// <param name="info">消滅させたいオブジェクトデータ</param>
    public static void death(GameObjectInfo info)
    {
      // A record with no handler is not freed here; when handler.death returns true the record is
      // reset, unlinked from its list and pushed back for reuse.
      if (info.handler != null && info.handler.death(info))
      {
        info.init();
        info.liveFlag = false;
        // List.Remove searches linearly and removes the first match, the record itself.
        info.managerList.Remove(info);
        cache.Push(info);
      }
    }

    /// <summary>
    /// ハンドルからオブジェクトを取得する
    /// </summary>
    /// <param name="handle">取得したいオブジェクトのハンドル</param>
    /// <returns>取得したオブジェクトのデータ、無効ならnull</returns>
    public static GameObjectInfo getGameObject(GameObjectHandle handle)
    {
      // uid 0 is the Null handle, so it is rejected before address is used as an index.
      if (handle.uid == 0)
      {
        return null;
      }

      // address indexes the pool directly, and the uid comparison rejects a freed slot or one
      // handed to a newer object: a handle (uid 7, address 3) returns null once slot 3 holds uid
      // 12.
      GameObjectInfo info = instanceList[handle.address];
      if (!info.liveFlag || info.uid != handle.uid)
      {
        return null;
      }
      return info;
    }

    /// <summary>
    /// GameObjectを作成する
    /// </summary>
    /// <param name="className">class名</param>
    /// <param name="x">x座標</param>
    /// <param name="y">y座標</param>
    /// <param name="hp">HP</param>
    /// <param name="attack">攻撃力</param>
    /// <param name="info">設定先のオブジェクトデータ</param>
    /// <returns>作成したオブジェクトデータ</returns>
    public static GameObjectInfo create(string className, float x, float y, int hp, int attack, GameObjectInfo info)
    {
      // Position and stats are written before handler.init, so init already sees them.
      info.pos.X = x;
      info.pos.Y = y;
      info.hp = hp;
      info.attack = attack;
      // The name must be a key that reload registered; an unknown name makes the dictionary
      // indexer throw.
      info.handler = getGameObjectInstance(className);
      info.handler.init(info);
      return info;
    }

    /// <summary>
    /// クラス名からGameObjectのインスタンスを取得する
    /// </summary>
    /// <param name="className">class名</param>
    /// <returns>GameObjectのインスタンス</returns>
    public static GameObject getGameObjectInstance(string className)
    {
      return gameObjectInstanceMap[className];
    }

    /// <summary>
    /// GameObjectを継承したクラスのインスタンスをすべて登録する
    /// </summary>
    public static void reload()
    {
      // Walks every type in the running assembly and registers one instance of each GameObject
      // subclass under its short name. Dictionary.Add throws on a name already present, so short
      // names must be unique and the map must not already hold them.
      System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
      System.Type[] types = assm.GetTypes();
      GameObject instance;
      foreach (System.Type type in types)
      {
        if (searchType(type, "drarira.game_object.GameObject"))
        {
          // The base class itself also matches searchType and is left out here.
          if (type.ToString() != "drarira.game_object.GameObject")
          {
            // Assembly.CreateInstance takes the full type name and uses the parameterless
            // constructor.
            instance = (GameObject)assm.CreateInstance(type.ToString());
            gameObjectInstanceMap.Add(type.Name, instance);
          }
        }
      }
    }

    /// <summary>
    /// 指定した型が指定した「パッケージ付きクラス名」を継承しているかどうかを探索
    /// </summary>
    /// <param name="t">探索する型</param>
    /// <param name="baseName">スーパークラスの パッケージ付きクラス名</param>
    /// <returns>同じ型または継承していればtrue</returns>
    private static bool searchType(System.Type t, string baseName)
    {
      // Compares full type names, then climbs BaseType; the chain ends at object, whose BaseType
      // is null, giving false.
      if (t.ToString() == baseName)
      {
        return true;
      }
      if (t.BaseType != null)
      {
        return searchType(t.BaseType, baseName);
      }
      return false;
    }

    /// <summary>
    /// 1フレーム分の処理
    /// </summary>
    public static void action()
    {
      //スキップフレーム
      if (skipFrame > 0)
      {
        // Catch-up: every entry for frames below skipFrame is read but not passed to runScript, so
        // nothing scripted for those frames spawns. Afterwards frame is aligned to scriptFrame. A
        // skipFrame of 0 or -1 leaves this off.
        while (scriptFrame < skipFrame)
        {
          while (script.read(scriptFrame) != null)
          {
          }
          scriptFrame++;
        }
        skipFrame = -1;
        frame = scriptFrame;
      }

      //スクリプトを実行
      if (!ShootingInfo.bossFlag)
      {
        // While a boss is active the script is neither read nor advanced (scriptFrame also stops
        // at the end of action), so scripted timing pauses.
        ScriptInfo si = null;
        while ((si = script.read(scriptFrame)) != null)
        {
          runScript(si);
        }
      }

      //敵弾倍率計算

      ShootingInfo.enemyBulletNow = enemyBList.Count;
      // 500 split into six steps gives 83 per step by integer division, and the rate doubles every
      // 83 enemy bullets up to 64. For example, 200 bullets gives 200 / 83 = 2, so the rate is 4;
      // 600 gives min(6, 7) = 6, so the rate is 64.
      int max = 500;
      int[] rateList = { 1, 2, 4, 8, 16, 32, 64 };
      ShootingInfo.enemyBulletRate = rateList[Math.Min(rateList.Length - 1, ShootingInfo.enemyBulletNow / (max / (rateList.Length - 1)))];
      // Float division, so the gauge exceeds 1 once more than 500 enemy bullets are live.
      ShootingInfo.enemyBulletGage = (float)ShootingInfo.enemyBulletNow / max;

      //敵キャラレベルを計算
      if (ShootingInfo.rankVal > enemyNextLevelExp[ShootingInfo.enemyLevel - 1] && ShootingInfo.enemyLevel < 3) {
        // At most one level per frame, since the test runs once per action call.
        ShootingInfo.enemyLevel++;
        EffectManager.effect("levelup_waku", 731f, 90f, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);
        SoundManager.playSE("enemy_levelup", false);
      }
      // Keeps this frame's rankVal as the previous value for the next frame.
      ShootingInfo.befRankVal = ShootingInfo.rankVal;

      //有効オブジェクトのアクション
      action(playerList, false);
      action(playerBList, false);
      // Only the enemy pass increments lockWait.
      action(enemyList, true);

      // The slow flag is raised only around the enemy bullet pass, so only enemyBList handlers see
      // it set during their action.
      if (ShootingInfo.magicStopTime >= 0)
      {
        ShootingInfo.magicStopSlowFlag = true;//スロー条件（１フレームのみ有効
      }
      action(enemyBList, false);

      ShootingInfo.magicStopSlowFlag = false;//スロー解除
      action(elementStoneList, false);
      action(elementStoneCounterList, false);
      action(effectLowList, false);
      action(effectMiddleList, false);
      action(effectHigh1List, false);
      action(effectHigh2List, false);

      //当たり判定処理
      utikomiFlag = false;
      // Player objects against enemies and enemy bullets use plain mutual damage; only player B
      // against enemies takes the hacking and bomb-shield rules.
      judge(playerList, enemyList, false);
      judge(playerList, enemyBList, false);
      judge(playerBList, enemyList, true);

      if (utikomiFlag)
      {
        // See utikomiCount: the sound repeats every sixth frame that contains a player B hit.
        if (utikomiCount++ > 4)
        {
          SoundManager.playSE("player_bomb_fire", true);
          utikomiCount = 0;
        }
      }

      //消滅オブジェクトの削除を行う
      death(playerList, false);
      // The removal pass comes after judge, so objects killed this frame leave before draw runs.
      death(playerBList, false);
      death(enemyList, true);
      death(elementStoneList, false);
      death(enemyBList, false);
      death(elementStoneCounterList, false);
      death(effectLowList, false);
      death(effectMiddleList, false);
      death(effectHigh1List, false);
      death(effectHigh2List, false);

      playerBulletSoundCount++;

      //レベル変更処理
      EnemyLevelManager.time();
      EnemyLevelManager.noBomb();
      EnemyLevelManager.noMiss();

      //フレームの更新
      frame++;
      // frame always advances; scriptFrame stands still during a boss so the script resumes where
      // it stopped.
      if (!ShootingInfo.bossFlag) {
        scriptFrame++;
      }
    }

    /// <summary>
    /// オブジェクトのドロー
    /// </summary>
    public static void draw()
    {
      // Paints back to front: stone counters, low effects, stones, enemies, players and middle
      // effects. The batch is then closed so highVertexEffectManager.end can run. A reopened batch
      // paints enemy bullets, high effects and the enemy HP bars on top.
      Sprite2D.begin(1);
      draw(elementStoneCounterList);
      draw(effectLowList, true);
      draw(elementStoneList);
      draw(enemyList);

      draw(playerList);
      draw(playerBList);

      draw(effectMiddleList);
        Sprite2D.end();

        //頂点エフェクト
        GameManager.highVertexEffectManager.end();

        Sprite2D.begin(1);

        draw(enemyBList, true);
        draw(effectHigh1List);
        draw(effectHigh2List);

        //バーは一番上に出すのでここで描画
        drawHp(enemyList);

      Sprite2D.end();
    }

    /// <summary>
    /// 当たり判定処理
    /// </summary>
    /// <param name="list1">リスト1</param>
    /// <param name="list2">リスト2</param>
    /// <param name="playerBFlag">自機Bとの判定ならtrue</param>
    private static void judge(List<GameObjectInfo> list1, List<GameObjectInfo> list2, bool playerBFlag)
    {
      // Tests every pair, so the cost grows with the product of the two list sizes. Hp can go
      // below zero here; removal is left to the death pass.
      foreach (GameObjectInfo p in list1)
      {
        foreach (GameObjectInfo e in list2)
        {
          if (Bounding.judge(p, e))
          {
            if (playerBFlag)
            {
              if (!e.deathLockFlag)
              {
                // Hacking hit: neither hp is checked first, and the player B object always takes
                // e.attack. Only bosses take damage back, subject to the bomb shield. Every hit
                // spawns an element stone at the hit position.
                if (e.hackingFlag)
                {
                  //ハッキング弾とヒット時の処理
                  p.hp -= e.attack;
                  if (e.bossFlag)
                  {
                    // Damage lands when no bomb is running (bombingCount below 0) or the boss has
                    // no bomb shield; otherwise, once iVal[8] has reached 100, a sound plays and
                    // iVal[8] becomes -1.
                    if (drarira.shooting_info.ShootingInfo.bombingCount < 0 || !e.bombShieldFlag)
                    {
                      e.hp -= p.attack;
                    }
                    else if (e.iVal[8] >= 100)
                    {
                      SoundManager.playSE("heikidamon", true);
                      e.iVal[8] = -1;
                    }
                  }

                  // For example, elementPow 3 at enemyLevel 2 and bullet rate 4 gives 3 × 20 × 4 =
                  // 240. The clamp keeps the result in 1..9999, so an elementPow of 0 still yields
                  // 1.
                  int ep = (int)MathHelper.Clamp(e.elementPow * (drarira.shooting_info.ShootingInfo.enemyLevel * 10) * drarira.shooting_info.ShootingInfo.enemyBulletRate, 1, 9999);
                  createElementStone(ep, e.stoneLevel, p.pos.X, p.pos.Y);

                  e.hackingDamageCount++;
                  EnemyLevelManager.attackHacking();
                  EffectManager.effect("player_bullet_hit", p.pos.X, p.pos.Y, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);

                  utikomiFlag = true;
                }
                else
                {
                      // Both must still be alive, so an object already at 0 hp does not trade
                      // damage again later in the same frame.
                      if (p.hp > 0 && e.hp > 0)
                      {
                          p.hp -= e.attack;
                          if (drarira.shooting_info.ShootingInfo.bombingCount < 0 || !e.bombShieldFlag)
                          {
                              e.hp -= p.attack;
                          }
                          else if (e.iVal[8] >= 100)
                          {
                              SoundManager.playSE("heikidamon", true);
                              e.iVal[8] = -1;
                          }
                          // The hit effect and hit sound flag apply only when the enemy survives
                          // the hit.
                          if (e.hp > 0) {
                              utikomiFlag = true;
                              EffectManager.effect("player_bullet_hit", p.pos.X, p.pos.Y, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);
                              if (playerBulletSoundCount >= 4) {
                                  playerBulletSoundCount = 0;
                              }
                          }
                          // Raises turnBulletElementPow to at least 7 and never lowers it.
                          int epp = 7;
                          if (epp > ShootingInfo.turnBulletElementPow) {
                              ShootingInfo.turnBulletElementPow = epp;
                          }
                      }
                }
              }
            }
            else
            {
                // Plain mutual damage, only while both sides are still alive.
                if (p.hp > 0 && e.hp > 0)
                {
                    p.hp -= e.attack;
                    e.hp -= p.attack;
                }
            }
          }
        }
      }
    }

    /// <summary>
    /// オブジェクトのアクション
    /// </summary>
    /// <param name="list">アクションさせたいリスト</param>
    /// <param name="enemyFlag">敵リストならtrue</param>
    private static void action(List<GameObjectInfo> list, bool enemyFlag)
    {
      // Count is re-read each pass, so objects a handler appends to this list during the loop also
      // act this frame; a foreach would throw on such an append.
      for (int i = 0; i < list.Count; i++)
      {
        list[i].handler.action(list[i]);
        if (enemyFlag)
        {
          list[i].lockWait++;
        }
      }
    }

    /// <summary>
    /// オブジェクトのドロー
    /// </summary>
    /// <param name="list">描画対象リスト</param>
    private static void draw(List<GameObjectInfo> list)
    {
      for (int i = 0; i < list.Count; i++)
      {
        GameObjectInfo goInfo = list[i];
        // childBackImageFlag and childImageFlag act as counts; back children go under the main
        // image and the others over it, all at the object's position.
        for (int j = 0; j < goInfo.childBackImageFlag; j++)
        {
          Sprite2D.drawImage(goInfo.childBackImage[j], goInfo.pos.X, goInfo.pos.Y);
        }

        Sprite2D.drawImage(goInfo.image, goInfo.pos.X, goInfo.pos.Y);
        for (int j = 0; j < goInfo.childImageFlag; j++)
        {
          Sprite2D.drawImage(goInfo.childImage[j], goInfo.pos.X, goInfo.pos.Y);
        }
      }
    }

    /// <summary>
    /// オブジェクトのドロー（加算合成モード
    /// 通常描画の後に加算合成の画像をまとめて描画する
    /// </summary>
    /// <param name="list">描画対象リスト</param>
    /// <param name="addMode">加算合成モードならtrue</param>
    private static void draw(List<GameObjectInfo> list, bool addMode)
    {
      // Two passes: normal images are drawn first while additive ones are only noted, then
      // additive ones get a batch of their own.
      if (addMode)
      {
        //まずは通常描画、加算合成の画像があるか判断
        bool addFlag = false;
        foreach (GameObjectInfo goInfo in list)
        {
          for (int j = 0; j < goInfo.childBackImageFlag; j++)
          {
            if (goInfo.childBackImage[j].addMode)
            {
              addFlag = true;
            }
            else
            {
              Sprite2D.drawImage(goInfo.childBackImage[j], goInfo.pos.X, goInfo.pos.Y);
            }
          }

          if (goInfo.image.addMode)
          {
            addFlag = true;
          }
          else
          {
            Sprite2D.drawImage(goInfo.image, goInfo.pos.X, goInfo.pos.Y);
          }

          for (int j = 0; j < goInfo.childImageFlag; j++)
          {
            if (goInfo.childImage[j].addMode)
            {
              addFlag = true;
            }
            else
            {
              Sprite2D.drawImage(goInfo.childImage[j], goInfo.pos.X, goInfo.pos.Y);
            }
          }
        }
        //加算モードの描画
        if (addFlag)
        {
          // The batch is switched only when some additive image was found, and begin(1) is
          // reopened afterwards so the caller's later Sprite2D.end still matches.
          Sprite2D.end();
          Sprite2D.begin(2);

          foreach (GameObjectInfo goInfo in list)
          {
            for (int j = 0; j < goInfo.childBackImageFlag; j++)
            {
              if (goInfo.childBackImage[j].addMode)
              {
                Sprite2D.drawImage(goInfo.childBackImage[j], goInfo.pos.X, goInfo.pos.Y);
              }
            }

            if (goInfo.image.addMode)
            {
              Sprite2D.drawImage(goInfo.image, goInfo.pos.X, goInfo.pos.Y);
            }

            for (int j = 0; j < goInfo.childImageFlag; j++)
            {
              if (goInfo.childImage[j].addMode)
              {
                Sprite2D.drawImage(goInfo.childImage[j], goInfo.pos.X, goInfo.pos.Y);
              }
            }
          }

          Sprite2D.end();
          Sprite2D.begin(1);
        }
      }
      else
      {
        draw(list);
      }
    }

    /// <summary>
    /// オブジェクトのHPバーを描画する
    /// </summary>
    /// <param name="list">描画対象リスト</param>
    public static void drawHp(List<GameObjectInfo> list)
    {
      // Both atlas entries are looked up once per call rather than per enemy.
      drarira.animation.AnimationImageData wakuAid = GameManager.animationManager.imageList["zako_hp_bar_waku.png"];
      Texture2D wakuTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + wakuAid.texNo);
      drarira.animation.AnimationImageData hpAid = GameManager.animationManager.imageList["zako_hp_bar.png"];
      Texture2D hpTex = ResourceManager.getInstance().getTexture(GameManager.ANIMATION_TEX_NAME + hpAid.texNo);

      foreach (GameObjectInfo info in list)
      {
        if (info.viewHpFlag)
        {
          byte a = 200;
          // Fades in over 30 draws: viewHpCount 15 gives (200 / 30) × 15 = 100, and from 30 on
          // alpha stays at 200.
          if (info.viewHpCount < 30)
          {
            a = (byte)((200 / 30f) * info.viewHpCount);
          }

          Sprite2D.drawImage(wakuTex, info.pos.X, info.pos.Y - 60,
              wakuAid.x, wakuAid.y, wakuAid.w, wakuAid.h,
              255, 255, 255, a,
              0, 1, 1);
          // addX = X - w/2 + addW/2 is the midpoint of a bar addW wide starting at the frame's
          // left edge X - w/2. With w 100 and hp 25 of 100, addW is 25 and addX is X - 37.5.
          float addX = info.pos.X - hpAid.w / 2f + hpAid.w * ((float)info.hp / info.maxHp) / 2;
          float addW = hpAid.w * ((float)info.hp / info.maxHp);
          Sprite2D.drawImage(hpTex, addX, info.pos.Y - 60,
              hpAid.x, hpAid.y, addW, hpAid.h,
              255, 255, 255, a,
              0, 1, 1);
          // Advanced on every draw, which drives the fade above.
          info.viewHpCount++;
        }
      }
    }

    /// <summary>
    /// スクリプトを実行する
    /// </summary>
    /// <param name="si">データ</param>
    private static void runScript(ScriptInfo si)
    {
      if (si.div == "enemy")
      {
        //敵機出現
        GameObjectInfo gi = createEnemyInfo();
        // Fields are copied from the script entry before handler.init, so init sees them. maxHp
        // equals hp so the bar starts full, and the bar is shown only for stoneLevel above 1.
        gi.pos.X = si.x;
        gi.pos.Y = si.y;
        gi.dd = si.d;
        gi.a = si.a;
        gi.aLimit = si.aLimit;
        gi.turnALimit = si.turnALimit;
        gi.turnSpeed = si.turnSpeed;
        gi.stopTime = si.stopTime;
        gi.stopingTime = si.stopingTime;
        gi.turnD = si.turnD;
        gi.curvePow = si.curvePow;
        gi.turnA = si.turnA;
        gi.s = si.speed;
        gi.elementPow = (int)si.elementPow;
        gi.score = si.score;
        gi.hp = si.hp;
        gi.maxHp = si.hp;
        gi.viewHpFlag = si.stoneLevel > 1;
        gi.attack = 1;
        gi.handler = getGameObjectInstance(si.id);
        gi.stoneLevel = si.stoneLevel;
        gi.handler.init(gi);
      }
      else if (si.div == "mboss")
      {
      }
      else if (si.div == "boss")
      {
      }
      else if (si.div == "effect")
      {
      }
      else if (si.div == "sound")
      {
        //BGMを再生
        if (si.soundMode == "start")
        {
          // soundMode start plays si.id; any other mode stops the current sound.
          SoundManager.playSound(si.id, si.soundLoop, true, 1);
        }
        else
        {
          SoundManager.stopSound();
        }
      }
      else if (si.div == "burstMiddle")
      {
      }
      else if (si.div == "burst")
      {
      }
      else if (si.div == "boss_mode")
      {
      }
      else if (si.div == "background")
      {
        ShootingCanvas.stageManager.fook(si.id);
      }
    }

    /// <summary>
    /// 精霊ポイントオブジェクトを生み出す
    /// </summary>
    /// <param name="basePoint">精霊ポイント</param>
    /// <param name="level">精霊ポイントレベル</param>
    /// <param name="x">石x</param>
    /// <param name="y">石y</param>
    public static void createElementStone(int basePoint, int level, float x, float y)
    {
      // Stones get hp 1 and attack 5; elementPow and stoneLevel are set before create so the
      // ElementStone handler's init sees them.
      GameObjectInfo info = createElementStoneEffect();
      info.elementPow = basePoint;
      info.stoneLevel = level;
      GameObjectManager.create("ElementStone", x, y, 1, 5, info);
    }

    /// <summary>
    /// MoverInfoをゲームオブジェクトにセット
    /// </summary>
    /// <param name="gi">ゲームオブジェクト</param>
    /// <param name="moverInfo">ムーバー情報</param>
    /// <returns></returns>
    public static GameObjectInfo initMover(GameObjectInfo gi, RecorderInfo<MoverInfo> moverInfo)
    {
      // The mover keeps a handle rather than the record, so once the object is freed or reused
      // getGameObject returns null through it.
      moverInfo.info.goInfo = gi.getHandle();
      gi.moverInfo = moverInfo;
      return gi;
    }

    /// <summary>
    /// 全体を発光させる（テレビのフェードアウトみたいな
    /// </summary>
    /// <param name="fadeIn">フェードイン時間</param>
    /// <param name="fadeOut">フェードアウト時間</param>
    /// <param name="fadeTime">総時間</param>
    /// <param name="blackA">透明度</param>
    public static void fadeBackground(int fadeIn, int fadeOut, int fadeTime, byte blackA)
    {
      ShootingInfo.whiteAlphaInCount = fadeIn;
      ShootingInfo.whiteAlphaOutCount = fadeOut;
      ShootingInfo.whiteAlphaStopCount = fadeTime;
      // Stored relative to whiteAlphaBaseVal, which initStageData sets to 80: blackA 200 stores
      // 120.
      ShootingInfo.whiteAlphaVal = blackA - ShootingInfo.whiteAlphaBaseVal;
      // Counter 0 starts the effect; initStageData leaves it at -1.
      ShootingInfo.whiteAlphaCounter = 0;
    }

    /// <summary>
    /// 衝撃ブラーを開始する（標準設定）
    /// </summary>
    /// <param name="x">中心x</param>
    /// <param name="y">中心y</param>
    public static void shockBlur(float x, float y)
    {
      // Fixed defaults for the five-argument overload; shockBlurCtrl 1 starts the blur, and 0 is
      // the value initStageData resets it to.
      ShootingInfo.shockBlurPow = 0;
      ShootingInfo.shockBlurPosX = x;
      ShootingInfo.shockBlurPosY = y;
      ShootingInfo.shockBlurAddPow = 0.8f;
      ShootingInfo.shockBlurMax = 12f;
      ShootingInfo.shockBlurMinusPow = 0.2f;
      ShootingInfo.shockBlurCtrl = 1;
    }

    /// <summary>
    /// 衝撃ブラーを開始する
    /// </summary>
    /// <param name="x">中心x</param>
    /// <param name="y">中心y</param>
    /// <param name="addPow">1フレームごとの加算速度</param>
    /// <param name="max">最大値</param>
    /// <param name="minusPow">最大値に達してから落ちる速度</param>
    public static void shockBlur(float x, float y, float addPow, float max, float minusPow)
    {
      ShootingInfo.shockBlurPow = 0;
      ShootingInfo.shockBlurPosX = x;
      ShootingInfo.shockBlurPosY = y;
      ShootingInfo.shockBlurAddPow = addPow;
      ShootingInfo.shockBlurMax = max;
      ShootingInfo.shockBlurMinusPow = minusPow;
      ShootingInfo.shockBlurCtrl = 1;
    }

    /// <summary>
    /// ザコ敵の撃破処理、スコア加算と精霊ポイント生成、エフェクトと音を鳴らす
    /// </summary>
    /// <param name="info">キャラオブジェクト</param>
    /// <param name="middleFlag">中型ザコならtrue</param>
    public static void deathZako(GameObjectInfo info, bool middleFlag)
    {
      // Does nothing unless hp is 0 or less, so handlers can call it on any frame.
      if (info.hp <= 0)
      {
        // Score is the enemy's score times the player's elementPow, widened to long before
        // multiplying; with elementPow 0 a kill adds nothing.
        ShootingInfo.score += (long)info.score * ShootingInfo.elementPow;

        // Same clamped formula as a hacking hit in judge.
        int ep = (int)MathHelper.Clamp(info.elementPow * (drarira.shooting_info.ShootingInfo.enemyLevel * 10) * drarira.shooting_info.ShootingInfo.enemyBulletRate, 1, 9999);
        createElementStone(ep, info.stoneLevel, info.pos.X, info.pos.Y);
        if (middleFlag)
        {
          EffectManager.effect("middle_zako_death", info.pos.X, info.pos.Y, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);

          SoundManager.playSE("middle_zako_death", true);
        }
        else
        {
          EffectManager.effect("zako_death", info.pos.X, info.pos.Y, 0, new Vector3(0, 0, 0), GameObjectHandle.Null);
          SoundManager.playSE("zako_death", true);
        }

        //敵撃破時のレベル処理
        EnemyLevelManager.burstZako();
      }
    }
  }
}
