/*
 * Shows the error message and button label that ErrorManager holds. On confirm it plays a tap
 * sound and switches to the scene that ErrorManager names as next.
 */
using TeldaRel;
using UnityEngine;
using UnityEngine.UI;
using Jalraren.Lib.Components.Sound;
using TeldaRel.Scene;
using Jalraren.Game.Manager;

namespace Jalraren.Game.UI.Error
{
public class ErrorController : GameBehaviour
{
	[SerializeField]
	private Text _errorMessage;
	[SerializeField]
	private Text _buttonText;

	void Start()
	{
		_errorMessage.text = Singleton<ErrorManager>.Instance.ErrorMessage;

		_buttonText.text = Singleton<ErrorManager>.Instance.ButtonText;
	}

	public void OnClickConfirm()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		SceneSwitchManager.SwitchToScene(Singleton<ErrorManager>.Instance.NextScene);
	}
}
}
