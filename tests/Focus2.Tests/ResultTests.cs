/*
 * Checks the result screen, mostly after short games started with ten seconds left through the
 * debug menu. It covers the tally shown step by step, the bonuses and total for each difficulty,
 * the personal top five kept by UserService, and a failed save with its retry. It also covers the
 * retry and title buttons. Saved scores are checked after Restart, so they must come from storage.
 */
using System.Linq;
using Jalraren.Game;
using Jalraren.Service;
using UnityEngine;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>The result tally, the personal top 5 with saving, retry and back to title.</summary>
    public class ResultTests : GameTest
    {
        /// <summary>
        /// Fetched through the singleton each time, since Restart clears it.
        /// </summary>
        static GameResult Result => Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result;

        /// <summary>A game with 10 s left (the debug switch) that ends by time on the result screen.</summary>
        void PlayShortGame()
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click DebugMenu", "click LeftTime10");
            // Up to 600 frames for the ten seconds to run out and the result scene to load; one
            // more frame then lets it start.
            for (int i = 0; i < 600 && Application.loadedLevelName != "result"; i++) Play("frames 1");
            Assert.Equal("result", Application.loadedLevelName);
            Play("frames 1");
        }

        [Fact]
        public void TallyShowsStepByStepAndATapShowsAll()
        {
            PlayShortGame();
            // Right after loading, the total reads 0 and the score line is not yet shown; each
            // line appears after its own delay.
            Play("frames 1", "screen");
            Assert.Contains("[screen] TOTAL_SCORE_VALUE = 0", Output);
            Assert.DoesNotContain("[screen] SCORE_VALUE", Output);
            Play("wait 0.5", "screen");
            Assert.Contains("[screen] SCORE_VALUE = " + Result.Score.Value, Output);
            Assert.DoesNotContain("NO_CONTINUE_VALUE", Output);

            Play("wait 2.5", "screen");
            Assert.Contains("[screen] NO_CONTINUE_VALUE = " + Result.NoMissBonus, Output);
            Assert.Contains("[screen] DEFFICULTY_RATE_VALUE = 0", Output);
            Play("tap", "screen");
            Assert.Contains("[screen] TOTAL_SCORE_VALUE = " + Result.TotalScore, Output);
            Assert.Contains("[audio] play SE/score_count", Output);
            Assert.Contains("[audio] play SE/score_fix", Output);
        }

        [Fact]
        public void BonusesAndTotalFollowTheDifficulty()
        {
            var status = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance;
            int[] noMiss = { 10000, 30000, 50000 }, rate = { 0, 3, 5 };
            for (int difficulty = 1; difficulty <= 3; difficulty++)
            {
                status.SetSelectedDifficulty(difficulty);
                // With 12.345 seconds left and 2 bombs, the time bonus is 617 and the bomb bonus
                // 10000 at every difficulty; only the no-miss bonus and the rate change.
                Result.Reset(12.345f, 2);
                Result.Score.Value = 1001;
                Assert.Equal(617, Result.ClearTimeBonus);
                Assert.Equal(10000, Result.BombsLeftBonus);
                Assert.Equal(noMiss[difficulty - 1], Result.NoMissBonus);
                Assert.Equal(rate[difficulty - 1], Result.DifficultyBonusRate);
                // The rate counts in tenths. On difficulty 2, (1001 + 617 + 10000 + 30000) × 1.3 =
                // 54103.4, which is floored to 54103.
                Assert.Equal((int)System.Math.Floor((1001 + 617 + 10000 + noMiss[difficulty - 1]) * (1 + 0.1f * rate[difficulty - 1])), Result.TotalScore);

                Result.DeadCount.Value = 1;
                Assert.Equal(0, Result.NoMissBonus);
            }
        }

        [Fact]
        public void ScoresPlaceInTheTopFive()
        {
            Play("wait 3");
            var service = new UserService();
            // A first run starts with five zero scores.
            Assert.Equal(new uint[5], service.MyRanking);
            Assert.Equal(1, service.TryUpdateHighScore(500));
            Assert.Equal(2, service.TryUpdateHighScore(300));
            Assert.Equal(2, service.TryUpdateHighScore(300 + 200));    // 同点は下へ
            Assert.Equal(4, service.TryUpdateHighScore(100));
            Assert.Equal(5, service.TryUpdateHighScore(50));
            Assert.Null(service.TryUpdateHighScore(10));               // 5位より下
            Assert.Equal(1, service.TryUpdateHighScore(900));          // 新しい1位
            Assert.Equal(new uint[] { 900, 500, 500, 300, 100 }, service.MyRanking);
            // TryGetNewRank only reports the place: 500 would come after both existing 500s,
            // third, and 50 falls below the fifth score, 100.
            Assert.Equal(3, service.TryGetNewRank(500));
            Assert.Null(service.TryGetNewRank(50));
            // BestScore follows the first place, 900.
            Assert.Equal(900u, TeldaRel.Transaction.HeapManager.GetPlayerDao<Jalraren.Dao.UserInfoData>().Entries[0].BestScore);
        }

        [Fact]
        public void NewScoreIsSavedFlashesAndSurvivesARestart()
        {
            PlayShortGame();
            var total = Result.TotalScore;
            // The tap shows the full total, and two seconds later the first place holds it with a
            // flash.
            Play("tap", "wait 2", "screen");
            Assert.Contains("[screen] 1ST_VALUE = " + total, Output);
            Assert.Contains("[audio] play SE/score_record", Output);
            Assert.True(GameObject.Find("1ST_VALUE").GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Flash"));

            Restart();
            Play("wait 3");
            Assert.Equal((uint)total, new UserService().MyRanking[0]);
        }

        [Fact]
        public void FailedSaveShowsTheErrorAndItsRetrySaves()
        {
            // The server goes offline while the ten-second game is still running, so the save at
            // its end fails and the error screen shows.
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click DebugMenu", "click LeftTime10", "wait 8", "offline", "wait 10", "screen");
            Assert.Contains("\"ハイスコアの更新に失敗しました。\"", Output);
            Assert.Contains("\"再試行\"", Output);

            var total = Result.TotalScore;
            Play("online", "click ErrorButton", "wait 3");
            // The retry loads the result scene again, so it is logged twice, and the score then
            // survives a restart.
            Assert.Equal(2, Output.Split('\n').Count(line => line.Trim() == "[scene] loaded result"));
            Restart();
            Play("wait 3");
            Assert.Equal((uint)total, new UserService().MyRanking[0]);
        }

        [Fact]
        public void RetryPlaysTheSameDifficultyAndBackGoesToTitle()
        {
            PlayShortGame();
            // A saved LeftTime of 1 makes the retried game short enough to reach the result within
            // the later 8-second wait.
            PlayerPrefs.SetFloat("LeftTime", 1f);
            Play("tap", "click Retry", "wait 2");
            Assert.Equal("game", Application.loadedLevelName);
            Assert.Equal(GameStatus.Difficulty.Normal, Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GetSelectedDifficulty());
            Play("wait 8", "tap", "click BackToTitle", "wait 1");
            Assert.Equal("title", Application.loadedLevelName);
        }
    }
}
