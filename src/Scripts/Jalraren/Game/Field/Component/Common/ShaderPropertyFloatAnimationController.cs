/*
 * Animates a float shader property there and back. After a delay it goes from _from to _to and
 * back again, with each leg taking half of _duration; Start builds this as a wait followed by two
 * from-to animations. SetParameter retunes those three animations in place, so Start must have run
 * first. ResetDefault writes _defaultValue into the material of a MaskableGraphic on this object.
 */
using UnityEngine;
using Jalraren.Lib.Utility;
using UnityEngine.UI;
using EaseType = Jalraren.Lib.Utility.AnimationCurve.EaseType;
using Jalraren.Game.Manager;

namespace Jalraren.Game.Common
{
	/// <summary>
	/// シェーダーのプロパティを操作するアニメーションコントローラー
	/// </summary>
	public class ShaderPropertyFloatAnimationController : EasyAnimationController
	{
		[Header("default")]
		[SerializeField]
		private float _defaultValue;

		[Header("animationParameter")]
		[SerializeField]
		private string _propertyName;
		[SerializeField]
		private float _from;
		[SerializeField]
		private float _to;
		[SerializeField]
		private float _delay;
		[SerializeField]
		private float _duration;
		[SerializeField]
		private EaseType _easeType;

		private WaitAnimation _wait;
		private ShaderPropertyFloatFromToAnimation _anim1, _anim2;

		public string PropertyName{
			get{ return _propertyName; }
		}
	
		protected override void Start()
		{
			// Each leg gets half the duration; for example, 1 s gives 0.5 s out and 0.5 s back.
			var halfDuration = _duration * 0.5f;
			_wait = new WaitAnimation(gameObject, _delay);
			_anim1 = new ShaderPropertyFloatFromToAnimation(gameObject, _propertyName, _from, _to , halfDuration, _easeType);
			_anim2 = new ShaderPropertyFloatFromToAnimation(gameObject, _propertyName, _to, _from , halfDuration, _easeType);
			_animation = new SequenceAnimation(new BaseModuleAnimation[]{ _wait, _anim1, _anim2 });
			// Play is called here because the first OnEnable ran before Start, when no animation
			// existed yet.
			Play();
		}

		/// <summary>
		/// 各値のセット.
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="easeType">Ease type.</param>
		public void SetParameter(float from, float to, float delay, float duration, EaseType easeType)
		{
			var halfDuration = duration * 0.5f; // 往復なのでdurationは半分にして渡す
			_from = from;
			_to = to;
			_delay = delay;
			_duration = duration;
			_easeType = easeType;
			// The existing animations are updated rather than rebuilt. This throws if called
			// before Start, because _wait, _anim1 and _anim2 are still null.
			_wait.ResetParameter(gameObject, delay);
			// _propertyName is not a parameter, so the animated property stays the one set in the
			// inspector.
			_anim1.ResetParameter(gameObject, _propertyName, from, to , halfDuration, easeType);
			_anim2.ResetParameter(gameObject, _propertyName, to, from , halfDuration, easeType);
		}

		public void SetParameter(Parameter parameter)
		{
			var halfDuration = parameter._duration * 0.5f; // 往復なのでdurationは半分にして渡す
			_from = parameter._from;
			_to = parameter._to;
			_delay = parameter._delay;
			_duration = parameter._duration;
			_easeType = parameter._easeType;
			_wait.ResetParameter(gameObject, parameter._delay);
			_anim1.ResetParameter(gameObject, _propertyName, parameter._from, parameter._to , halfDuration, parameter._easeType);
			_anim2.ResetParameter(gameObject, _propertyName, parameter._to, parameter._from , halfDuration, parameter._easeType);
		}

		public void ResetDefault()
		{
			var image = gameObject.GetComponent<MaskableGraphic>();
			if(image != null)
			{
				// Does nothing when no MaskableGraphic is attached, for example on an object that
				// only has a SpriteRenderer.
				image.material.SetFloat(_propertyName, _defaultValue);
			}	
		}

		/// <summary>
		/// Bundles the same values as the first SetParameter overload, so they can be serialized
		/// and passed in one call.
		/// </summary>
		[System.Serializable]
		public class Parameter
		{
			[SerializeField]
			public float _from;
			[SerializeField]
			public float _to;
			[SerializeField]
			public float _delay;
			[SerializeField]
			public float _duration;
			[SerializeField]
			public EaseType _easeType;
		}
	}
}
