/*
 * Rotates an object by Euler offsets from the local rotation it has when Initialize runs.
 * Initialize adds the offset to the current Euler angles, and the inherited Update sweeps from the
 * start angles by the difference.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class RotateByAnimation : RotateToAnimation
	{
		private Vector3        _by;
		
        /// <summary>
        /// Until Initialize runs, the base holds the offset as its target, and Initialize then
        /// replaces it.
        /// </summary>
        public RotateByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeType)
            : base(actor, by, time, easeType)
        {
			_by			    	= by;
        }

        public RotateByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ)
			: base(actor, by, time, easeTypeX, easeTypeY, easeTypeZ)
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
			_from				= _actor.transform.localRotation;
			// Unlike the base Initialize, no shortest-angle wrap is applied, so offsets beyond 180
			// degrees are kept. For example, start y 10 with offset 270 gives _to.y 280 and a full
			// 270-degree sweep.
			_to					= _from.eulerAngles + _by;
		}
    }
}
