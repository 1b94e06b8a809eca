/*
 * Plays the app from its start through login, consent and the title menu into a game. Each step is
 * checked by the lines logged to Output, Application.loadedLevelName and objects found by name.
 * Restart between steps shows what the data folder keeps, such as the player's id and the consent.
 * Count matches whole trimmed log lines, so repeated scene loads can be counted exactly.
 */
using System.Collections.Generic;
using System.Linq;
using TeldaRel.Scene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>Login, terms consent, title menu, difficulty select, error screen, transitions.</summary>
    public class MenuTests : GameTest
    {
        [Fact]
        public void FirstRunCreatesThePlayerAndTheNextRunKeepsIt()
        {
            // Three seconds cover startup and login up to the title; screen then logs the title's
            // texts, including the player id.
            Play("wait 3", "screen");
            Assert.Contains("[audio] load bank SE", Output);
            Assert.Contains("[scene] loaded title", Output);
            Assert.Contains("[screen] PlayerId \"PlayerID:1\"", Output);
            Restart();
            Play("wait 3", "screen");
            // After a restart no second player is made, so id 2 never shows.
            Assert.DoesNotContain("PlayerID:2", Output);
        }

        [Fact]
        public void OfflineLoginShowsTheErrorScreenWhoseButtonRetries()
        {
            Play("offline", "wait 3", "screen");
            Assert.Contains("[scene] loaded error (additive)", Output);
            Assert.Contains("\"初期化処理に失敗しました。\"", Output);
            Assert.Contains("\"再試行\"", Output);
            Assert.DoesNotContain("[scene] loaded title", Output);

            Play("online", "click ErrorButton", "wait 3");
            // The retry runs the loading scene a second time, so its line appears twice in the
            // log.
            Assert.Equal(2, Count("[scene] loaded loading"));
            Assert.Contains("[scene] loaded title", Output);
        }

        [Fact]
        public void TermsAreAskedUntilAgreedThenTheMenuShowsAtOnce()
        {
            Play("wait 3");
            Assert.Contains("[audio] play CommonBGM/bgm_title", Output);
            Assert.Null(GameObject.Find("Menu"));
            Assert.NotNull(GameObject.Find("TermOfUseDialog"));

            Play("click Disagree");
            Assert.Null(GameObject.Find("TermOfUseDialog"));
            // Disagree only closes the dialog: a tap brings it back, and only Agree lets the menu
            // show.
            Play("tap");
            Assert.NotNull(GameObject.Find("TermOfUseDialog"));
            Play("click Agree");
            Assert.Null(GameObject.Find("TermOfUseDialog"));
            Assert.NotNull(GameObject.Find("Menu"));

            Restart();
            Play("wait 3");
            Assert.NotNull(GameObject.Find("Menu"));
            Assert.Null(GameObject.Find("TermOfUseDialog"));
        }

        [Fact]
        public void TitleMenuLeadsToEachScreen()
        {
            Play("wait 3", "click Agree");
            // Each button opens its scene, and Back returns to the title before the next button is
            // tried.
            foreach (var (button, scene) in new[] { ("ConfirmButton", "confirm"), ("OptionsButton", "options"), ("RankingButton", "ranking") })
            {
                Play("click " + button, "wait 1");
                Assert.Equal(scene, Application.loadedLevelName);
                Play("click Back", "wait 1");
                Assert.Equal("title", Application.loadedLevelName);
            }
        }

        [Fact]
        public void DifficultyStartsTheGameThroughTheBattleTransition()
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click Hard");
            Assert.Contains("[audio] play SE/tap_start", Output);

            // 暗転のマスク値を1フレームずつ記録する
            var factors = new List<float>();
            var loadedAt = -1;
            Material mask = null;
            // The transition's material is kept once found, so values are still recorded after the
            // transition object is gone. loadedAt is the number of values recorded when the game
            // scene first shows.
            for (int i = 0; i < 60; i++)
            {
                Play("frames 1");
                var transition = Object.FindObjectsOfType<BlackFadeSceneTransition>().FirstOrDefault();
                if (transition != null) mask = transition.GetComponentInChildren<Image>().material;
                if (mask != null) factors.Add(mask.GetFloat("_MaskFactor"));
                if (loadedAt < 0 && Application.loadedLevelName == "game") loadedAt = factors.Count;
            }
            // Hard is stored as difficulty 2.
            Assert.Equal(2, (int)Jalraren.Lib.Utility.Singleton<Jalraren.Game.GameStatus>.Instance.GetSelectedDifficulty());
            Assert.True(loadedAt > 0);
            // Before the game loads, the mask reaches 1 at its peak; by the last of the 60 frames
            // it is back at 0, within three decimal places.
            Assert.Equal(1f, factors.Take(loadedAt).Max(), 3);
            Assert.Equal(0f, factors.Last(), 3);
            Assert.False(SceneSwitchManager.IsSceneSwitching);
        }

        int Count(string text)
        {
            // Whole trimmed lines are compared, so a line that only contains the text elsewhere is
            // not counted.
            return Output.Split('\n').Count(line => line.Trim() == text);
        }
    }
}
