using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.util;
using drarira.xna_component;
using drarira.animation;

namespace drarira.effect
{
	/// <summary>
    /// 球状エフェクトのテンプレート
	/// </summary>
	[Serializable]
    public class EffectDrawBallTemplate : EffectDrawItemTemplate
	{
		/// <summary>
		/// 初期化を行います。
		/// </summary>
		/// <param name="data">エフェクトデータ</param>
		public override void createSub( EffectData data )
		{
		}

		/// <summary>
		/// 演算処理を行います。
		/// </summary>
		/// <param name="data">エフェクトデータ</param>
		public override void actionSub( EffectData data )
		{
		}

		/// <summary>
		/// 描画処理を行います。
		/// </summary>
		/// <param name="data">エフェクトデータ</param>
		public override void paintSub( EffectData data )
		{
		}
	}
}
