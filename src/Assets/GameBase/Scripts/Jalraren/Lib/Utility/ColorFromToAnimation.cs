/*
 * Tweens a widget's color from a fixed start color to a target. Initialize writes the stored start
 * color onto the widget and keeps _from as given instead of reading the widget back. The inherited
 * per-channel Update then moves from that start to the target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Lib.Utility
{
    public class ColorFromToAnimation : ColorToAnimation
    {
        
        public ColorFromToAnimation(GameObject actor, Color from, Color to, float time, AnimationCurve.EaseType easeType)
            : base(actor, to, time, easeType)
        {
			_from				= from;
        }

        public ColorFromToAnimation(GameObject actor, Color from, Color to, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA)
			: base(actor, to, time, easeTypeR, easeTypeG, easeTypeB, easeTypeA)
        {
			_from				= from;
        }
		
		public void ResetParameter( GameObject actor, Color from, Color to, float time, AnimationCurve.EaseType easeType )
		{
			// This resolves to the inherited four-argument reset, which handles actor, target,
			// time and ease. The start color is assigned afterwards because that reset takes no
			// start value.
			ResetParameter(actor, to, time, easeType);
			_from				= from;
		}

		public void ResetParameter( GameObject actor, Color from, Color to, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA )
		{
			ResetParameter(actor,to,time,easeTypeR,easeTypeG,easeTypeB,easeTypeA);
			_from				= from;
		}
		
		protected override void Initialize()
		{
			SetWidgetColor(_from);
		}
    }
}
