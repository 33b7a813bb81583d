/*
 * Loads two XML tables and answers which atlas rectangle to draw for an animation at a given
 * frame. loadAnimationImage fills imageList with rectangles by image name. loadAnimationData fills
 * animationList with frame lists that name those images. getImage reads both tables, so both loads
 * must run before drawing.
 */
using System.Collections.Generic;
using System.Xml;

namespace drarira.animation
{
    /// <summary>
    /// アニメーション管理（Content/anime/*.xml）
    /// </summary>
    public class AnimationManager
    {
        /// <summary>
        /// アトラス画像名 → 位置
        /// </summary>
        public Dictionary<string, AnimationImageData> imageList = new Dictionary<string, AnimationImageData>();

        /// <summary>
        /// アトラスのテクスチャ名の頭（+ texNo）
        /// </summary>
        public string animationFileName;

        /// <summary>
        /// "id:animeNo" → コマの画像名と表示フレーム数
        /// </summary>
        private Dictionary<string, List<KeyValuePair<string, int>>> animationList = new Dictionary<string, List<KeyValuePair<string, int>>>();

        /// <summary>
        /// A later image element with the same name replaces the earlier entry. A non-numeric
        /// attribute makes int.Parse throw and keeps the entries already added.
        /// </summary>
        public void loadAnimationImage(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // GetElementsByTagName matches image elements at any depth, not only direct children.
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("image"))
            {
                AnimationImageData data = new AnimationImageData();
                data.texNo = int.Parse(e.GetAttribute("texNo"));
                data.x = int.Parse(e.GetAttribute("x"));
                data.y = int.Parse(e.GetAttribute("y"));
                data.w = int.Parse(e.GetAttribute("w"));
                data.h = int.Parse(e.GetAttribute("h"));
                imageList[e.GetAttribute("name")] = data;
            }
        }

        public void loadAnimationData(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("animation"))
            {
                List<KeyValuePair<string, int>> frames = new List<KeyValuePair<string, int>>();
                foreach (XmlElement f in e.GetElementsByTagName("frame"))
                {
                    frames.Add(new KeyValuePair<string, int>(f.GetAttribute("image"), int.Parse(f.GetAttribute("time"))));
                }
                // The key uses the raw animeNo text, while getImage builds it from an int, so the
                // text must read as the int does ("1", not "01") to be found.
                animationList[e.GetAttribute("id") + ":" + e.GetAttribute("animeNo")] = frames;
            }
        }

        /// <summary>
        /// frame 時点で表示する画像（最後のコマの次は先頭に戻る）
        /// </summary>
        public AnimationImageData getImage(string id, int animeNo, int frame)
        {
            List<KeyValuePair<string, int>> frames;
            if (!animationList.TryGetValue(id + ":" + animeNo, out frames))
            {
                throw new KeyNotFoundException("animation not found: " + id + " " + animeNo);
            }
            int total = 0;
            foreach (KeyValuePair<string, int> f in frames)
            {
                total += f.Value;
            }
            // Frames are laid end to end and wrapped. With frames A:3 and B:2, total is 5. Frame 7
            // gives count 2, and 2 < 3 picks A. Frame 8 gives count 3, which passes A, drops to 0
            // and picks B. An animation with no frames makes total 0, and the modulo throws
            // DivideByZeroException.
            int count = frame % total;
            foreach (KeyValuePair<string, int> f in frames)
            {
                if (count < f.Value)
                {
                    // A frame naming an image that was never loaded throws KeyNotFoundException
                    // here.
                    return imageList[f.Key];
                }
                count -= f.Value;
            }
            // Sprite2D.drawImage skips the draw when this returns null.
            return null;
        }
    }
}
