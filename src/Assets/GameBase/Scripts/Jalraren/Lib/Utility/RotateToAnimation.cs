/*
 * Turns an object's local rotation to target Euler angles, easing X, Y and Z separately.
 * Initialize stores the start rotation and rewrites the target as the start angles plus the signed
 * shortest difference per axis. Each Update eases each axis from 0 to that difference by the
 * clamped ratio, adds the result to the start angles, and builds the rotation with
 * Quaternion.Euler.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class RotateToAnimation : BaseAnimation
    {
        /// <summary>
        /// The start is kept as a quaternion, and Update reads its Euler angles each frame.
        /// </summary>
        protected Quaternion _from;
        protected Vector3   _to;
        
        protected Interpolator _interpolatorY;
        protected Interpolator _interpolatorZ;
        
		public RotateToAnimation( GameObject actor, Vector3 to, float time , AnimationCurve.EaseType easeType )
			: base(actor, time, easeType )
		{
			_to					= to;
			_interpolatorY      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorZ      = AnimationCurve.GetInterpolator( easeType );
		}
		
		public RotateToAnimation( GameObject actor, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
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
			_from				= _actor.transform.localRotation;
			// DeltaAngle gives the shortest signed turn, in the range -180 to 180. For example,
			// start y 350 with target y 10 gives a difference of 20, so _to.y becomes 370 and the
			// object turns +20 through 360 instead of -340.
			_to					= _from.eulerAngles + new Vector3( Mathf.DeltaAngle( _from.eulerAngles.x, _to.x ), Mathf.DeltaAngle( _from.eulerAngles.y, _to.y ), Mathf.DeltaAngle( _from.eulerAngles.z, _to.z ) );
		}

		public override void Update()
        {
            if(IsPlay()==false || IsPause()==true )return;
            base.Update();

            float r				= Mathf.Clamp01(_counter.GetRatio( false ));
			// This is the per-axis difference from the start angles, the delta set up in
			// Initialize.
			Vector3 to			= _to - _from.eulerAngles;
			float x				= _interpolator.Invoke( 0f , to.x , r );
			float y				= _interpolatorY.Invoke( 0f , to.y , r );
			float z				= _interpolatorZ.Invoke( 0f , to.z , r );
			
			// Adding the eased delta to the start angles, instead of interpolating quaternions,
			// lets each axis follow its own ease.
			_transform.localRotation    =  Quaternion.Euler( _from.eulerAngles + new Vector3( x ,y ,z ) );
        }
    }
}
