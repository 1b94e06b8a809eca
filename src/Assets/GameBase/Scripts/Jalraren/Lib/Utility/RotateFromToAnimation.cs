/*
 * Rotates an object from given start Euler angles to target angles. Initialize first sets the
 * local rotation from the start angles, then runs the base Initialize, which reads that rotation
 * back and takes the shortest turn to the target.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Jalraren.Lib.Utility
{
    public class RotateFromToAnimation : RotateToAnimation
	{
		/// <summary>
		/// The start is kept as Euler values, while the base's _from is a quaternion read from the
		/// transform.
		/// </summary>
		private Vector3         _initEuler;
		
        public RotateFromToAnimation(GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeType)
            : base(actor, to, time, easeType)
        {
			_initEuler			= from;
        }

        public RotateFromToAnimation(GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ)
			: base(actor, to, time, easeTypeX, easeTypeY, easeTypeZ)
        {
			_initEuler			= from;
        }
		
		public void ResetParameter( GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeType )
		{
			ResetParameter(actor, to, time, easeType);
			_initEuler			= from;
		}

		public void ResetParameter( GameObject actor, Vector3 from, Vector3 to, float time, AnimationCurve.EaseType easeTypeX, AnimationCurve.EaseType easeTypeY, AnimationCurve.EaseType easeTypeZ )
		{
			ResetParameter(actor, to, time, easeTypeX, easeTypeY, easeTypeZ);
			_initEuler			= from;
		}
		
		protected override void Initialize()
		{
			// This must come before base.Initialize, which captures _from from the transform.
			// Reversing the order would start from the previous rotation.
			_actor.transform.localRotation		= Quaternion.Euler(_initEuler);
			base.Initialize();
		}
    }
}
