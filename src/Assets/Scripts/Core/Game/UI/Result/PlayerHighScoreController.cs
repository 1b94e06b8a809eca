/*
 * Shows the player's five best scores on the result screen, and first records the latest game
 * total when _isUpdate is set. Start collects the five value objects and runs a coroutine. The
 * coroutine hides the values, asks UserService for a new rank and, if there is one, writes dirty
 * data through HeapManager and waits for it. It then fills the digits from UserService.MyRanking.
 * ShowScore is called by ResultController after the score animation; it restores the scale and
 * flashes the row of the new rank.
 */
using Jalraren.Game.Manager;
using Jalraren.Lib.Components.Sound;
using Jalraren.Lib.Utility;
using Jalraren.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalraren.Game.UI.Result
{
    public class PlayerHighScoreController : MonoBehaviour
    {
        /// <summary>DB更新フラグ</summary>
        [SerializeField]
        private bool _isUpdate = false;

        /// <summary>ユーザサービス</summary>
        private UserService _userService;

        /// <summary>スコアオブジェクトリスト</summary>
        private List<GameObject> _scoreObjectList;

        /// <summary>通常表示スケール</summary>
        private Vector3 _defaultScale;

        /// <summary>更新値</summary>
        private int? _newRank = null;

        void Start()
        {
            _userService = new UserService();
            _scoreObjectList = new List<GameObject>() {
                GameObject.Find("1ST_VALUE"),
                GameObject.Find("2ND_VALUE"),
                GameObject.Find("3RD_VALUE"),
                GameObject.Find("4TH_VALUE"),
                GameObject.Find("5TH_VALUE")
            };
            // The first entry's scale is used to restore all five entries in ShowScore.
            _defaultScale = _scoreObjectList[0].transform.localScale;

            // ゲームから戻った時に最新の自己記録を反映させるために
            // 常にHUDを反映させる

            // ストアモードで遊んだ時にHiスコアが上書きされないように
            // 自己記録を上書きするはData保存後
            StartCoroutine(this._updateAndShowScore());
        }

        private IEnumerator _updateAndShowScore()
        {
            GameResult result = Singleton<GameStatus>.Instance.Result;

            if (this._isUpdate)
            {
                // DB更新処理の場合表示しない
                foreach (GameObject obj in _scoreObjectList)
                {
                    // The values stay invisible until ShowScore restores their scale.
                    obj.transform.localScale = Vector3.zero;
                }

                // ストアモードでの自己最高記録更新時に
                // 自己記録を上書き更新してしまうとGotoMainGameで上書きを行ったことが返却されるので
                // Data保存後に更新処理を行うように内部で調整

                if (result.IsUpdateDao)
                {
                    // ストアモードからDB更新処理をスキップする分岐を追加したが
                    // 念のためDao更新フラグが残った場合はダイアログを表示させず
                    // 念のため更新を行う
                    this._newRank = this._userService.TryGetNewRank(
                                    (uint)result.TotalScore);
                }
                else
                {
                    // 条件に合っていれば更新
                    this._newRank = this._userService.TryUpdateHighScore(
                                    (uint)result.TotalScore);
                }

                // IsUpdateDao is set before the write and cleared only after it succeeds. A failed
                // write therefore leaves it true, and the next run takes the TryGetNewRank branch
                // instead of TryUpdateHighScore.
                if (this._newRank != null)
                {
                    // HIGHSCOREに更新が必要
                    result.IsUpdateDao = true;

                    // The returned request is polled once per frame until it reports done.
                    var request = TeldaRel.Transaction.HeapManager.UpdateDirtyDao();

                    while (!request.IsDone)
                    {
                        yield return null;
                    }
                    // IsDone is always true after the loop, so only IsSuccess decides this branch.
                    if (request.IsDone && !request.IsSuccess)
                    {
                        // DB書き込みに失敗した時の処理を追加
                        TeldaRel.Singleton<ErrorManager>.Instance.ResultError();
                        // Leaving here skips _setScore, so the five values are not refreshed after
                        // a failed write.
                        yield break;
                    }

                    result.IsUpdateDao = false;
                }
            }

            // Reached when _isUpdate is false, when there is no new rank, or after a successful
            // write.
            this._setScore();
        }

        /// <summary>
        /// スコア設定
        /// </summary>
        private void _setScore()
        {
            // 順位ごとのスコアを表示に反映
            for (int i = 0; i < _scoreObjectList.Count; i++)
            {
                // Reads MyRanking at indices 0 to 4, so it must hold at least five entries.
                _scoreObjectList[i].GetComponent<UIDigitsController>().Value = (int)_userService.MyRanking[i];
            }
        }

        /// <summary>
        /// スコア表示
        /// </summary>
        public void ShowScore()
        {
            // 表示反転の処理が終わったのでスコアを表示
            foreach (GameObject obj in this._scoreObjectList)
            {
                obj.transform.localScale = _defaultScale;
            }

            // 更新したスコアを表示
            if (this._newRank != null)
            {
                // SE再生
                TeldaRel.Singleton<GameAudioManager>.Instance.PlaySE("score_record");

                // The rank is one-based, so rank 1 flashes the first object in the list.
                foreach (Animator animator in this._scoreObjectList[(int)_newRank - 1].GetComponentsInChildren<Animator>())
                {
                    animator.SetBool("IsFlash", true);
                }
            }
        }
    }
}
