/*
 * Tweens a named float material property by an offset from the value it holds when Initialize
 * runs. For example, a value of 0.25 with offset 0.5 ends at 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Lib.Utility
{
    public class ShaderPropertyFloatByAnimation : ShaderPropertyFloatToAnimation
    {
    	
		private float _by;
		
        public ShaderPropertyFloatByAnimation(GameObject actor, string propertyName, float by, float time, AnimationCurve.EaseType easeType)
            : base(actor, propertyName, by, time, easeType)
        {
			_by			    	= by;
			// This relies on the base constructor having set _actor and _propertyName. Initialize
			// later recomputes _to from the value current at that time.
			_to                 = GetFloat() + by;
        }
		
		public void ResetParameter( GameObject actor, string propertyName, float by, float time, AnimationCurve.EaseType easeType )
		{
			base.ResetParameter(actor, propertyName, by, time, easeType);
			_by			    	= by;
			_to                 = GetFloat() + by;
		}
		
		protected override void Initialize()
		{
			_from				= GetFloat();
			_to					= _from + _by;
		}
    }
}
