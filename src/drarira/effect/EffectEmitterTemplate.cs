/*
 * Holds the serializable settings shared by emitter nodes: the frame window and interval for
 * bursts, a count curve per burst, optional random spread, a fixed rotation for the emission
 * direction, and direction mode codes. The point emitter binds these curves in createSub and reads
 * them in actionSub.
 */
using Microsoft.Xna.Framework;
using System;
using drarira.util;

namespace drarira.effect {
	[Serializable]
	abstract public class EffectEmitterTemplate : EffectTemplateNode {
		public int emitterStartFrame;
		public int emitterEndFrame;
		public int emitterInterval;
		public StateValue emitterCount = new StateValue();
		public EffectEditorStateValueData emitterCountEditorData = new EffectEditorStateValueData();
		public bool emitterOutsideFlag;//範囲外からの放出なら1

		public int emitterDirectionDiv;//親の方向に飛ばす方向(0:なし//1:前方//2:内方向//3:外方向)
		public bool emitterChildSyncFlag;
		public bool emitterBillboardFlag;

		public bool emitterFireRotateFlag;

		public bool emitterRandomDFlag;
		public StateValue emitterRandomD = new StateValue();
		public EffectEditorStateValueData emitterRandomDEditorData = new EffectEditorStateValueData();

		public StateValue emitterRotateX = new StateValue();
		public StateValue emitterRotateY = new StateValue();
		public StateValue emitterRotateZ = new StateValue();
		public EffectEditorStateValueData emitterRotateEditorData = new EffectEditorStateValueData();

		/// <summary>
		/// Values for emitterDirectionDiv. The point emitter branches only on FORWARD and RANDOM;
		/// every other value starts from +X before the emitter rotation is applied.
		/// </summary>
		public const int DIRECTION_NONE = 0;
		public const int DIRECTION_FORWARD = 1;
		public const int DIRECTION_IN = 2;
		public const int DIRECTION_OUT = 3;
		public const int DIRECTION_RANDOM = 4;
	}
}
