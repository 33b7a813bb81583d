namespace drarira.animation
{
    /// <summary>
    /// アトラス画像 game_image_tex_[texNo] 上の一枚の位置
    /// </summary>
    public class AnimationImageData
    {
        /// <summary>
        /// Set only by loadAnimationImage, from the texNo, x, y, w and h attributes.
        /// </summary>
        public int texNo;
        public int x;
        public int y;
        public int w;
        public int h;
    }
}
