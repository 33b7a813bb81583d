namespace drarira.graphics
{
    /// <summary>
    /// 頂点で直接描く描画バッチ（Game1 がフィールドを持つだけで、描画はすべて Sprite2D が行う）
    /// </summary>
    public class PrimitiveBatch
    {
    }
}
