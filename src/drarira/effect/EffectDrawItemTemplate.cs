/*
 * Holds the settings shared by drawable effect template nodes: image kind and source, draw
 * priority, fade lengths and UV scroll and length values.
 */
namespace drarira.effect
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using System;
	using drarira.util;

	[Serializable]
	public abstract class EffectDrawItemTemplate : EffectTemplateNode
	{
		/// <summary>
		/// Values for drawTexImageDiv.
		/// </summary>
		public const int IMAGE_DIV_NORMAL = 0;
		public const int IMAGE_DIV_NORMAL_UV = 1;
		public const int IMAGE_DIV_ANIMATION = 2;
		public const int IMAGE_DIV_3D = 3;

		public int fadeIn;
		public int fadeOut;

		// 画像.
		/// <summary>描画画像区分.</summary>
		public int drawTexImageDiv;
		/// <summary>描画画像ファイル名.</summary>
		public string drawTexImageName;
		/// <summary>描画画像ID.</summary>
		public int drawTexImageID;

		// 描画.
		/// <summary>描画プライオリティ.</summary>
		public int drawPriority;

		// UV.
		/// <summary>描画UVフラグ.</summary>
		public bool drawUvFlag;
		/// <summary>
		/// Per-axis UV scroll values, one StateValue for U and one for V.
		/// </summary>
		public StateValue drawUVScrollU = new StateValue();
		public StateValue drawUVScrollV = new StateValue();
		public EffectEditorStateValueData drawUVScrollEditorData = new EffectEditorStateValueData();
		/// <summary>
		/// Per-axis UV length values for U and V.
		/// </summary>
		public StateValue drawUVLenU = new StateValue();
		public StateValue drawUVLenV = new StateValue();
		public EffectEditorStateValueData drawUVLenEditorData = new EffectEditorStateValueData();
	}
}
