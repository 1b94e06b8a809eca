/*
 * Shows the bombs left on the HUD. On Start it shows either the left or the right group of
 * objects, following the button layout option. Each frame it copies BombsLeft into the digits. The
 * first time the count is zero or below, it plays "BomAnim_Visible" on the animators and latches
 * isVisible. After that, CheckVisible can snap any animator that is not in that state straight to
 * its last frame.
 */
namespace Jalraren.Game.UI.HUD
{
	using System.Collections.Generic;
	using UnityEngine;
	using Lib.Utility;
	using GameOption = GameOption;

public class HUDBombController : MonoBehaviour
{
	private const string VisibleAnimationName = "BomAnim_Visible";

	[SerializeField]
	private GameObject _right;
	[SerializeField]
	private GameObject _left;
	[SerializeField]
	private UIDigitsController _digitsContrller;

	[SerializeField]
	private List<Animator> _animators = new List<Animator>();

	private bool isVisible = false;

	void Start()
	{
		ChangePosition(Singleton<GameStatus>.Instance.GameOption.ButtonLayout);
	}

	public void ChangePosition(GameOption.Button button)
	{
		switch( button )
		{
			// Only Left and Right are handled. Any other value leaves both objects as they were.
			case GameOption.Button.Left:
				_right.SetActive(false);
				_left.SetActive(true);
				break;

			case GameOption.Button.Right:
				_right.SetActive(true);
				_left.SetActive(false);
				break;
		}
	}

	void Update()
	{
		var value = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.BombsLeft.Value;
		// The digits are written only when the value has changed.
		if( value != _digitsContrller.Value )
		{
			_digitsContrller.Value = value;
		}

		if( !isVisible && value <= 0 )
		{
			foreach( var animator in _animators )
			{
				// Animators that are not active and enabled are skipped here. CheckVisible catches
				// them later.
				if( animator.isActiveAndEnabled )
				{
					if( !animator.GetCurrentAnimatorStateInfo(0).IsName(VisibleAnimationName) )
					{
						animator.Play(VisibleAnimationName);
					}
				}
			}

			isVisible = true;
		}
	}

	public void CheckVisible()
	{
		if( isVisible )
		{
			foreach( var animator in _animators )
			{
				var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
				if( !stateInfo.IsName(VisibleAnimationName) )
				{
					// Playing from normalized time 1 shows the end pose at once, with no fade-in.
					animator.Play(VisibleAnimationName, 0, 1f);
				}
			}
		}
	}
}
}
