/*
 * Sets the attached SpriteRenderer's colour to black in Start and again every frame in Update.
 * Both overrides replace the base methods without calling them, so no sequence animation is
 * advanced, and the serialized blink fields are not read in this class.
 */
using UnityEngine;
using Jalraren.Lib.Utility;
using EaseType = Jalraren.Lib.Utility.AnimationCurve.EaseType;
using Jalraren.Game.Common;
using Jalraren.Game.Manager;

namespace Jalraren.Game.Field.Effect
{
	/// <summary>
	/// ブリンクアニメーション.
	/// </summary>
	public class BlinkAnimator : EasyAnimationController
	{
		[Header("Parameter")]
		[Space(10)]
		[SerializeField]
		private bool		_pitchUp;
		[SerializeField]
		private int 		BlinkCount;
		[SerializeField]
		private Color 		_startColor;
		[SerializeField]
		private Color		_endColor;
		[SerializeField]
		private float 		_duration;
		[SerializeField]
		private EaseType 	_easeType;

		protected override void Start()
		{
			GetComponent<SpriteRenderer>().color = Color.black;
		}

		protected override void Update()
		{
			GetComponent<SpriteRenderer>().color = Color.black;
		}
	}
}
