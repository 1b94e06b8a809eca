/*
 * Describes the menu scenes and two prefabs as builder methods and registers them by name with
 * EngineHost; scene builders return nothing, while prefab builders return their root object. Each
 * scene builder creates its controller object, a 640x1136 canvas and the UI under it, then binds
 * each button or toggle directly to a controller method, so the controller has to exist before its
 * buttons. The shared-parts region builds pieces several scenes reuse, such as digit displays with
 * an optional flashing child, the option button groups and the post-effect screen.
 */
using System.Collections.Generic;
using Jalraren.Game.Common;
using Jalraren.Game.Scene.Loading;
using Jalraren.Game.Scene.Result;
using Jalraren.Game.UI;
using Jalraren.Game.UI.Confirm;
using Jalraren.Game.UI.Error;
using Jalraren.Game.UI.HUD;
using Jalraren.Game.UI.Options;
using Jalraren.Game.UI.Ranking;
using Jalraren.Game.UI.Result;
using Jalraren.Game.UI.Title;
using TeldaRel.Scene;
using TeldaRel.Touch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Focus2.Example
{
    /// <summary>
    /// The menu scenes (everything but the game field) and their prefabs, as the Unity editor would have saved them.
    /// </summary>
    public static partial class Scenes
    {
        public static void RegisterMenus()
        {
            // The methods are passed, not called, so registering builds no objects yet.
            EngineHost.RegisterScene("loading", Loading);
            EngineHost.RegisterScene("title", Title);
            EngineHost.RegisterScene("confirm", Confirm);
            EngineHost.RegisterScene("options", Options);
            EngineHost.RegisterScene("ranking", Ranking);
            EngineHost.RegisterScene("result", Result);
            EngineHost.RegisterScene("error", Error);
            EngineHost.RegisterResource("BattleSceneTransition", BattleSceneTransition);
            EngineHost.RegisterResource("Prefab/Ranking/RankData", RankData);
        }

        #region Scenes

        static void Loading()
        {
            // The controller sits on a plain object, while the logo image sits on a UI object
            // under its own canvas.
            Build.Add<LoadingScene>(Build.Obj("LoadingScene"));
            Build.Add<Image>(Ui("BravomexLogo", UiCanvas("Canvas")));
        }

        static void Title()
        {
            var title = Build.Add<TitleController>(Build.Obj("TitleController"));
            Build.Add<TapSensor>(title.gameObject);
            var canvas = UiCanvas("Canvas");
            var menu = Ui("Menu", canvas).transform;
            Build.Button("ConfirmButton", menu, title.OnClickConfirm);
            Build.Button("OptionsButton", menu, title.OnClickOptions);
            Build.Button("RankingButton", menu, title.OnClickRanking);
            var dialog = Ui("TermOfUseDialog", canvas).transform;
            // Both buttons share one handler; the bool separates agreeing (true) from refusing
            // (false).
            Build.Button("Agree", dialog, () => title.OnClickAgreement(true));
            Build.Button("Disagree", dialog, () => title.OnClickAgreement(false));
            // HUDPlayerIdController goes on the Text object itself, so the player ID text and its
            // controller share one object.
            Build.Add<HUDPlayerIdController>(Build.Text("PlayerId", canvas).gameObject);
            Background(Build.Obj("BGRoot").transform);
        }

        static void Confirm()
        {
            var confirm = Build.Add<ConfirmController>(Build.Obj("ConfirmController"));
            var canvas = UiCanvas("Canvas");
            // The difficulty is passed as 1, 2 or 3, the numbering documented on
            // FormationService.GetFormationByDifficulty (1 Normal, 2 Hard, 3 Nightmare).
            Build.Button("Normal", canvas, () => confirm.OnClickGameStart(1));
            Build.Button("Hard", canvas, () => confirm.OnClickGameStart(2));
            Build.Button("Nightmare", canvas, () => confirm.OnClickGameStart(3));
            Build.Button("Back", canvas, confirm.OnClickBackToTitle);
            Build.Button("DebugMenu", canvas, confirm.OnClickDebugMenu);
            var debug = Ui("Debug", canvas).transform;
            // Invincible starts off; see DebugToggle for why the starting value never reaches the
            // listener.
            DebugToggle("Invincible", debug, false, confirm.OnClickInvincible);
            // on = the bombs decrease (the normal game); clicking it off keeps the bombs
            DebugToggle("DecreaseBomb", debug, true, confirm.OnClickDecreaseBomb);
            Build.Button("ResetConsent", debug, confirm.OnClickResetConsent);
            Build.Button("LeftTime10", debug, confirm.OnClickChangeLeftTime);
            Build.Button("ResetScore", debug, confirm.OnClickResetScore);
        }

        static void Options()
        {
            var options = Build.Add<OptionsController>(Build.Obj("OptionsController"));
            var canvas = UiCanvas("Canvas");
            Build.Button("Back", canvas, options.OnClickBackToTitle);
            Build.Button("PrivacyPolicy", canvas, options.ShowPrivacyPolicyView);
            Build.Button("TermOfUse", canvas, options.ShowTermOfUseView);
            Build.Button("Licence", canvas, options.ShowUseOfLegend);
            Build.Button("HowToPlay", canvas, options.ShowHowToPlay);
            OptionMenu(canvas);
            // Besides the screen image, ScreenEffect creates a Cameras object at the scene root,
            // outside this canvas.
            ScreenEffect(canvas);
            Background(Build.Obj("BGRoot").transform);
        }

        static void Ranking()
        {
            var ranking = Build.Add<RankingController>(Build.Obj("RankingController"));
            var canvas = UiCanvas("Canvas");
            Build.Button("Back", canvas, ranking.OnClickBackToTitle);
            // HUDRanking goes on the Content child of ScrollView, not on the scroll view itself.
            Build.Add<HUDRanking>(Ui("Content", Ui("ScrollView", canvas).transform));
            // Only the player's rank flashes; the score beside it is plain digits, with the "-"
            // text between them.
            Flash(Digits("PlayerRank", canvas));
            Digits("PlayerScore", canvas);
            Build.Text("Hyphen", canvas, "-");
        }

        static void Result()
        {
            // ResultScene and ResultController live on separate objects, and TapSensor joins the
            // controller's object, as on the title screen.
            Build.Add<ResultScene>(Build.Obj("ResultScene"));
            var result = Build.Add<ResultController>(Build.Obj("ResultController"));
            Build.Add<TapSensor>(result.gameObject);
            var canvas = UiCanvas("Canvas");
            var window = Ui("ResultWindow", canvas);
            Build.Add<ResultScoreController>(window);
            // All six displays are created under ResultWindow, the object that also holds
            // ResultScoreController.
            foreach (var name in new[] { "SCORE_VALUE", "TIME_LEFT_VALUE", "NO_CONTINUE_VALUE", "BOMBS_LEFT_VALUE", "DEFFICULTY_RATE_VALUE", "TOTAL_SCORE_VALUE" })
                Digits(name, window.transform);
            var highScore = Ui("HighScoreWindow", canvas);
            // The tuple sets the private field _isUpdate to true on this instance as it is added.
            Build.Add<PlayerHighScoreController>(highScore, ("_isUpdate", true));
            // Five slots, the same count UserService keeps in RANKING_NUM and returns from
            // MyRanking; each slot gets its own flashing child.
            foreach (var name in new[] { "1ST_VALUE", "2ND_VALUE", "3RD_VALUE", "4TH_VALUE", "5TH_VALUE" })
                Flash(Digits(name, highScore.transform));
            Build.Button("Retry", canvas, result.RetryGame);
            Build.Button("BackToTitle", canvas, result.BackToTitle);
        }

        /// <summary>Loaded additively over the scene that failed, with its own canvas.</summary>
        static void Error()
        {
            var canvas = UiCanvas("ErrorCanvas");
            var error = Build.Add<ErrorController>(canvas.gameObject, ("_errorMessage", Build.Text("ErrorMessage", canvas)));
            var button = Build.Button("ErrorButton", canvas, error.OnClickConfirm);
            // The button text is assigned afterwards because it lives under the button, and the
            // button can only be made once error exists to supply its OnClickConfirm listener.
            Build.Set(error, "_buttonText", Build.Text("ButtonText", button.transform));
        }

        #endregion

        #region Prefabs

        static GameObject BattleSceneTransition()
        {
            var transition = Build.Obj("BattleSceneTransition");
            // The canvas is a child of the prefab root, so it goes wherever the returned object
            // goes.
            var canvas = UiCanvas("Canvas", transition.transform);
            // Mat sets _MaskFactor to 0 on the new material before the fade component receives it.
            var mask = Build.Add<Image>(Ui("Mask", canvas), ("material", Mat("BlackFadeMask", "_MaskFactor")));
            // UiCanvas returns a Transform, so the Canvas component is fetched from it for
            // _targetCanvas; the mask Image is passed as well.
            Build.Add<BlackFadeSceneTransition>(transition, ("_targetCanvas", canvas.GetComponent<Canvas>()), ("_maskImage", mask));
            return transition;
        }

        static GameObject RankData()
        {
            // The row is created with no parent and returned for the caller to place.
            var row = Ui("RankData", null);
            Digits("RANK", row.transform);
            Digits("SCORE", row.transform);
            return row;
        }

        #endregion

        #region Shared parts

        /// <summary>The settings block of the options screen and the pause menu.</summary>
        public static GameObject OptionMenu(Transform parent)
        {
            // Each group is stored in its own private field on OptionMenuController; Graphic, BGM
            // and BG get three choices, Bomb two.
            var menu = Build.Add<OptionMenuController>(Ui("OptionMenuController", parent));
            Build.Set(menu, "_graphicButtonGroup", ButtonGroup("Graphic", menu.transform, 3, menu.ChangeGraphic));
            // highlight is false here, so BGM buttons change the theme without calling the group's
            // OnClick.
            Build.Set(menu, "_bgmButtonGroup", ButtonGroup("BGM", menu.transform, 3, menu.ChangeBGMTheme, false));
            Build.Set(menu, "_backgroundButtonGroup", ButtonGroup("BG", menu.transform, 3, menu.ChangeBackgroundTheme));
            Build.Set(menu, "_bombButtonGroup", ButtonGroup("Bomb", menu.transform, 2, menu.ChangeBombPosition));
            return menu.gameObject;
        }

        /// <summary>Buttons NAME1..NAMEcount: each sets the option to its number, and highlights itself in the group unless the option does.</summary>
        static UGButtonGroup ButtonGroup(string name, Transform parent, int count, UnityAction<int> change, bool highlight = true)
        {
            // The group is given white as its highlighted colour and opaque mid-grey (0.5, 0.5,
            // 0.5) as its disabled colour.
            var group = Build.Add<UGButtonGroup>(Ui(name + "Group", parent), ("_highlightedColor", Color.white), ("_disabledColor", new Color(0.5f, 0.5f, 0.5f, 1f)));
            for (int i = 1; i <= count; i++)
            {
                // Copying i matters: lambdas capturing i itself would all see its final value, so
                // every button of a three-button group would pass 4 instead of 1, 2 or 3.
                int value = i;
                var button = Build.Button(name + i, group.transform);
                Build.Add<Image>(button.gameObject);
                // The highlight listener is added before the change listener, so a click reaches
                // the group first.
                if (highlight) button.onClick.AddListener(() => group.OnClick(button));
                button.onClick.AddListener(() => change(value));
            }
            return group;
        }

        /// <summary>The screen image with the post-effect materials, and the effect cameras it switches.</summary>
        static void ScreenEffect(Transform parent)
        {
            // The image uses its own Screen material; the three post-effect materials go only to
            // ScreenController, in Low, Medium, High order.
            var image = Build.Add<Image>(Ui("Screen", parent), ("material", Mat("Screen")));
            var materials = new List<Material> { Mat("PostEffectLow"), Mat("PostEffectMedium"), Mat("PostEffectHigh") };
            Build.Add<ScreenController>(image.gameObject, ("_screenImage", image), ("_postEffectMaterialList", materials));
            // Cameras gets a null parent, so it sits at the scene root whatever parent the screen
            // image has.
            var cameras = Build.Obj("Cameras", null, "Cameras");
            Build.Add<Camera>(Build.Obj("NormalMapRenderCamera", cameras.transform));
            Build.Add<Camera>(Build.Obj("BloomRenderCamera", cameras.transform));
        }

        static void DebugToggle(string name, Transform parent, bool isOn, UnityAction<bool> listener)
        {
            // isOn is set while the toggle is created, before the listener is attached, so the
            // starting value is never reported to the controller.
            var toggle = Build.Add<Toggle>(Build.Obj(name, parent), ("isOn", isOn));
            toggle.onValueChanged.AddListener(listener);
        }

        static UIDigitsController Digits(string name, Transform parent)
        {
            // The Text goes on first because UIDigitsController writes its value into the Text on
            // its own object and shows nothing where none exists.
            var digits = Build.Add<Text>(Ui(name, parent));
            return Build.Add<UIDigitsController>(digits.gameObject);
        }

        /// <summary>A child Animator that flashes while the bool IsFlash is on.</summary>
        static void Flash(Component target)
        {
            // A new controller is built on each call, so every flashing display gets an animator
            // state of its own.
            var controller = new RuntimeAnimatorController()
                .AddState("Idle")
                .AddState("Flash", 0.5f, true)
                .AddTransition("Idle", "Flash", boolName: "IsFlash")
                .AddTransition("Flash", "Idle", boolName: "IsFlash", boolValue: false);
            // The Animator goes on a new Flash child rather than on the target, leaving the
            // target's components as they were.
            Build.Add<Animator>(Build.Obj("Flash", target.transform), ("runtimeAnimatorController", controller));
        }

        static Material Mat(string name, params string[] floats)
        {
            var material = new Material(name);
            // Example: Mat("BlackFadeMask", "_MaskFactor") gives a material with _MaskFactor at 0;
            // with no names, no property is set.
            foreach (var property in floats) material.SetFloat(property, 0f);
            return material;
        }

        /// <summary>A UI object (with a RectTransform).</summary>
        static GameObject Ui(string name, Transform parent)
        {
            var go = Build.Obj(name, parent);
            go.AddComponent<RectTransform>();
            return go;
        }

        /// <summary>A canvas of the 640x1136 screen.</summary>
        static Transform UiCanvas(string name, Transform parent = null)
        {
            var canvas = Build.Add<Canvas>(Ui(name, parent));
            // 640x1136 equals the starting Screen.width and Screen.height in this program.
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 1136);
            return canvas.transform;
        }

        #endregion
    }
}
