/*
 * Runs the result screen sequence. Start hides the retry and title buttons, subscribes to the tap
 * sensor, and starts a coroutine. That coroutine plays ResultScoreController's animation, then
 * shows the high scores and the buttons. Releasing a tap skips ahead: both coroutines are stopped,
 * the final scores are shown at once, and the same high-score step runs. Both paths disable the
 * sensor, so the skip can happen only once.
 */
using TeldaRel;
using TeldaRel.Scene;
using TeldaRel.Touch;
using Jalraren.Lib.Components.Sound;
using System.Collections;
using UnityEngine;

namespace Jalraren.Game.UI.Result
{
    public class ResultController : MonoBehaviour
    {
        /// <summary>タップして戻るセンサー</summary>
        private ITapSensor _sensor;

        /// <summary>再挑戦ボタン</summary>
        private GameObject _retryButton;

        /// <summary>タイトルへ戻るボタン</summary>
        private GameObject _backToTitleButton;

        /// <summary>ハイスコアウィンドウ</summary>
        private GameObject _highScoreWindow;

        /// <summary>リザルトウィンドウ</summary>
        private GameObject _resultWindow;

        /// <summary>ベースコルーチン</summary>
        private Coroutine _baseCoroutine;

        /// <summary>リザルトウィンドウコルーチン</summary>
        private Coroutine _resultWindowCoroutine;

        void Start()
        {
            // Looks for a tap sensor component on this same object. The subscriptions below are
            // made only if one is found.
            this._sensor = (this.GetComponent(typeof(ITapSensor)) as ITapSensor);
            if (this._sensor != null)
            {
                this._sensor.Tap += new NotifyEventHandler<TouchInformation>(this.HandleTap);
                this._sensor.TapEnded += new NotifyEventHandler<TouchInformation>(this.HandleTapEnded);
            }

            _retryButton = GameObject.Find("Retry");
            _backToTitleButton = GameObject.Find("BackToTitle");

            // Both buttons stay hidden until _showHighScore runs.
            _retryButton.SetActive(false);
            _backToTitleButton.SetActive(false);

            _highScoreWindow = GameObject.Find("HighScoreWindow");
            _resultWindow = GameObject.Find("ResultWindow");

            // The handle is kept so that a skip can stop this coroutine.
            _baseCoroutine = StartCoroutine(_startScoreAnimation());
        }

        /// <summary>
        /// スコアアニメーション開始
        /// </summary>
        IEnumerator _startScoreAnimation()
        {
            // The inner animation is started as its own coroutine and stored. Stopping only the
            // outer coroutine would leave the score count-up running.
            _resultWindowCoroutine = StartCoroutine(_resultWindow.GetComponent<ResultScoreController>().StartScoreAnimation());
            yield return _resultWindowCoroutine;

            // Reached only when the animation completes without a skip.
            _showHighScore();
        }

        /// <summary>
        /// スコアアニメーション終了
        /// </summary>
        private void _stopScoreAnimation()
        {
            // Both coroutines are stopped before ShowScore, so the count-up cannot change the
            // total after it is fixed.
            StopCoroutine(_baseCoroutine);
            StopCoroutine(_resultWindowCoroutine);

            _resultWindow.GetComponent<ResultScoreController>().ShowScore();

            _showHighScore();
        }

        /// <summary>
        /// ハイスコア表示
        /// </summary>
        private void _showHighScore()
        {
            _highScoreWindow.GetComponent<PlayerHighScoreController>().ShowScore();

            _retryButton.SetActive(true);
            _backToTitleButton.SetActive(true);

            // Further taps no longer trigger a skip once the buttons are shown.
            this._sensor.IsEnabled = false;
        }

        void Update()
        {
        }

        /// <summary>タップした時の処理</summary>
        private void HandleTap(object sender, NotifyEventArgs<TouchInformation> args)
        {
        }

        /// <summary>タップを離した時の処理</summary>
        private void HandleTapEnded(object sender, NotifyEventArgs<TouchInformation> args)
        {
            // The sensor is disabled before the skip, so a second release during the skip is
            // ignored.
            this._sensor.IsEnabled = false;
            _stopScoreAnimation();
        }

        /// <summary>リプレイ開始</summary>
        public void RetryGame()
        {
            // The current BGM stops before the game scene loads.
            Singleton<GameAudioManager>.Instance.StopCurrentBGM();
            Singleton<GameAudioManager>.Instance.PlaySE("tap_start");

            SceneSwitchManager.SwitchToScene("game");
        }

        /// <summary>タイトルへ戻る</summary>
        public void BackToTitle()
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            SceneSwitchManager.SwitchToScene("title");
        }
    }
}
