/*
 * Handles the options screen buttons. Returning to the title closes all web views, marks
 * WebViewManager as cancelled, saves the options and switches scene. The other buttons open web
 * pages through either a common or an original template. _isRequestWebView blocks a second open
 * request until the completion callback of the first one runs. Start clears the cancel flag that
 * the title return sets.
 */
using DeNA.WebViewPlus.Ui;
using TeldaRel;
using TeldaRel.Scene;
using Jalraren.Lib.Components;
using Jalraren.Lib.Components.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.UI.Options
{
    public class OptionsController : GameBehaviour
    {
        /// <summary>二重リクエストフラグ</summary>
        private bool _isRequestWebView = false;

        #region Unity Events

        void Start()
        {
            // キャンセルフラグを初期化
            Singleton<WebViewManager>.Instance.IsCancel = false;
        }

        #endregion

        #region Public Methods

        /// <summary>タイトルへ戻る</summary>
        public void OnClickBackToTitle()
        {
            // WebViewを閉じる
            Singleton<WebViewManager>.Instance.DismissAllWebViewDialog();
            // Start sets this back to false when an OptionsController starts again.
            Singleton<WebViewManager>.Instance.IsCancel = true;

            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            // Saving before the scene switch keeps the option changes made through
            // OptionMenuController.
            Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.Save();
            SceneSwitchManager.SwitchToScene("title");
        }

        /// <summary>プライバシーポリシー表示</summary>
        public void ShowPrivacyPolicyView()
        {
            // The privacy policy and terms pages go through the common template path.
            this._openCommonTemplate("android_privacypolicy");
        }

        public void ShowTermOfUseView()
        {
            this._openCommonTemplate("riyou_kiyaku");
        }
        /// <summary>Use of Legendが利用しているオープンソースソフト表示</summary>
        public void ShowUseOfLegend()
        {
            // The licence and how-to-play pages go through the original template path.
            this._openOriginalTemplate("android_licence");
        }

        /// <summary>あそびかたを見る</summary>
        public void ShowHowToPlay()
        {
            this._openOriginalTemplate("howto");
        }

        #endregion Public Methods

        #region Private Methods

        private void _openCommonTemplate(string templateName)
        {
            // While a request is pending, further taps are ignored without playing a sound.
            if (_isRequestWebView)
            {
                return;
            }
            _isRequestWebView = true;

            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

            Singleton<WebViewManager>.Instance.OpenCommonTemplate(templateName, (webView) =>
            {
                // This completion callback is the only place the flag is cleared.
                _isRequestWebView = false;
            });
        }

        private void _openOriginalTemplate(string templateName)
        {
            if (_isRequestWebView)
            {
                return;
            }
            _isRequestWebView = true;

            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");

            // Uses the same guard and callback pattern as _openCommonTemplate.
            Singleton<WebViewManager>.Instance.OpenOriginalTemplate(templateName, (webView) =>
            {
                _isRequestWebView = false;
            });
        }

        #endregion
    }

}
