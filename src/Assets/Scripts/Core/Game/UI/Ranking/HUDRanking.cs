/*
 * Fetches the top entries of a score ranking when the scene starts and builds one row per entry
 * from a prefab under this transform. Rows are positioned by their rank. If the local player's id
 * appears in the list, the player's rank and score are shown in separate objects and made to
 * flash. When the player is absent or the request fails, those objects are hidden and a centred
 * hyphen is shown. Failures other than a 409 response also open the ranking error screen.
 */
using TeldaRel;
using Jalraren.Game.Manager;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.UI.Ranking
{
    public class HUDRanking : GameBehaviour
    {
        /// <summary>
        /// Passed to the top-ranks request after the value 1. The Content height below scales with
        /// however many ranks come back.
        /// </summary>
        private int _ipp = 30;

        private void Start()
        {
            // The results arrive through OnSuccess or OnError.
            SakashoRegularRanking.GetRegularRankingTopRanks("ScoreRanking", "00_user_best_score", 1, _ipp, OnSuccess, OnError);
        }

        private void OnSuccess(string json)
        {
            int playerId = SakashoLoginSetting.PlayerId;
            // A value of 0 means the player was not found, because real ranks start at 1.
            int playerRank = 0;
            int playerScore = 0;
            // MiniJSON returns objects as Dictionary<string, object> and arrays as List<object>.
            // Numbers come back boxed, which is why each field below goes through ToString and
            // int.Parse.
            Dictionary<string, object> response = Json.Deserialize(json) as Dictionary<string, object>;
            GameObject rankDataPrefab = Resources.Load<GameObject>("Prefab/Ranking/RankData");
            object ranks;
            if (response.TryGetValue("regular_ranking_ranks", out ranks))
            {
                List<object> rankList = ranks as List<object>;

                // 順位リストの数に応じてスクロール範囲を調整
                GameObject.Find("Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 50 + (rankList.Count * 50));

                foreach (object rankData in rankList)
                {
                    Dictionary<string, object> data = rankData as Dictionary<string, object>;
                    int id = int.Parse(data["player_id"].ToString());
                    int rank = int.Parse(data["rank"].ToString());
                    int score = int.Parse(data["score"].ToString());

                    GameObject scoreDataPrefabObject = Instantiate(rankDataPrefab);
                    // SetParent keeps the world transform by default, so the scale is reset to 1
                    // right after.
                    scoreDataPrefabObject.transform.SetParent(this.transform);
                    scoreDataPrefabObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    // The y position comes from the rank, not the list order. Rank 1 sits at y 0
                    // and rank 3 at y -100.
                    scoreDataPrefabObject.transform.localPosition = new Vector3(289f, -50 * (rank - 1f), 0f);
                    scoreDataPrefabObject.transform.Find("RANK").GetComponent<UIDigitsController>().Value = rank;
                    scoreDataPrefabObject.transform.Find("SCORE").GetComponent<UIDigitsController>().Value = score;

                    // プレイヤー記録
                    if (id == playerId)
                    {
                        playerRank = rank;
                        playerScore = score;
                    }
                }
            }

            // This is true only when the player's id matched one of the returned rows.
            if (playerRank > 0)
            {
                GameObject playerRankObject = GameObject.Find("PlayerRank");
                playerRankObject.GetComponent<UIDigitsController>().Value = playerRank;

                // 2桁の数値の場合表示位置を補正する
                if (playerRank > 9)
                {
                    // Only one threshold is checked: any rank of 10 or more shifts 10 units to the
                    // right.
                    playerRankObject.transform.localPosition = new Vector3(playerRankObject.transform.localPosition.x + 10f, playerRankObject.transform.localPosition.y);
                }

                // 点滅開始
                foreach (Animator animator in playerRankObject.GetComponentsInChildren<Animator>())
                {
                    // Every Animator under the player rank object is set to flash.
                    animator.SetBool("IsFlash", true);
                }

                GameObject.Find("PlayerScore").GetComponent<UIDigitsController>().Value = playerScore;
                // The hyphen is hidden because the player's rank and score take its place.
                GameObject.Find("Hyphen").SetActive(false);
            }
            else
            {
                GameObject.Find("PlayerRank").SetActive(false);
                GameObject.Find("PlayerScore").SetActive(false);
                GameObject.Find("Hyphen").GetComponent<Text>().text = "-"; // ランクの値が0の場合ハイフンを中央に合わせる
            }
        }

        private void OnError(SakashoError error)
        {
            // Both the failure and the not-ranked cases reach the same hidden display below.
            Debug.Log("Error : " + error.ToString());

            GameObject.Find("PlayerRank").SetActive(false);
            GameObject.Find("PlayerScore").SetActive(false);
            GameObject.Find("Hyphen").GetComponent<Text>().text = "-"; // ランクの値が0の場合ハイフンを中央に合わせる

            if (error.ResponseCode == 409)
            {
                // ランキング取得APIはアクセス数制限がかかる(60秒に1リクエスト)ので
                // 特に案内等を出さずその場で処理を終了する
                return;
            }

            // ランキングエラー画面表示 
            Singleton<ErrorManager>.Instance.RankingError();
        }
    }
}
