/*
 * One frame of merged input: each of five buttons has just-pressed, held and just-released flags,
 * while the four directions only have held.
 */
namespace drarira.input
{
    /// <summary>
    /// 1フレーム分の入力状態 (Type:押した瞬間 Press:押している Release:離した瞬間)
    /// </summary>
    public class InputInfo
    {
        public bool b1Type, b2Type, b3Type, b4Type, b5Type;
        public bool b1Press, b2Press, b3Press, b4Press, b5Press;
        public bool b1Release, b2Release, b3Release, b4Release, b5Release;
        public bool uPress, dPress, lPress, rPress;
    }
}
