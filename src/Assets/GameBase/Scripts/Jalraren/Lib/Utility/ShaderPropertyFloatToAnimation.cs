/*
 * Tweens a named float property on the actor's material from the value read when Initialize runs
 * to a target. GetFloat and SetFloat look for a MaskableGraphic and a Renderer on the actor. Each
 * Update eases between _from and _to by the clamped ratio and writes the result with SetFloat.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Lib.Utility
{
    public class ShaderPropertyFloatToAnimation : BaseAnimation
    {
    	protected string _propertyName;
        protected float _from;
        protected float _to;
		
		public ShaderPropertyFloatToAnimation( GameObject actor, string propertyName, float to, float time , AnimationCurve.EaseType easeType )
			: base(actor, time, easeType )
		{
			_propertyName 		= propertyName;
			_to					= to;
		}

		public void ResetParameter( GameObject actor, string propertyName, float to, float time, AnimationCurve.EaseType easeType )
		{
			ResetParameter(actor, time, easeType);
			_propertyName		= propertyName;
			_to			        = to;
		}
		protected float GetFloat()
		{
			// The value stays 0 when the actor has neither component.
			float v				= 0f;

			MaskableGraphic img	= _actor.GetComponent<MaskableGraphic>();
			if( img != null )
			{
				v				= img.material.GetFloat(_propertyName);
			}
			
			// This is read second, so when both components exist the Renderer's value wins.
			Renderer mr		= _actor.GetComponent<Renderer>();
			if( mr != null )
			{
				v				= mr.material.GetFloat(_propertyName);
			}
			return v;
		}

		protected void SetFloat( float v )
		{
			MaskableGraphic img	= _actor.GetComponent<MaskableGraphic>();
			if( img != null )
			{
				img.material.SetFloat(_propertyName,v);
			}

			Renderer mr		= _actor.GetComponent<Renderer>();
			// SetFloat writes to every supported component present. Renderer.material gives this
			// renderer its own material instance.
			if( mr != null )
			{
				mr.material.SetFloat(_propertyName,v);
			}
		}
		
		protected override void Initialize()
		{
			_from				= GetFloat();
		}

		public override void Update()
        {
            if(IsPlay()==false || IsPause()==true )return;
            base.Update();

            // The ratio is clamped to 0..1, so an overshoot such as 1.2 is passed as 1.
            float r				= Mathf.Clamp01(_counter.GetRatio( false ));
			SetFloat( _interpolator.Invoke(_from , _to , r ));
        }

    }
}
