/*
 * Puts two other players' best scores on the server, saves the player's own score and reads the
 * ranking screen's text from Output. A second visit soon after must show no rank and no error. An
 * unreachable server must lead to the ranking error and back to the title.
 */
using System.Linq;
using Jalraren.Service;
using TeldaRel.Transaction;
using UnityEngine;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>The online ranking of all players' best scores.</summary>
    public class RankingTests : GameTest
    {
        [Fact]
        public void RankingListsAllPlayersAndTheOwnRankThenRefusesQuietlyWithinAMinute()
        {
            // Two more players with best scores 5000 and 3000 are created on the server, so the
            // player's own 4000 ranks second.
            foreach (var best in new[] { 5000, 3000 })
                SakashoServer.SavePlayerData(SakashoServer.CreatePlayer(), "UserInfoData", "[{\"BestScore\":" + best + "}]");
            Play("wait 3", "click Agree");
            new UserService().TryUpdateHighScore(4000);
            HeapManager.UpdateDirtyDao();
            Play("frames 3", "click RankingButton", "wait 1", "screen");

            // Only RANK and SCORE lines are kept, in log order, so the list's sort order is
            // checked as well.
            var rows = Output.Split('\n').Where(line => line.StartsWith("[screen] RANK") || line.StartsWith("[screen] SCORE")).Select(line => line.Trim());
            Assert.Equal(new[] { "[screen] RANK = 1", "[screen] SCORE = 5000", "[screen] RANK = 2", "[screen] SCORE = 4000", "[screen] RANK = 3", "[screen] SCORE = 3000" }, rows);
            Assert.Contains("[screen] PlayerRank = 2", Output);
            Assert.Contains("[screen] PlayerScore = 4000", Output);
            Assert.True(GameObject.Find("PlayerRank").GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Flash"));

            Play("click Back", "wait 1", "click RankingButton", "wait 1");
            Assert.Equal("ranking", Application.loadedLevelName);
            // On the second visit, the own rank is replaced by a hyphen and no error scene is
            // loaded.
            Assert.Null(GameObject.Find("PlayerRank"));
            Assert.Equal("-", GameObject.Find("Hyphen").GetComponent<UnityEngine.UI.Text>().text);
            Assert.DoesNotContain("[scene] loaded error", Output);
        }

        [Fact]
        public void UnreachableServerShowsTheRankingErrorThenTitle()
        {
            Play("wait 3", "click Agree", "offline", "click RankingButton", "wait 2", "screen");
            Assert.Contains("\"ランキング情報の取得に失敗しました。\"", Output);
            Assert.Contains("\"タイトルへ\"", Output);
            Play("online", "click ErrorButton", "wait 1");
            Assert.Equal("title", Application.loadedLevelName);
        }
    }
}
