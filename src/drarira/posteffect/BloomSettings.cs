/*
 * One set of bloom parameters plus a static table of named presets looked up by string key; the
 * blur and compositing in BloomPostEffect read threshold, blurAmount, bloomIntensity and
 * baseIntensity.
 */
using System.Collections.Generic;

namespace drarira.posteffect
{
    /// <summary>
    /// ブルームの設定（XNA の Bloom サンプルと同じ項目）
    /// </summary>
    public class BloomSettings
    {
        public float bloomThreshold;    // これより明るい部分だけ光らせる 0～1
        /// <summary>
        /// Used by the blur as the Gaussian sigma, in texels of the half-size target.
        /// </summary>
        public float blurAmount;        // ぼかしの広がり
        public float bloomIntensity;    // 光の強さ
        public float baseIntensity;     // 元の絵の強さ
        public float bloomSaturation;   // 彩度はシェーダーなしでは扱えないので今は使わない
        public float baseSaturation;

        /// <summary>
        /// Each row passes its values in the column order of the header above; looking up a name
        /// missing from the table with the indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, BloomSettings> settings = new Dictionary<string, BloomSettings>()
        {
            //                                   Thresh  Blur  Bloom  Base  BloomSat  BaseSat
            { "Default",     new BloomSettings(0.25f,  4,    1.25f, 1,    1,        1) },
            { "background3", new BloomSettings(0.5f,   2,    1,     1,    1,        1) },
        };

        public BloomSettings(float bloomThreshold, float blurAmount, float bloomIntensity, float baseIntensity, float bloomSaturation, float baseSaturation)
        {
            this.bloomThreshold = bloomThreshold;
            this.blurAmount = blurAmount;
            this.bloomIntensity = bloomIntensity;
            this.baseIntensity = baseIntensity;
            this.bloomSaturation = bloomSaturation;
            this.baseSaturation = baseSaturation;
        }
    }
}
