namespace Jalraren.Game.Scene
{
	using Lib.Components.Sound;

	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Jalraren.Game.Field.Character;
	using Jalraren.Game.Field.Character.Player;
	using TeldaRel.Scene;
	using Jalraren.Lib.UI.Window;
	using Jalraren.Lib.Score;
	using UnityEngine.UI;
	using TeldaRel;
	using Jalraren.Game.Field.Sequence;
	using Jalraren.Game.Field.Character.Enemy;
	using Jalraren.Service;
	using Jalraren.Game.Common;
	using Jalraren.Game.UI.Common;
	using Jalraren.Game.Field.Effect;
	using Jalraren.Game.Manager;
	using Jalraren.Game.Field.Area;
	using Jalraren.Game.UI.HUD;

	/// <summary>
	/// Runs one battle. It builds the enemy formations for the selected difficulty, advances the
	/// sequence executor each frame, counts down the timer and starts the finish coroutine once.
	/// </summary>
	public class FieldScene :BaseScene
	{
		/// <summary>
		/// Latches so the looping warning sound is started only once per battle.
		/// </summary>
		private bool _isPlayingAlert;
		/// <summary>
		/// Latches so _gameFinish starts only once, and so the timer stops counting after the
		/// finish.
		/// </summary>
		private bool _isFinish;

		[SerializeField]
		private Animator _timelimitAnimator;
		private GameObject _stageClear;
		private Text _hudFormationIndex;
		private PauseMenuController _pauseMenu;
		
		private PostEffectAnimator _postEffect;

		/// <summary>
		/// The function called by Unity. named Awake.
		/// initialize
		/// </summary>
		void Awake()
		{
		}

		/// <summary>
		/// The function called by Unity. named Start.
		/// initialize
		/// </summary>
		void Start()
		{
			// A PauseMenuController must be in the scene, or OnApplicationPause fails when it
			// calls the pause menu.
			_pauseMenu = GameObject.FindObjectOfType<PauseMenuController>();
			_postEffect = GameObject.FindGameObjectWithTag("MainScreen").GetComponent<PostEffectAnimator>();

			// Hidden until a time-limit failure shows it in _gameFinish.
			_timelimitAnimator.gameObject.SetActive(false);

			var bgmName = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.GetSelectedBGMThemeName();
			// The bank is loaded under the same name that PlayBGM uses below.
			Singleton<GameAudioManager>.Instance.LoadBank(bgmName);

			Singleton<GameAudioManager>.Instance.StopCurrentBGM();
			StartCoroutine(Singleton<GameAudioManager>.Instance.PlayBGM(bgmName, "bgm_battle"));

			// Looping shot sound. _gameFinish and the pause menu stop it, and resuming starts it
			// again.
			Singleton<GameAudioManager>.Instance.PlaySE("player_bullet_1",true);
			Singleton<GameAudioManager>.Instance.SetVolume("ChannelHitSE", 0.3f);
			Singleton<GameAudioManager>.Instance.SetVolume("ChannelEnemyBurstSE", 0.6f);
			Singleton<GameAudioManager>.Instance.SetVolume("ChannelBattleBGM", 0.7f);

			// LeftTime is a one-shot override, written by the confirm screen's debug button.
			// Deleting it makes the next battle fall back to 180 seconds.
			var maxTime = PlayerPrefs.GetFloat("LeftTime", 180);
			PlayerPrefs.DeleteKey("LeftTime");
			GameObject.Find("HUDDebug").SetActive(false);

			// Result is reset before formations are built and before Update first reads it.
			Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.Reset(maxTime, 3);

			_createFormation((int)Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GetSelectedDifficulty());

			Jalraren.Lib.Components.SingletonMonoBehaviour<FieldSequenceExecutor>.Instance.Reset();

			_stageClear = GameObject.Find("StageClear");
			_stageClear.SetActive(false);
		}

		/// <summary>
		/// The function called by Unity. named Update.
		/// initialize
		/// </summary>
		void Update()
		{
			if( !_isPlayingAlert && Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsAlertTime() )
			{
				Singleton<GameAudioManager>.Instance.PlaySE("warning_1", true);
				_isPlayingAlert = true;
			}

			if( !_isFinish )
			{
				if( Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsClear
					|| Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsTimeLimit() )
				{
					_isFinish = true;
					StartCoroutine(_gameFinish());
				}
				else
				{
					if( Jalraren.Lib.Components.SingletonMonoBehaviour<FieldSequenceExecutor>.Instance.CanNext()
						&& !Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsClear )
					{

						Jalraren.Lib.Components.SingletonMonoBehaviour<FieldSequenceExecutor>.Instance.Next();
					}

					// This only runs while the battle is unfinished, so TimeLeft stays fixed once
					// the finish begins.
					Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.ElapsedTime += Time.deltaTime;
					Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.TimeLeft -= Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// ゲーム終了後の処理
		/// </summary>
		/// <returns></returns>
		IEnumerator _gameFinish()
		{
			// An interval this large stops the player firing for the rest of the ending.
			GameObject.Find("Player").GetComponent<PlayerController>().ShotIntervalTime = 1000f;
			Singleton<GameAudioManager>.Instance.StopCurrentBGM();

			Singleton<GameAudioManager>.Instance.StopSE("warning_1");
			Singleton<GameAudioManager>.Instance.StopSE("player_bullet_1");

			if( Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.IsClear )
			{
				// Slow motion. WaitForSeconds uses scaled time, so 2 s at a scale of 0.3 lasts
				// about 6.7 real seconds.
				Time.timeScale = 0.3f;
				yield return new WaitForSeconds(2f);
				Time.timeScale = 1f;
				StartCoroutine(Singleton<GameAudioManager>.Instance.PlayBGM("CommonBGM", "bgm_clear"));
				_stageClear.SetActive(true);
				yield return new WaitForSeconds(3f);
				_stageClear.SetActive(false);
			}
			else
			{
				_postEffect.Play("GameOver");
				yield return new WaitForSeconds(1f);
				_timelimitAnimator.gameObject.SetActive(true);
				StartCoroutine(Singleton<GameAudioManager>.Instance.PlayBGM("CommonBGM", "bgm_fail"));
				yield return new WaitForSeconds(5f);
			}

			SceneSwitchManager.SwitchToScene("result");
			// Deactivating the scene object stops Update from running again while the switch is in
			// progress.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 攻撃シーケンスの作成
		/// </summary>
		/// <param name="difficulty"></param>
		private void _createFormation(int difficulty)
		{
			// enemies and basicScores are index-aligned, and formation.EnemyId indexes both. Valid
			// ids are 0 to 6.
			string[] enemies = new string[]
			{
				"Prefab/Enemy/Enemy01",
				"Prefab/Enemy/Enemy02",
				"Prefab/Enemy/Enemy03",
				"Prefab/Enemy/Enemy04",
				"Prefab/Enemy/Enemy05",
				"Prefab/Enemy/Enemy06",
				"Prefab/Enemy/Enemy07",
			};
			int[] basicScores = new int[]
			{
				50,
				500,
				500,
				500,
				500,
				5000,
				50,
			};

			int partScore = 300;

			var enemyPrefabs = new List<GameObject>();
			foreach( var path in enemies )
			{
				enemyPrefabs.Add(Resources.Load<GameObject>(path));
			}

			EnemyFormationSequence sequence = null;
			EnemyController enemy = null;

			var formationService = new FormationService();
			var formations = formationService.GetFormationByDifficulty(difficulty);
			foreach( var formation in formations )
			{
				sequence = new EnemyFormationSequence();

				for( int i = 0; i < formation.EnemyNum; i++ )
				{
					// Every enemy is instantiated here, at scene start. The sequence executor
					// decides when each one acts.
					enemy = GameObject.Instantiate(enemyPrefabs[formation.EnemyId]).GetComponent<EnemyController>();
					enemy.InitialPosition = (EnemyController.InitialPositionType)formation.InitialPosition;
					enemy.Score.Value = basicScores[formation.EnemyId];

					// Staggers the enemies within a formation. With a MoveDelay of 0.5, the delays
					// are 0.5, 1.0 and 1.5 for the first three.
					enemy.MoveDelay = formation.MoveDelay * (i+1);
					enemy.MoveSpeed = formation.MoveSpeed;
					enemy.ShotIntervalTime = formation.ShotIntervalTime;
					enemy.ShotTarget = (ShooterController.ShotTargetType)formation.ShotTargetType;
					enemy.ShotInterval = (ShooterController.ShotIntervalType)formation.ShotIntervalType;
					enemy.ShotIntervalTime = formation.ShotIntervalTime;
					// Shooting is enabled only when the formation's interval is positive.
					enemy.IsShot = (formation.ShotIntervalTime > 0);
					enemy.MoveRoot = (EnemyController.MoveRootType)formation.MoveRootType;

					var enemyParts = enemy.GetComponentsInChildren<EnemyPartController>();
					foreach( var part in enemyParts )
					{
						part.Score.Value = partScore;
					}

					if( formation.MoveRootType == (int)EnemyController.MoveRootType.Boid )
					{
						// 群体の場合は雑魚キャラを１種類に強制
						enemy.BoidChild = enemyPrefabs[0];	//雑魚キャラを設定
						enemy.BoidNum = formation.EnemyNum;
						sequence.Enemies.Add(enemy);

						// A boid formation adds exactly one controller. BoidNum carries the count,
						// and the break skips the remaining iterations.
						break;
					}
					else
					{
						sequence.Enemies.Add(enemy);
					}
				}

				sequence.nextTime = formation.NextTime;
				Jalraren.Lib.Components.SingletonMonoBehaviour<FieldSequenceExecutor>.Instance.AddSequence(sequence);
			}
		}

		/// <summary>
		/// バックグランドに移ったときにポーズする
		/// </summary>
		/// <param name="pauseStatus"></param>
		void OnApplicationPause(bool pauseStatus)
		{
			// Pauses only when the app goes to the background, and not during a scene switch.
			if( pauseStatus && !SceneSwitchManager.IsSceneSwitching )
			{
				_pauseMenu.OnPauseButtonClick();
			}
		}
	}
}
