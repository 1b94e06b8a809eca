/*
 * Checks the options screen, the pause menu and the web pages by playing the app. Settings take
 * effect at once and are read back after a restart. Pause freezes time but still lets the bomb
 * side change. Web pages open one at a time, and an unreachable server leads to an error screen.
 * Results come from the GameOption singleton, components, named objects, PlayerPrefs and the
 * webview lines in Output.
 */
using System.Linq;
using Jalraren.Game;
using Jalraren.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>Pause, settings, web pages.</summary>
    public class OptionsTests : GameTest
    {
        /// <summary>
        /// Read through the singleton on each use, since Restart replaces it.
        /// </summary>
        static GameOption Option => Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption;

        [Fact]
        public void SettingsChangeScreenMusicBackgroundAndBombSideAndAreKept()
        {
            Play("wait 3", "click Agree", "click OptionsButton", "wait 1");
            Play("click Graphic2", "click BGM3", "frames 2", "click BG2", "click Bomb1");

            // The second graphic level uses the medium post effect material and the normal-map
            // camera but no bloom camera.
            var screen = Object.FindObjectsOfType<ScreenController>().Single();
            Assert.Equal("PostEffectMedium", screen.GetComponent<Image>().material.name);
            Assert.Null(GameObject.Find("BloomRenderCamera"));
            Assert.NotNull(GameObject.Find("NormalMapRenderCamera"));
            Assert.Contains("[audio] load bank Thema3", Output);
            Assert.Contains("[audio] play Thema3/bgm_battle", Output);
            Assert.All(GameObject.Find("BG").GetComponentsInChildren<SpriteRenderer>(), sprite => Assert.Equal("bg2", sprite.sprite.name));
            Assert.Equal(GameOption.Button.Left, Option.ButtonLayout);
            // After Graphic2 is picked, only the second Graphic button is highlighted.
            Assert.Equal(new[] { false, true, false }, Highlights("Graphic", 3));

            Play("click Back", "wait 1");
            // After a restart, the options screen reads back the saved choices; Bomb1 is the left
            // button layout.
            Restart();
            Play("wait 3", "click OptionsButton", "wait 1");
            Assert.Equal(GameOption.Graphic.Medium, Option.GraphicLevel);
            Assert.Equal(GameOption.BGMTheme.Type3, Option.BGMThemeSetting);
            Assert.Equal(new[] { true, false }, Highlights("Bomb", 2));
            Assert.Equal(new[] { false, true, false }, Highlights("BG", 3));
        }

        /// <summary>Which buttons of a group show the highlighted colour.</summary>
        static bool[] Highlights(string group, int count)
        {
            // Buttons are named by group plus 1 to count, and a button counts as highlighted only
            // when its Image colour is exactly white.
            return Enumerable.Range(1, count).Select(i => GameObject.Find(group + i).GetComponent<Image>().color == Color.white).ToArray();
        }

        [Fact]
        public void PauseStopsTimeAndSoundsAndResumeOrTitleLeaves()
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click Normal", "wait 3");
            Play("click Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[audio] stop SE/player_bullet_1", Output);
            Assert.Contains("[audio] play SE/tap_pause", Output);
            var timeLeft = Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.TimeLeft;
            // While paused, a second of waiting leaves TimeLeft unchanged, and Bomb1 moves the
            // bomb button to the left side.
            Play("wait 1", "click Bomb1");
            Assert.Equal(timeLeft, Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.TimeLeft);
            Assert.NotNull(GameObject.Find("BombLeft"));
            Assert.Null(GameObject.Find("BombRight"));

            Play("click Resume", "frames 2");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));
            // Picking Bomb1 during the pause is stored in PlayerPrefs as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Option_Button"));

            // Going to the background and back leaves the game paused, with timeScale at 0.
            Play("background", "foreground");
            Assert.Equal(0f, Time.timeScale);
            // No closes the dialog and stays paused; Yes leaves for the title and restores normal
            // time.
            Play("click Title", "click No");
            Assert.Null(GameObject.Find("Dialog"));
            Play("click Title", "click Yes", "wait 1");
            Assert.Equal("title", Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void PauseDoesNothingOnceTheBattleHasEnded()
        {
            Play("wait 3", "click Agree", "click ConfirmButton", "wait 1", "click Normal", "wait 3");
            // Setting TimeLeft to 0 ends the battle by time; two frames later, Pause no longer
            // opens its menu or stops time.
            Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.Result.TimeLeft = 0;
            Play("frames 2", "click Pause");
            Assert.NotEqual(0f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));
        }

        [Fact]
        public void WebPagesOpenOneAtATimeAndBackClosesThem()
        {
            Play("wait 3", "click Agree", "click OptionsButton", "wait 1");
            // Two pages clicked in a row open only one webview, the first one clicked.
            Play("click PrivacyPolicy", "click TermOfUse", "frames 5");
            Assert.Single(WebViews());
            Assert.Contains("android_privacypolicy", WebViews()[0]);

            // Each dismiss closes the open page. After Licence, then HowToPlay followed at once by
            // Back, only two webviews were opened in all and the app is back at the title.
            Play("dismiss", "frames 20", "click Licence", "frames 5", "dismiss", "frames 20", "click HowToPlay", "click Back", "wait 1");
            Assert.Equal(2, WebViews().Length);
            Assert.Contains("android_licence", WebViews()[1]);
            Assert.Equal("title", Application.loadedLevelName);
        }

        [Fact]
        public void UnreachableServerShowsTheWebPageErrorThenTitle()
        {
            // Going offline before TermOfUse makes the page fetch fail, so the error screen shows
            // its text.
            Play("wait 3", "click Agree", "click OptionsButton", "wait 1", "offline", "click TermOfUse", "wait 2", "screen");
            Assert.Contains("\"情報の取得に失敗しました。\"", Output);
            Play("online", "click ErrorButton", "wait 1");
            Assert.Equal("title", Application.loadedLevelName);
            Assert.Empty(WebViews());
        }

        string[] WebViews()
        {
            // Lines starting with [webview], in the order they were logged.
            return Output.Split('\n').Where(line => line.StartsWith("[webview]")).ToArray();
        }
    }
}
