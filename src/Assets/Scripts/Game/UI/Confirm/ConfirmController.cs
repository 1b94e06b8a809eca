namespace Jalraren.Game.UI.Confirm
{
	using TeldaRel;
	using TeldaRel.Scene;
	using UnityEngine;
	using Lib.Components.Sound;
/// <summary>
/// Runs the buttons on the confirm screen. Starting a game stops the BGM, stores the chosen
/// difficulty in GameStatus and switches to "game" using "BattleSceneTransition". The other
/// handlers play a tap sound and then go to the title, reset score data, or write PlayerPrefs flags
/// ("IsInvincible", "IsNotDecreaseBomb", "IsConsent", "LeftTime") from a debug panel that can be
/// shown or hidden.
/// </summary>
public class ConfirmController : GameBehaviour
{
	private GameObject _debugMenu;

	void Start()
	{
		(_debugMenu = GameObject.Find("Debug")).SetActive(false);
	}

	public void OnClickGameStart(int difficulty)
	{
		Singleton<GameAudioManager>.Instance.StopCurrentBGM();
		Singleton<GameAudioManager>.Instance.SetVolume("ChannelCommonSE", 1f);
		Singleton<GameAudioManager>.Instance.PlaySE("tap_start");

		Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.SetSelectedDifficulty(difficulty);
		SceneSwitchManager.SwitchToScene("game", "BattleSceneTransition");
	}

	public void OnClickBackToTitle()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		SceneSwitchManager.SwitchToScene("title");
	}

	public void OnClickInvincible(bool _isInvincible)
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		PlayerPrefs.SetInt("IsInvincible", _isInvincible ? 1 : 0);
	}

	public void OnClickDecreaseBomb(bool _isDecrease)
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		// The flag is stored the other way round from the argument: true writes 0 and false writes
		// 1.
		PlayerPrefs.SetInt("IsNotDecreaseBomb", _isDecrease ? 0 : 1);
	}

	public void OnClickDebugMenu()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		_debugMenu.SetActive(!_debugMenu.active);
	}

	public void OnClickResetConsent()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		PlayerPrefs.SetInt("IsConsent", 0);
	}

	public void OnClickChangeLeftTime()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		// The remaining time is stored as 10 seconds, and a game then starts at difficulty 1.
		PlayerPrefs.SetFloat("LeftTime", 10.0f);
		OnClickGameStart(1);
	}

	public void OnClickResetScore()
	{
		Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

		var userService = new Service.UserService();
		userService.ResetData();
	}
}
}
