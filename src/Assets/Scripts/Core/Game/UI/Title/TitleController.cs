/*
 * Runs the title screen. When a consent flag is stored in PlayerPrefs, the menu is shown at once.
 * Otherwise the menu is hidden and the terms dialog is shown. Accepting stores the flag and
 * reveals the menu. Declining closes the dialog and turns on a tap sensor, so a tap reopens the
 * dialog. The title BGM starts in both cases, and the other buttons switch scenes.
 */
using TeldaRel;
using TeldaRel.Scene;
using TeldaRel.Touch;
using Jalraren.Lib.Components.Sound;
using UnityEngine;

namespace Jalraren.Game.UI.Title
{
    public class TitleController : GameBehaviour
    {
        /// <summary>タップして戻るセンサー</summary>
        private ITapSensor _sensor;

        /// <summary>メニューオブジェクト</summary>
        private GameObject _menuObject;

        /// <summary>ダイアログ</summary>
        private GameObject _dialogObject;

        private void Start()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch takes the else
            // branch.
            if (PlayerPrefs.GetInt("IsConsent") > 0)
            {
                _dialogObject = GameObject.Find("TermOfUseDialog");
                // In this branch _menuObject is never assigned and the sensor is never subscribed.
                _dialogObject.SetActive(false);
            }
            else
            {
                _menuObject = GameObject.Find("Menu");
                _menuObject.SetActive(false);

                // The dialog stays active here, so it is visible when the title first appears.
                _dialogObject = GameObject.Find("TermOfUseDialog");

                this._sensor = (this.GetComponent(typeof(ITapSensor)) as ITapSensor);
                if (this._sensor != null)
                {
                    this._sensor.Tap += new NotifyEventHandler<TeldaRel.Touch.TouchInformation>(this.HandleTap);
                    // The sensor stays off while the dialog is open. It is turned on only after
                    // the player declines.
                    _sensor.IsEnabled = false;
                }
            }

            // The title BGM starts in both consent branches.
            StartCoroutine(Singleton<GameAudioManager>.Instance.PlayBGM("CommonBGM", "bgm_title"));
        }

        /// <summary>確認へ進む</summary>
        public void OnClickConfirm()
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            SceneSwitchManager.SwitchToScene("confirm");
        }

        /// <summary>オプション画面へ進む</summary>
        public void OnClickOptions()
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            SceneSwitchManager.SwitchToScene("options");
        }

        /// <summary>ランキングへ進む</summary>
        public void OnClickRanking()
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            SceneSwitchManager.SwitchToScene("ranking");
        }

        /// <summary>ボタン選択処理</summary>
        public void OnClickAgreement(bool _isPermit)
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            if (_isPermit)
            {
                // 許可された場合はPlayerPrefsで保存
                PlayerPrefs.SetInt("IsConsent", 1);
                // The stored value 1 makes the next Start take the consented branch.
                _dialogObject.SetActive(false);
                _menuObject.SetActive(true);
            }
            else
            {
                // 許可されていない場合はダイアログを閉じる
                _dialogObject.SetActive(false);
                // With the sensor on, the next tap calls HandleTap, which shows the dialog again.
                _sensor.IsEnabled = true;
            }
        }

        /// <summary>タップした時の処理</summary>
        private void HandleTap(object sender, TeldaRel.NotifyEventArgs<TeldaRel.Touch.TouchInformation> args)
        {
            _dialogObject.SetActive(true);
            // The sensor is turned off again so that further taps do nothing while the dialog is
            // open.
            _sensor.IsEnabled = false;
        }
    }

}
