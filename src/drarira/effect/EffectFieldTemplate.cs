/*
 * Abstract serializable base for field templates, adding nothing to EffectTemplateNode.
 */
using System;

namespace drarira.effect
{
	[Serializable]
	public abstract class EffectFieldTemplate : EffectTemplateNode
	{
        protected EffectFieldTemplate()
		{
		}
	}
}
