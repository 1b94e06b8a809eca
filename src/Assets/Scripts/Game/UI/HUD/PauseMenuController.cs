/*
 * Runs the in-game pause menu and its confirm dialog. A pause freezes time, stops the looping
 * sounds and the BGM, and resets the option menu. Resume saves the options and restarts those
 * sounds and the BGM. Returning to the title marks the result, saves the options and restores the
 * time scale before switching scenes. Start has to run first, because every handler uses the
 * objects it finds.
 */
namespace Jalraren.Game.UI.HUD
{
	using TeldaRel;
	using TeldaRel.Scene;
	using Jalraren.Game.UI.Options;
	using Lib.Components.Sound;

	using UnityEngine;

	public class PauseMenuController : MonoBehaviour
	{
		private GameObject _pauseMenu;
		private GameObject _dialog;
		private OptionMenuController _optionMenuController;

		void Start()
		{
			_pauseMenu = GameObject.Find("PauseMenu");
			_dialog = GameObject.Find("Dialog");

			// All three objects are found before anything is hidden, because GameObject.Find
			// cannot find inactive objects.
			_optionMenuController = GameObject.Find("OptionMenuController").GetComponent<OptionMenuController>();

			_dialog.SetActive(false);
			_pauseMenu.SetActive(false);
		}

		public void OnPauseButtonClick()
		{
			// Pausing is ignored once the stage is cleared or the time limit is reached.
			if( !Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsClear
					&& !Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsTimeLimit() )
			{
				Singleton<GameAudioManager>.Instance.StopSE("warning_1");
				Singleton<GameAudioManager>.Instance.StopSE("player_bullet_1");
				Singleton<GameAudioManager>.Instance.StopCurrentBGM();

				Time.timeScale = 0;
				Singleton<GameAudioManager>.Instance.PlaySE("tap_pause");

				// The option menu is reset every time the pause menu opens.
				_optionMenuController.Reset();
				_pauseMenu.SetActive(true);
			}
		}

		public void OnClickResume()
		{
			// Options may have changed while paused, so they are saved before play resumes.
			Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.Save();

			Singleton<GameAudioManager>.Instance.PlaySE("tap_pause");

			// The warning loop comes back only if the time is still in the alert range. The bullet
			// loop always restarts.
			if( Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsAlertTime() )
			{
				Singleton<GameAudioManager>.Instance.PlaySE("warning_1", true);
			}
			Singleton<GameAudioManager>.Instance.PlaySE("player_bullet_1", true);

			var bgmName = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.GetSelectedBGMThemeName();
			StartCoroutine(Singleton<GameAudioManager>.Instance.PlayBGM(bgmName, "bgm_battle"));

			Time.timeScale = 1;
			_pauseMenu.SetActive(false);
		}

		public void OpenDialog()
		{
			Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
			_dialog.SetActive(true);
		}

		public void BackToTitle()
		{
			Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
			Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsBackToTitle = true;

			Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.Save();

			Singleton<GameAudioManager>.Instance.StopSE("warning_1");
			Singleton<GameAudioManager>.Instance.StopSE("player_bullet_1");

			// The time scale goes back to 1 before leaving the scene, so play is not left frozen
			// at 0 from the pause.
			Time.timeScale = 1;
			SceneSwitchManager.SwitchToScene("title");
		}

		public void CloseDialog()
		{
			Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

			_dialog.SetActive(false);
		}
	}
}
