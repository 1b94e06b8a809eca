/*
 * Tweens a widget's color by an offset. Initialize reads the color the widget has at that moment
 * and sets the target to that color plus the stored offset, so the change is relative to the color
 * when the tween starts. The inherited per-channel Update does the stepping.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class ColorByAnimation : ColorToAnimation
    {
    	
		private Color _by;
		
        /// <summary>
        /// The offset goes to the base as its target until Initialize replaces _to with the start
        /// color plus the offset.
        /// </summary>
        public ColorByAnimation(GameObject actor, Color by, float time, AnimationCurve.EaseType easeType)
            : base(actor, by, time, easeType)
        {
			_by			    	= by;
        }

        public ColorByAnimation(GameObject actor, Color by, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA)
			: base(actor, by, time, easeTypeR, easeTypeG, easeTypeB, easeTypeA)
        {
			_by			    	= by;
        }
		
		public void ResetParameter( GameObject actor, Color by, float time, AnimationCurve.EaseType easeType )
		{
			base.ResetParameter(actor, by, time, easeType);
			_by			    	= by;
		}

		public void ResetParameter( GameObject actor, Color by, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA )
		{
			base.ResetParameter(actor,by,time,easeTypeR,easeTypeG,easeTypeB,easeTypeA);
			_by			    	= by;
		}
		
		protected override void Initialize()
		{
			_from				= GetWidgetColor();
			// Color addition is per channel. For example, start (0.2, 0.2, 0.2, 1) with offset
			// (0.5, 0, 0, 0) gives (0.7, 0.2, 0.2, 1), and alpha is unchanged.
			_to					= _from + _by;
		}
    }
}
