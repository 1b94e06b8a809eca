/*
 * Ranking scene controller whose only action plays the common tap sound and switches back to the
 * title scene.
 */
using TeldaRel;
using TeldaRel.Scene;
using Jalraren.Lib.Components.Sound;

namespace Jalraren.Game.UI.Ranking
{
    public class RankingController : GameBehaviour
    {
        private void Start()
        {
        }

        /// <summary>タイトルに戻る</summary>
        public void OnClickBackToTitle()
        {
            Singleton<GameAudioManager>.Instance.PlaySE("tap_common");
            SceneSwitchManager.SwitchToScene("title");
        }
    }
}
