/*
 * Builds the score breakdown on the result screen. Start reads the GameResult, fills five value
 * displays and hides them by setting their scale to zero. StartScoreAnimation reveals one line
 * every _intervalTime with a count sound. It then raises the total display frame by frame and ends
 * with a 0.8 second pause. ShowScore jumps straight to the final state; ResultController calls it
 * when the player skips.
 */
using TeldaRel;
using Jalraren.Lib.Components.Sound;
using System.Collections;
using UnityEngine;

namespace Jalraren.Game.UI.Result
{
    public class ResultScoreController : MonoBehaviour
    {
        /// <summary>トータルスコア</summary>
        private int _totalScore;

        /// <summary>スコアオブジェクト</summary>
        private GameObject _scoreObject;

        /// <summary>残り時間ボーナス点表示オブジェクト</summary>
        private GameObject _timeLeftObject;

        /// <summary>ノーミスボーナス表示オブジェクト</summary>
        private GameObject _noContinueObject;

        /// <summary>残りボム数ボーナス点表示オブジェクト</summary>
        private GameObject _bombLeftObject;

        /// <summary>難易度補正表示オブジェクト</summary>
        private GameObject _difficultyRateObject;

        /// <summary>トータルスコア表示</summary>
        private UIDigitsController _totalScoreDigits;

        /// <summary>通常表示スケール</summary>
        private Vector3 _defaultScale;

        /// <summary>スコア表示音切り替え時間</summary>
        private float _intervalTime = 0.5f;

        /// <summary>スコア表示音再生時間</summary>
        private float _countUpTime = 60;

        void Start()
        {
            GameResult result = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result;

            _scoreObject = GameObject.Find("SCORE_VALUE");
            _scoreObject.GetComponent<UIDigitsController>().Value = result.Score.Value;
            _defaultScale = _scoreObject.transform.localScale;
            // The scale of this first object is the one every hidden line is restored to.
            _scoreObject.transform.localScale = Vector3.zero;

            _timeLeftObject = GameObject.Find("TIME_LEFT_VALUE");
            _timeLeftObject.GetComponent<UIDigitsController>().Value = result.ClearTimeBonus;
            _timeLeftObject.transform.localScale = Vector3.zero;

            _noContinueObject = GameObject.Find("NO_CONTINUE_VALUE");
            _noContinueObject.GetComponent<UIDigitsController>().Value = result.NoMissBonus;
            _noContinueObject.transform.localScale = Vector3.zero;

            _bombLeftObject = GameObject.Find("BOMBS_LEFT_VALUE");
            _bombLeftObject.GetComponent<UIDigitsController>().Value = result.BombsLeftBonus;
            _bombLeftObject.transform.localScale = Vector3.zero;

            _difficultyRateObject = GameObject.Find("DEFFICULTY_RATE_VALUE");
            _difficultyRateObject.GetComponent<UIDigitsController>().Value = result.DifficultyBonusRate;
            _difficultyRateObject.transform.localScale = Vector3.zero;

            _totalScore = result.TotalScore;
            // The total display is not hidden. The count-up starts from whatever Value it already
            // holds.
            _totalScoreDigits = GameObject.Find("TOTAL_SCORE_VALUE").GetComponent<UIDigitsController>();
        }

        void Update()
        {
        }

        /// <summary>
        /// スコアアニメーション開始
        /// </summary>
        public IEnumerator StartScoreAnimation()
        {
            // 規定秒数(0.5秒)ごとにスコアを表示させていく
            // 同時に音も再生する
            yield return new WaitForSeconds(_intervalTime);
            Singleton<GameAudioManager>.Instance.PlaySE("score_count");
            _scoreObject.transform.localScale = _defaultScale;

            yield return new WaitForSeconds(_intervalTime);
            Singleton<GameAudioManager>.Instance.PlaySE("score_count");
            _timeLeftObject.transform.localScale = _defaultScale;

            yield return new WaitForSeconds(_intervalTime);
            Singleton<GameAudioManager>.Instance.PlaySE("score_count");
            _noContinueObject.transform.localScale = _defaultScale;

            yield return new WaitForSeconds(_intervalTime);
            Singleton<GameAudioManager>.Instance.PlaySE("score_count");
            _bombLeftObject.transform.localScale = _defaultScale;

            yield return new WaitForSeconds(_intervalTime);
            Singleton<GameAudioManager>.Instance.PlaySE("score_count");
            _difficultyRateObject.transform.localScale = _defaultScale;

            // If the total is zero or already displayed, the loop below never runs and score_fix
            // is not played.
            yield return new WaitForSeconds(_intervalTime);

            // トータルスコアを音を再生させながら増やしていく
            while (_totalScoreDigits.Value < _totalScore)
            {
                Singleton<GameAudioManager>.Instance.PlaySE("score_count");
                // _countUpTime is a float, so this divides as floats and then truncates. For
                // example, 1000 / 60 gives a step of 16.
                _totalScoreDigits.Value += Mathf.Max(1, (int)(_totalScore/ _countUpTime));
                // An overshoot is clamped to the exact total. With a total of 1000 and a step of
                // 16, the 63rd step reaches 1008, which is set back to 1000 before score_fix
                // plays.
                if(_totalScoreDigits.Value >= _totalScore)
                {
                    Singleton<GameAudioManager>.Instance.PlaySE("score_fix");
                    _totalScoreDigits.Value = _totalScore;
                    break;
                }
                // The total advances by one step per frame.
                yield return null;
            }

            // トータルスコア表示後規定秒数後をスコアフォーカス
            yield return new WaitForSeconds(0.8f);
        }

        /// <summary>
        /// スコア表示
        /// </summary>
        public void ShowScore()
        {
            // すべてのスコアを点灯
            _scoreObject.transform.localScale = _defaultScale;
            // Same restore as the animation uses, applied to every line at once.
            _timeLeftObject.transform.localScale = _defaultScale;
            _noContinueObject.transform.localScale = _defaultScale;
            _bombLeftObject.transform.localScale = _defaultScale;
            _difficultyRateObject.transform.localScale = _defaultScale;

            // カウントアップ音を止め、確定音を再生
            Singleton<GameAudioManager>.Instance.StopSE("score_count");
            // The count sound is stopped first so that the fix sound is not mixed with it.
            Singleton<GameAudioManager>.Instance.PlaySE("score_fix");

            // Sets the final total directly, whatever value the interrupted count-up had reached.
            _totalScoreDigits.Value = _totalScore;
        }

    }
}
