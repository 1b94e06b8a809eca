/*
 * Plays whole games through the host and checks the field by its effects. These are enemy
 * positions and speeds, the result counters, Time.timeScale, objects found by name, and the sound,
 * scene and screen lines logged to Output. Most tests first make the ship invincible so that a hit
 * cannot cut their course short. Waits for an event step one frame at a time up to a cap and then
 * assert, so an event that never comes fails the test instead of hanging it.
 */
using System.Linq;
using Focus2.Example;
using Jalraren.Game;
using Jalraren.Game.Field.Character.Bullet;
using Jalraren.Game.Field.Character.Enemy;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Game.Field.Sequence;
using Jalraren.Lib.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Focus2.Tests
{
    /// <summary>Stage, ship control and fire, bomb, hit and respawn, boss and clear, time limit, HUD.</summary>
    public class FieldTests : GameTest
    {
        /// <summary>
        /// Fetched anew on each use because Restart clears the GameStatus singleton, and the wave
        /// test restarts midway.
        /// </summary>
        GameResult Result => Singleton<GameStatus>.Instance.Result;

        /// <summary>
        /// Looked up on each use; a test that needs the same ship over several steps keeps its own
        /// reference.
        /// </summary>
        PlayerController Player => Object.FindObjectOfType<PlayerController>();

        /// <summary>From the app's start (consent given on a first run) to the game of that difficulty, past the transition
        /// (the first enemies are still above the field).</summary>
        void StartGame(string difficulty = "Normal")
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click " + difficulty, "wait 1");
        }

        /// <summary>Starts a game whose ship takes no hit, so that the test's own course is not cut by a death.</summary>
        PlayerController StartSafeGame()
        {
            StartGame();
            // A 1000-second invincibility lasts far longer than any wait in these tests; the hit
            // test instead sets it to 0.
            Player.Status.SetInvincible(1000f);
            return Player;
        }

        /// <summary>
        /// Searched again on each use, so it sees enemies spawned or destroyed since the last call;
        /// tests that follow the same enemies over time keep one array.
        /// </summary>
        EnemyController[] Enemies => Object.FindObjectsOfType<EnemyController>();

        [Fact]
        public void WavesOfTheDifficultyComeMoveAndAdvance()
        {
            StartGame();
            var executor = Object.FindObjectOfType<FieldSequenceExecutor>();
            Assert.Equal(0, executor.CurrentIndex);
            // formation 101: five small fry at speed 1.5
            var wave = Enemies;
            Assert.Equal(5, wave.Length);
            Assert.All(wave, e => Assert.StartsWith("Enemy01", e.name));
            Assert.All(wave, e => Assert.Equal(1.5f, e.MoveSpeed));
            Assert.Equal(1f, GameObject.Find("BG").GetComponent<Animator>().speed);
            // Each enemy's height before the wait; after one second at least one must be lower,
            // showing that the wave moves down.
            var before = wave.Select(e => e.transform.position.y).ToArray();
            Play("wait 1");
            Assert.Contains(wave, e => e.transform.position.y < before[System.Array.IndexOf(wave, e)]);
            // the wave ends by its time (10 s) at the latest
            for (int i = 0; i < 300 && executor.CurrentIndex == 0; i++) Host.Frames(1);
            Assert.Equal(1, executor.CurrentIndex);

            // Restart keeps the data folder but rebuilds the host and the GameStatus singleton, so
            // the second game is played from a new start of the app.
            Restart();
            StartGame("Nightmare");
            // formation 301: eight small fry at speed 1.0; the background scrolls three times as fast
            Assert.Equal(8, Enemies.Length);
            Assert.All(Enemies, e => Assert.Equal(1f, e.MoveSpeed));
            Assert.Equal(3f, GameObject.Find("BG").GetComponent<Animator>().speed);
        }

        [Fact]
        public void DragMovesTheShipInsideTheFieldAndItsShotsKill()
        {
            var player = StartSafeGame();
            var wave = Enemies;
            for (int i = 0; i < 300 && !wave.Any(e => e.Status.IsDead()); i++) Host.Frames(1);
            Assert.Contains(wave, e => e.Status.IsDead());
            // Each kill in this first wave is worth 50 points, so the score equals 50 times the
            // number of dead enemies here.
            Assert.Equal(50 * wave.Count(e => e.Status.IsDead()), Result.Score.Value);

            Assert.Equal(GameConst.PlayerInitPosition, player.transform.localPosition);
            // A purely horizontal drag moves the ship right and leaves its height at -300.
            Play("drag 100 0 5");
            Assert.True(player.transform.localPosition.x > 0);
            Assert.Equal(-300f, player.transform.localPosition.y);
            // pushed beyond the edges, it stops 24 units inside (150 more at the bottom)
            Play("drag 3000 0 30", "drag 0 -3000 30");
            // Both drags go far past the edges, so the ship ends at the corner where the right and
            // bottom limits meet, x 296 and y -394.
            Assert.Equal(new Vector3(296f, -394f, 0f), player.transform.localPosition);
            // a shot with a clip margin flies on until that far past the edge
            var shot = Object.FindObjectsOfType<BulletController>().First(b => b.gameObject.layer == 14);
            Build.Set(shot, "_clipMargin", 0.1f);
            shot.transform.position = new Vector3(300f, 0f, 0f);
            Host.Frames(1);
            Assert.True(shot.gameObject.activeSelf);
            // hits and kills are heard (these sounds come a moment later)
            Assert.Contains("[audio] play SE/hit_1", Output);
            Assert.Contains("[audio] play SE/enemy_burst_1", Output);
        }

        [Fact]
        public void FlockOfOneFlies()
        {
            StartSafeGame();
            // The group gets Enemy01 as its flock child and a count of one before any frame runs,
            // so it builds a flock of a single member.
            var group = Object.Instantiate(Resources.Load<GameObject>("Prefab/Enemy/Enemy07")).GetComponent<EnemyController>();
            group.BoidChild = Resources.Load<GameObject>("Prefab/Enemy/Enemy01");
            group.BoidNum = 1;
            Play("frames 3");
            // Leaving out the group itself and enemies moved by animation must leave exactly one
            // enemy, or Single throws.
            var member = Enemies.Single(e => !e.IsMoveAnimation && !(e is EnemyGroupController));
            Vector2 velocity = member.GetComponent<Rigidbody2D>().velocity;
            // The member's velocity must be a real, non-zero vector; NaN in either axis fails the
            // test.
            Assert.False(float.IsNaN(velocity.x) || float.IsNaN(velocity.y));
            Assert.True(velocity.magnitude > 0f);
        }

        [Fact]
        public void BombClearsShotsSlowsTimeAndUsesOneOfThree()
        {
            StartSafeGame();
            Play("wait 3");
            // Bullets on layer 15 that exist before the bomb; every one of them must be inactive
            // after it.
            var shots = Object.FindObjectsOfType<BulletController>().Where(b => b.gameObject.layer == 15).ToArray();
            Assert.NotEmpty(shots);
            Play("click BombRight");
            Assert.Equal(2, Result.BombsLeft.Value);
            float slowest = 1f;
            // Sampling timeScale on each of 30 frames catches its lowest value, 0.1, and by the
            // end time is back at 1.
            for (int i = 0; i < 30; i++)
            {
                Host.Frames(1);
                slowest = Mathf.Min(slowest, Time.timeScale);
            }
            Assert.Equal(0.1f, slowest);
            Assert.Equal(1f, Time.timeScale);
            Assert.All(shots, s => Assert.False(s.gameObject.activeSelf));
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("ShotBreak"));

            // Two more bombs, each after a 2-second wait, use up the three.
            Play("wait 2", "click BombRight", "wait 2", "click BombRight", "wait 2");
            Assert.Equal(0, Result.BombsLeft.Value);
            // A fourth press changes nothing: the count stays 0 and no Bomb object appears.
            Play("click BombRight", "frames 1");
            Assert.Equal(0, Result.BombsLeft.Value);
            Assert.Null(GameObject.Find("Bomb"));
            // Splitting on the sound line gives one more piece than it has occurrences, hence the
            // minus one; the three bombs logged it three times.
            Assert.Equal(3, Output.Split("[audio] play SE/player_bomb_1").Length - 1);
        }

        [Fact]
        public void HitShipDiesReturnsAtNormalSpeedAndIsInvincible()
        {
            StartGame();
            Play("wait 1");
            var player = Player;
            // the ship starts invincible; end that, then fly it into an enemy
            player.Status.SetInvincible(0f);
            // Moving the ship onto an enemy right after its invincibility ends makes one frame
            // enough for the hit.
            player.transform.position = Enemies[0].transform.position;
            Play("frames 1");
            Assert.Equal(1, Result.DeadCount.Value);
            Assert.Contains("[audio] play SE/player_burst_1", Output);
            Assert.True(Time.timeScale < 1f);
            Play("frames 75");
            Assert.Equal(GameConst.PlayerInitPosition, player.transform.localPosition);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(player.CanInputControl);
            // invincible for 7 s: another enemy does nothing
            Assert.True(player.Status.IsInvincible());
            player.transform.position = Enemies[0].transform.position;
            Play("wait 1");
            Assert.Equal(1, Result.DeadCount.Value);
        }

        [Fact]
        public void BossLosesItsCoresThenDiesAndTheStageIsClear()
        {
            var player = StartSafeGame();
            // drive the stage on: every enemy but the boss dies at once
            EnemyController boss = null;
            // Objects of type EnemyPartController are left alone. The loop ends once an enemy
            // named Enemy06 is found, within 60 frames, or the NotNull assert fails.
            for (int i = 0; i < 60 && boss == null; i++)
            {
                foreach (var enemy in Enemies.Where(e => !(e is EnemyPartController)))
                {
                    if (enemy.name.StartsWith("Enemy06")) boss = enemy;
                    else enemy.Status.ReduceLife(enemy.Status.Life);
                }
                Host.Frames(1);
            }
            Assert.NotNull(boss);
            Play("wait 1");
            // The boss starts with three parts and a 1-second shot interval; taking all of their
            // life in one frame brings the 0.1-second interval.
            Assert.Equal(3, boss.partList.Count);
            Assert.Equal(1f, boss.ShotIntervalTime);
            foreach (var part in boss.partList) part.Status.ReduceLife(part.Status.Life);
            Play("frames 1");
            // second form: rapid fire
            Assert.Equal(0.1f, boss.ShotIntervalTime);

            // the ship's shots finish it
            boss.Status.ReduceLife(boss.Status.Life - 1);
            // With 1 life left, the boss dies on the first shot that hits. The ship is moved under
            // the boss on each frame, for up to 60 frames.
            for (int i = 0; i < 60 && !Result.IsClear; i++)
            {
                player.transform.position = new Vector3(boss.transform.position.x, -300f, 0f);
                Host.Frames(1);
            }
            Assert.True(Result.IsClear);
            // The clear brings the score to at least 5000 and runs time at 0.3 for the slow-motion
            // stretch.
            Assert.True(Result.Score.Value >= 5000);
            Assert.Equal(0.3f, Time.timeScale);
            // after 2 s of slow motion: clear music and "StageClear" for 3 s, then the result
            for (int i = 0; i < 240 && !Output.Contains("bgm_clear"); i++) Host.Frames(1);
            Assert.Contains("[audio] play CommonBGM/bgm_clear", Output);
            Assert.Equal(1f, Time.timeScale);
            Assert.NotNull(GameObject.Find("StageClear"));
            // While StageClear shows, the result scene is not yet loaded; 3.5 seconds later it is.
            Assert.DoesNotContain("[scene] loaded result", Output);
            Play("wait 3.5");
            Assert.Contains("[scene] loaded result", Output);
        }

        [Fact]
        public void TimeRunsOutWithAlertThenFailAndResult()
        {
            // Saving LeftTime as 12 before the game starts shortens it, so the alert below 10
            // seconds is reached after about 2 seconds.
            PlayerPrefs.SetFloat("LeftTime", 12f);
            StartSafeGame();
            Assert.False(Result.IsAlertTime());
            Assert.DoesNotContain("warning_1", Output);
            Play("wait 2");
            Assert.True(Result.TimeLeft < 10f);
            Assert.Contains("[audio] play SE/warning_1", Output);
            var hud = GameObject.Find("HUDTimeLimit");
            Assert.True(hud.GetComponent<Animator>().GetBool("IsAlert"));
            Assert.Equal(Color.red, hud.GetComponent<Jalraren.Game.Common.UGImageColorGroup>().color);

            for (int i = 0; i < 330 && !Result.IsTimeLimit(); i++) Host.Frames(1);
            Assert.True(Result.IsTimeLimit());
            Play("wait 1.5");
            // A _Saturate value below 1 shows that the main screen has begun to lose its colour
            // after time ran out.
            Assert.True(GameObject.Find("MainScreen").GetComponent<Image>().material.GetFloat("_Saturate") < 1f);
            Assert.NotNull(GameObject.Find("TimeUp"));
            Assert.Contains("[audio] play CommonBGM/bgm_fail", Output);
            Play("wait 5");
            Assert.Equal("result", Application.loadedLevelName);
        }

        [Fact]
        public void HudShowsScoreTimeBombsAndPlayerId()
        {
            StartSafeGame();
            // After three seconds and one bomb, screen writes the HUD texts to Output.
            Play("wait 3", "click BombRight", "frames 1", "screen");
            Assert.True(Result.Score.Value > 0);
            var left = Result.TimeLeft;
            Assert.Contains("[screen] ScoreDigits = " + Result.Score.Value, Output);
            // Time shows as whole minutes, whole seconds and two-digit hundredths. For example,
            // 65.437 seconds gives Minute 1, Second 5 and Hundredths 43.
            Assert.Contains("[screen] Minute = " + (int)(left / 60), Output);
            Assert.Contains("[screen] Second = " + (int)(left % 60), Output);
            Assert.Contains("[screen] Hundredths = " + ((int)(left * 100) % 100).ToString("D2"), Output);
            Assert.Contains("[screen] BombsLeft = 2", Output);
            Assert.Contains("[screen] HUDPlayerId \"PlayerID:1\"", Output);
        }
    }
}
