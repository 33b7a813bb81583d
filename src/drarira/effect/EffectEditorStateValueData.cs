/*
 * Editor-side range settings for one state value: numeric limits, displayed limits and curve
 * editor limits. copy writes this object's six fields into the argument, not the other way round.
 */
using System;

namespace drarira.effect
{
    /// <summary>
    /// エフェクトエディタでのステートデータ
    /// </summary>
    [System.SerializableAttribute()]
    public class EffectEditorStateValueData
    {
        /// <summary>数値最小値</summary>
        public float minPos;
        /// <summary>数値最大値</summary>
        public float maxPos;
        /// <summary>表示最小値</summary>
        public float minViewPos;
        /// <summary>表示最大値</summary>
        public float maxViewPos;
        /// <summary>カーブエディタ最大値</summary>
        public float nowMaxPos;
        /// <summary>カーブエディタ最小値</summary>
        public float nowMinPos;

        /// <summary>
        /// コピーメソッド
        /// </summary>
        /// <param name="d"></param>
        public void copy(EffectEditorStateValueData d)
        {
            // d is the destination and must be non-null; all six fields are floats, so field
            // assignment copies every value.
            d.minPos = minPos;
            d.maxPos = maxPos;
            d.minViewPos = minViewPos;
            d.maxViewPos = maxViewPos;
            d.nowMaxPos = nowMaxPos;
            d.nowMinPos = nowMinPos;
        }
    }
}
