/*
 * Tweens the color of a UI graphic or sprite from the color it has when Initialize runs to a
 * target color, easing red, green, blue and alpha separately. The constructors and ResetParameter
 * store the target, pass the R ease type to the base class, and build one interpolator each for G,
 * B and A. Initialize then captures the start color, and each Update turns the counter's ratio
 * into a color and writes it through _setColor. GetWidgetColor and SetWidgetColor work with a
 * MaskableGraphic, a SpriteRenderer, or both on the actor.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Jalraren.Lib.Utility
{
    public class ColorToAnimation : BaseAnimation
    {
        protected Color _from;
        protected Color _to;
        
        /// <summary>
        /// Red uses the inherited _interpolator. These three handle the other channels, and each
        /// may use a different ease.
        /// </summary>
        protected Interpolator _interpolatorG;
        protected Interpolator _interpolatorB;
        protected Interpolator _interpolatorA;
        
		protected Func<Color> _getColor;
		protected Action<Color> _setColor;
		
		public ColorToAnimation( GameObject actor, Color to, float time , AnimationCurve.EaseType easeType )
			: base(actor, time, easeType )
		{
			_to					= to;
			_getColor			= GetWidgetColor;
			// Update writes through this delegate rather than calling SetWidgetColor directly, so
			// a subclass can redirect where the color goes.
			_setColor			= SetWidgetColor;
			_interpolatorG      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorB      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorA      = AnimationCurve.GetInterpolator( easeType );
		}
		
		public ColorToAnimation( GameObject actor, Color to, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA )
			: base(actor, time, easeTypeR )
		{
			_to                 = to;
			_getColor			= GetWidgetColor;
			_setColor			= SetWidgetColor;
			_interpolatorG      = AnimationCurve.GetInterpolator( easeTypeG );
			_interpolatorB      = AnimationCurve.GetInterpolator( easeTypeB );
			_interpolatorA      = AnimationCurve.GetInterpolator( easeTypeA );
		}

		public void ResetParameter( GameObject actor, Color to, float time, AnimationCurve.EaseType easeType )
		{
			ResetParameter(actor, time, easeType);
			_to			        = to;
			_interpolatorG      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorB      = AnimationCurve.GetInterpolator( easeType );
			_interpolatorA      = AnimationCurve.GetInterpolator( easeType );
		}

		public void ResetParameter( GameObject actor, Color to, float time, AnimationCurve.EaseType easeTypeR, AnimationCurve.EaseType easeTypeG, AnimationCurve.EaseType easeTypeB, AnimationCurve.EaseType easeTypeA )
		{
			ResetParameter(actor, time, easeTypeR );
			_to                 = to;
			_interpolatorG      = AnimationCurve.GetInterpolator( easeTypeG );
			_interpolatorB      = AnimationCurve.GetInterpolator( easeTypeB );
			_interpolatorA      = AnimationCurve.GetInterpolator( easeTypeA );
		}
		
		protected Color GetWidgetColor()
		{
			// White is returned when the actor has neither component.
			Color col = Color.white;
			
			MaskableGraphic baseColor	= _actor.GetComponent<MaskableGraphic>();
			if(baseColor != null)
			{
				col				= baseColor.color;
			}
			
			// This is checked second, so when both components exist the sprite's color is the one
			// returned.
			SpriteRenderer spColor		= _actor.GetComponent<SpriteRenderer>();
			if(spColor != null)
			{
				col				= spColor.color;
			}
			
			return col;
		}
		
		/// <summary>
		/// Writes to every supported component present, so both are set when both exist.
		/// </summary>
		protected void SetWidgetColor( Color color )
		{
			MaskableGraphic baseColor	= _actor.GetComponent<MaskableGraphic>();
			if(baseColor != null)
			{
				baseColor.color = color;
			}
			
			SpriteRenderer spColor		= _actor.GetComponent<SpriteRenderer>();
			if(spColor != null)
			{
				spColor.color		= color;
			}
		}
		
		protected override void Initialize()
		{
			// The start color is read here rather than in the constructor, so the tween begins
			// from the color the widget has when Initialize runs.
			_from				= GetWidgetColor();
		}

		public override void Update()
        {
            // Stopped or paused tweens leave the color untouched, and base.Update is reached only
            // while playing and not paused.
            if(IsPlay()==false || IsPause()==true )return;
            base.Update();

            // Clamp01 keeps the ratio in 0..1, so a counter ratio of 1.2 is passed to every
            // channel as 1.
            float r				= Mathf.Clamp01(_counter.GetRatio( false ));
			float r2			= _interpolator.Invoke(_from.r , _to.r , r );
			float g2			= _interpolatorG.Invoke(_from.g , _to.g , r );
			float b2			= _interpolatorB.Invoke(_from.b , _to.b , r );
			float a2			= _interpolatorA.Invoke(_from.a , _to.a , r );
			
			_setColor( new Color(r2,g2,b2,a2));
        }

    }
}
