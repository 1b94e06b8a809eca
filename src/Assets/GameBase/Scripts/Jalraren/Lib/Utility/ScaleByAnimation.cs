/*
 * Scales an object by adding an offset to its local scale. Initialize reads the scale at that
 * moment and sets the target to that scale plus the offset, so the change is additive and relative
 * to the scale when the tween starts. The inherited per-axis Update applies it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class ScaleByAnimation : ScaleToAnimation
	{
		private Vector3        _by;
		
        public ScaleByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeType)
            : base(actor, actor.transform.localScale + by, time, easeType)
        {
			_by			    	= by;
        }

        public ScaleByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ)
			: base(actor, actor.transform.localScale + by, time, easeTypeX, easeTypeY, easeTypeZ)
        {
			_by			    	= by;
        }
		
		public void ResetParameter( GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeType )
		{
			base.ResetParameter(actor, actor.transform.localPosition + by, time, easeType);
			_by			    	= by;
		}

		public void ResetParameter( GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
		{
			base.ResetParameter(actor, actor.transform.localPosition + by, time, easeTypeX, easeTypeY, easeTypeZ);
			_by			    	= by;
		}
		
		protected override void Initialize()
		{
			_from				= _transform.localScale;
			// The offset is added, not multiplied: scale (1, 1, 1) with offset (0.5, 0.5, 0) gives
			// (1.5, 1.5, 1).
			_to					= _from + _by;
		}
    }
}
