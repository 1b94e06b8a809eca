/*
 * Scales an object from a given start scale to a target. Initialize sets the local scale to the
 * stored start instead of reading the current one, and the inherited per-axis Update moves it to
 * the target.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class ScaleFromToAnimation : ScaleToAnimation
	{
        public ScaleFromToAnimation(GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeType)
            : base(actor, to, time, easeType)
        {
			_from				= from;
        }

        public ScaleFromToAnimation(GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ)
			: base(actor, to, time, easeTypeX, easeTypeY, easeTypeZ)
        {
			_from				= from;
        }
		
		public void ResetParameter( GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeType )
		{
			// This resolves to the inherited four-argument reset. The start scale is set
			// afterwards because that reset takes none.
			ResetParameter(actor, to, time, easeType);
			_from				= from;
		}

		public void ResetParameter( GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
		{
			ResetParameter(actor, to, time, easeTypeX, easeTypeY, easeTypeZ);
			_from				= from;
		}
		
		protected override void Initialize()
		{
			_transform.localScale 	    = _from;
		}
    }
}
