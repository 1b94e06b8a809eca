/*
 * Moves an object by an offset in local space. Initialize recomputes the target as the local
 * position at that moment plus the offset, so the move is relative to where the object stands when
 * the tween starts. The inherited per-axis Update performs the motion.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class MoveByAnimation : MoveToAnimation
	{
		private Vector3        _by;
		
        public MoveByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeType)
            : base(actor, actor.transform.localPosition + by, time, easeType)
        {
			_by			    	= by;
        }

        public MoveByAnimation(GameObject actor, Vector3 by, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ)
			: base(actor, actor.transform.localPosition + by, time, easeTypeX, easeTypeY, easeTypeZ)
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
			_from				= _transform.localPosition;
			// For example, local position (1, 2, 0) with offset (0, 3, 0) gives a target of (1, 5,
			// 0).
			_to					= _from + _by;
		}
    }
}
