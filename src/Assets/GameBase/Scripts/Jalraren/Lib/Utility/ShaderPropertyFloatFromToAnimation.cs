/*
 * Tweens a named float material property from a given start value. Initialize writes that start
 * onto the material, and the inherited Update eases it to the target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Lib.Utility
{
    public class ShaderPropertyFloatFromToAnimation : ShaderPropertyFloatToAnimation
    {
        
        public ShaderPropertyFloatFromToAnimation(GameObject actor, string propertyName, float from, float to, float time, AnimationCurve.EaseType easeType)
            : base(actor, propertyName, to, time, easeType)
        {
			_from				= from;
        }
		
		public void ResetParameter( GameObject actor, string propertyName, float from, float to, float time, AnimationCurve.EaseType easeType )
		{
			// The inherited reset sets actor, property, target, time and ease, and the start is
			// assigned afterwards.
			ResetParameter(actor, propertyName, to, time, easeType);
			_from				= from;
		}

		protected override void Initialize()
		{
			SetFloat(_from);
		}
    }
}
