/*
 * Reflects the saved game options into four button groups and applies changes made with those
 * buttons. Each change is written to the shared GameStatus option object and then passed to the
 * screen, background or HUD controller that shows it. Start must run first: it finds the
 * ScreenController and HUDBombController once, then calls Reset to set the button highlights. A
 * BGM theme change runs as a coroutine, and _isChangingBGM blocks further BGM taps until that
 * coroutine or Reset clears it. The background controller is looked up lazily on the first
 * background change and then cached.
 */
using Jalraren.Game;
using Jalraren.Game.Common;
using Jalraren.Game.Field.Character;
using Jalraren.Game.UI.HUD;
using Jalraren.Lib.Components.Sound;
using Jalraren.Lib.Utility;
using System.Collections;
using UnityEngine;

namespace Jalraren.Game.UI.Options
{
    public class OptionMenuController : TeldaRel.GameBehaviour
    {
        /// <summary>背景コントローラ</summary>
        private BackGroundController _backGroundController = null;

        /// <summary>スクリーンコントローラ</summary>
        private ScreenController _screenController = null;

        /// <summary>ボムボタンコントローラ</summary>
        private HUDBombController _hudBombController = null;

        /// <summary>グラフィック設定ボタンGroup</summary>
        [SerializeField]
        private UGButtonGroup _graphicButtonGroup = null;

        /// <summary>
        /// BGM theme button group. ChangeBGMTheme calls Select on it directly, so it must be
        /// assigned wherever that method is wired to a button.
        /// </summary>
        [SerializeField]
        private UGButtonGroup _bgmButtonGroup = null;

        /// <summary>
        /// Background theme button group. Reset skips it when it is unassigned.
        /// </summary>
        [SerializeField]
        private UGButtonGroup _backgroundButtonGroup = null;

        /// <summary>
        /// Bomb button layout group. Reset skips it when it is unassigned.
        /// </summary>
        [SerializeField]
        private UGButtonGroup _bombButtonGroup = null;

        /// <summary>BGM変更中かどうか</summary>
        private bool _isChangingBGM = false;

        #region Unity Events

        /// <summary>初期化</summary>
        private void Start()
        {
            // FindObjectOfType returns the first active instance in the loaded scenes, or null.
            // ChangeGraphic uses this reference without looking it up again.
            _screenController = GameObject.FindObjectOfType<ScreenController>();
            // Can stay null; ChangeBombPosition then stores the option without moving any HUD
            // button.
            _hudBombController = GameObject.FindObjectOfType<HUDBombController>();
            // Runs after both lookups, so the highlights match the stored options when the menu
            // first appears.
            this.Reset();
        }
        #endregion Unity Events

        /// <summary>各ボタンのハイライトを現在の設定に合わせる</summary>
        public void Reset()
        {
            // Each stored setting becomes a zero-based button index by subtracting one. A setting
            // whose numeric value is 1 highlights the first button, and 3 highlights the third.
            if (_graphicButtonGroup != null)
            {
                // 現在の設定をハイライト
                _graphicButtonGroup.defaultHighlightIndex = (int)Singleton<GameStatus>.Instance.GameOption.GraphicLevel - 1;
            }

            if (_bgmButtonGroup != null)
            {
                // 現在の設定をハイライト
                _bgmButtonGroup.defaultHighlightIndex = (int)Singleton<GameStatus>.Instance.GameOption.BGMThemeSetting - 1;
            }

            if (_backgroundButtonGroup != null)
            {
                // 現在の設定をハイライト
                _backgroundButtonGroup.defaultHighlightIndex = (int)Singleton<GameStatus>.Instance.GameOption.BackgroundThemeSetting - 1;
            }

            if (_bombButtonGroup != null)
            {
                // 現在の設定をハイライト
                _bombButtonGroup.defaultHighlightIndex = (int)Singleton<GameStatus>.Instance.GameOption.ButtonLayout - 1;
            }

            // Clearing the guard here reopens the BGM buttons even while a change coroutine is
            // still running.
            _isChangingBGM = false;
        }

        /// <summary>グラフィック設定変更</summary>
        /// <param name="level">グラフィック設定</param>
        public void ChangeGraphic(int level)
        {
            TeldaRel.Singleton<GameAudioManager>.Instance.PlaySE("tap_options");
            // The button passes its int straight into the enum, using the same one-based numbering
            // that Reset subtracts from.
            Singleton<GameStatus>.Instance.GameOption.GraphicLevel = (GameOption.Graphic)level;

            // Reads the value just stored back from the option object, so the screen effect always
            // matches the saved setting.
            _screenController.ChangePostEffectProcess(Singleton<GameStatus>.Instance.GameOption.GraphicLevel);
        }

        /// <summary>
        /// BGMテーマ変更
        /// </summary>
        public void ChangeBGMTheme(int themeNum)
        {
            // BGM変更
            if (_isChangingBGM)
            {
                // Taps that arrive during an ongoing theme change are dropped without sound.
                return;
            }

            _isChangingBGM = true;

            TeldaRel.Singleton<GameAudioManager>.Instance.PlaySE("tap_options");

            Singleton<GameStatus>.Instance.GameOption.BGMThemeSetting = (GameOption.BGMTheme)themeNum;

            // Select takes the zero-based index, so theme 2 selects button 1.
            _bgmButtonGroup.Select(themeNum - 1);

            // The guard set above stays true until changeBGM finishes.
            StartCoroutine(this.changeBGM());
        }

        /// <summary>
        /// BGM変更コルーチン
        /// </summary>
        private IEnumerator changeBGM()
        {
            // The theme name comes from the setting stored in ChangeBGMTheme just before this
            // coroutine starts.
            string themeName = Singleton<GameStatus>.Instance.GameOption.GetSelectedBGMThemeName();

            // The sound bank for the theme is loaded before PlayBGM is asked to play a cue from
            // it.
            TeldaRel.Singleton<GameAudioManager>.Instance.LoadBank(themeName);

            // Waits for the whole PlayBGM coroutine, so the guard is released only after playback
            // has switched.
            yield return StartCoroutine(TeldaRel.Singleton<GameAudioManager>.Instance.PlayBGM(themeName, "bgm_battle"));
            
            _isChangingBGM = false;
        }

        /// <summary>背景テーマ変更</summary>
        /// <param name="themeNum">テーマ設定番号</param>
        public void ChangeBackgroundTheme(int themeNum)
        {
            TeldaRel.Singleton<GameAudioManager>.Instance.PlaySE("tap_options");

            Singleton<GameStatus>.Instance.GameOption.BackgroundThemeSetting = (GameOption.BackgroundTheme)themeNum;

            if (_backGroundController == null)
            {
                // transform.root.Find searches only the direct children of this object's root. If
                // nothing is found there, the scene-wide GameObject.Find is used instead.
                Transform BG = transform.root.Find("BG");
                _backGroundController = (BG == null) ?
                    GameObject.Find("BG").GetComponent<BackGroundController>() : BG.GetComponent<BackGroundController>();
            }

            // On later calls this reuses the cached controller without any lookup.
            _backGroundController.ChangeBG(themeNum);
        }

        /// <summary>ボム弾ボタン位置変更</summary>
        /// <param name="position">ボム弾ボタン位置</param>
        public void ChangeBombPosition(int position)
        {
            TeldaRel.Singleton<GameAudioManager>.Instance.PlaySE("tap_options");

            // The position int is cast directly to the layout enum.
            Singleton<GameStatus>.Instance.GameOption.ButtonLayout = (GameOption.Button)position;

            // When Start found no HUDBombController, only the stored option changes.
            if (_hudBombController != null)
            {
                // HUDの座標更新
                _hudBombController.ChangePosition(Singleton<GameStatus>.Instance.GameOption.ButtonLayout);

                // ボムボタンの表示・非表示切り替え
                _hudBombController.CheckVisible();
            }
        }
    }
}
