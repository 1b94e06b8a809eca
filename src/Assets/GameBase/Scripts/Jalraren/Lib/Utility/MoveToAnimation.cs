/*
 * Tweens an object's local position from where it is when Initialize runs to a target, easing X, Y
 * and Z separately. The X ease type goes to the base class and X uses the inherited _interpolator,
 * while Y and Z get their own interpolators built by the constructors and ResetParameter. Each
 * Update clamps the counter's ratio to 0..1 and writes the eased position to the transform.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class MoveToAnimation : BaseAnimation
    {
        protected Vector3 _from;
        protected Vector3 _to;
        
        /// <summary>
        /// These are the Y and Z interpolators. With the single-ease overloads, all three axes
        /// share one ease type.
        /// </summary>
        protected Interpolator _interpolatorY;
        protected Interpolator _interpolatorZ;
        
		public MoveToAnimation( GameObject actor, Vector3 to, float time , AnimationCurve.EaseType easeType )
			: base(actor, time, easeType )
		{
			_to					= to;
			_interpolatorY      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorZ      = AnimationCurve.GetInterpolator( easeType );
		}
		
		public MoveToAnimation( GameObject actor, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
			: base(actor, time, easeTypeX )
		{
			_to                 = to;
			_interpolatorY      = AnimationCurve.GetInterpolator( easeTypeY );
			_interpolatorZ      = AnimationCurve.GetInterpolator( easeTypeZ );
		}

		public void ResetParameter( GameObject actor, Vector3 to, float time, AnimationCurve.EaseType easeType )
		{
			ResetParameter(actor, time, easeType);
			_to			        = to;
			_interpolatorY      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorZ      = AnimationCurve.GetInterpolator( easeType );
		}

		public void ResetParameter( GameObject actor, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
		{
			ResetParameter(actor, time, easeTypeX );
			_to                 = to;
			_interpolatorY      = AnimationCurve.GetInterpolator( easeTypeY );
			_interpolatorZ      = AnimationCurve.GetInterpolator( easeTypeZ );
		}
		
		protected override void Initialize()
		{
			// The position is read here rather than at construction, so a tween built in advance
			// starts from the position current when Initialize runs.
			_from				= _transform.localPosition;
		}

		public override void Update()
        {
            // Nothing moves while stopped or paused, and base.Update is reached only otherwise.
            if(IsPlay()==false || IsPause()==true )return;
            base.Update();

            // The ratio is clamped to 0..1, so an overshoot such as 1.2 is used as 1.
            float r				= Mathf.Clamp01(_counter.GetRatio( false ));
			float x				= _interpolator.Invoke(_from.x , _to.x , r );
			float y				= _interpolatorY.Invoke(_from.y , _to.y , r );
			float z				= _interpolatorZ.Invoke(_from.z , _to.z , r );
			_transform.localPosition 	= new Vector3( x,y,z );
        }

    }
}
