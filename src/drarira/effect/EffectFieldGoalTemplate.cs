/*
 * Field template whose create, action and paint overrides are all empty, so it adds no behaviour.
 */
using System;

namespace drarira.effect
{
	[Serializable]
	public class EffectFieldGoalTemplate : EffectFieldTemplate
	{
		public override void createSub(EffectData data)
		{
		}

		public override void actionSub(EffectData data)
		{
			
		}

		public override void paintSub(EffectData data)
		{
			
		}
	}
}
