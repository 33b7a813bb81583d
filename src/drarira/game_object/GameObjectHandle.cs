/*
 * Pairs an object's unique id with its slot index in the object pool; uid 0 marks Null, which
 * getGameObject rejects.
 */
namespace drarira.game_object
{
  /// <summary>
  /// GameObjectInfoを参照するためのハンドル
  /// </summary>
  public struct GameObjectHandle
  {
    //オブジェクトのUID
    public int uid;
    //インスタンスリスト内の位置
    public int address;

    public GameObjectHandle(int uid, int address)
    {
      this.uid = uid;
      this.address = address;
    }

    //何も指していないハンドル
    public static GameObjectHandle Null = new GameObjectHandle(0, 0);
  }
}
