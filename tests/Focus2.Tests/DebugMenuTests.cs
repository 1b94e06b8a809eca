/*
 * Opens the difficulty screen's debug menu with Play commands and checks each switch by its
 * visible effect. Effects are read from the result counters, the lines logged to Output, the
 * loaded scene and objects found by name. The score test restarts the app, so the cleared values
 * must come back from storage rather than memory.
 */
using Jalraren.Game;
using Jalraren.Game.Field.Character.Enemy;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Service;
using Jalraren.Lib.Utility;
using TeldaRel.Transaction;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Focus2.Tests
{
    /// <summary>The debug menu of the difficulty screen and the effect of each of its switches.</summary>
    public class DebugMenuTests : GameTest
    {
        /// <summary>
        /// Read on each use because Restart clears the GameStatus singleton, so a kept reference
        /// would belong to the earlier run.
        /// </summary>
        GameResult Result => Singleton<GameStatus>.Instance.Result;

        /// <summary>From the app's start (consent given on a first run) to the difficulty screen with the debug menu open.</summary>
        void OpenDebugMenu()
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click DebugMenu");
        }

        [Fact]
        public void InvincibleShipTakesNoHit()
        {
            OpenDebugMenu();
            Play("click Invincible", "click Normal", "wait 2");
            var player = Object.FindObjectOfType<PlayerController>();
            // past the ship's start invincibility, into an enemy
            player.Status.SetInvincible(0f);
            // Putting the ship on the first enemy forces a collision. With the switch on, the
            // death count stays 0 and no burst sound is logged.
            player.transform.position = Object.FindObjectsOfType<EnemyController>()[0].transform.position;
            Play("wait 1");
            Assert.Equal(0, Result.DeadCount.Value);
            Assert.DoesNotContain("player_burst_1", Output);
        }

        [Fact]
        public void KeepBombsLeavesTheCount()
        {
            OpenDebugMenu();
            Play("click DecreaseBomb", "click DebugMenu");
            Assert.Null(GameObject.Find("Debug"));
            Play("click Normal", "wait 1", "click BombRight", "frames 1");
            Assert.Contains("[audio] play SE/player_bomb_1", Output);
            // Without the switch, one bomb takes the count from 3 to 2, as the field tests check;
            // here it stays at 3.
            Assert.Equal(3, Result.BombsLeft.Value);
        }

        [Fact]
        public void ResetConsentMakesTheTitleAskAgain()
        {
            OpenDebugMenu();
            Play("click ResetConsent", "click Back", "wait 1");
            Assert.Null(GameObject.Find("ConfirmButton"));
            Assert.NotNull(GameObject.Find("Agree"));
        }

        [Fact]
        public void LeftTimeStartsOneGameWithTenSeconds()
        {
            OpenDebugMenu();
            Play("click LeftTime10", "wait 1");
            Assert.Equal("game", Application.loadedLevelName);
            // The 9 to 10 range allows for the second already waited after the game loads.
            Assert.InRange(Result.TimeLeft, 9f, 10f);
            // the next game has the full time again
            Play("wait 17", "tap", "click Retry", "wait 1");
            Assert.Equal("game", Application.loadedLevelName);
            // Seventeen seconds end the ten-second game. The 175 to 180 range then allows for the
            // second waited after Retry.
            Assert.InRange(Result.TimeLeft, 175f, 180f);
        }

        [Fact]
        public void ResetScoreClearsTheSavedTopFiveAndBest()
        {
            Play("wait 3", "click Agree");
            new UserService().TryUpdateHighScore(12345);
            // The changed DAO is flushed and five frames run before Restart, so the check after it
            // reads the score from what was stored.
            HeapManager.UpdateDirtyDao();
            Play("frames 5");
            Restart();
            Play("wait 3");
            Assert.Equal(12345u, new UserService().MyRanking[0]);

            // ResetScore is followed by frames and a Restart, so both the top five and BestScore
            // are checked as they come back from storage.
            Play("click ConfirmButton", "wait 1", "click DebugMenu", "click ResetScore", "frames 5");
            Restart();
            Play("wait 3");
            Assert.All(new UserService().MyRanking, score => Assert.Equal(0u, score));
            Assert.Equal(0u, HeapManager.GetPlayerDao<Jalraren.Dao.UserInfoData>().Entries[0].BestScore);
        }
    }
}
