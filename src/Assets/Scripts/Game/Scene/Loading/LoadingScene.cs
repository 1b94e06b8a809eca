/*
 * Runs the first scene at startup. Awake caps the frame rate, keeps the screen awake and scales
 * the resolution down for tall screens. Start then runs two coroutines side by side. One fades out
 * the "BravomexLogo" image. The other runs the login job chain, logs asset download progress, and
 * then either reports an init error through ErrorManager or switches to the "title" scene.
 */
namespace Jalraren.Game.Scene.Loading
{
	using UnityEngine;
	using System.Collections;
	using TeldaRel.Scene;
	using UnityEngine.UI;
	using Jalraren.Lib.Login;
	using Dao;
	using TeldaRel.AssetBundle;
	using UserData;
	using TeldaRel;
	using Jalraren.Lib.Components.Sound;
	using Jalraren.Game.Manager;
	public class LoadingScene : MonoBehaviour
	{
		void Awake()
		{
			//! 他の端末でテストする際は、 Screen.SetResolution に下記の三点を指定する
			// 横幅がユーザの端末より長い場合は端末の横幅のサイズにcanvasが広がってしまい、上下が切れてしまう
			// 縦横比は固定で動かせない
			Application.targetFrameRate = 30; // 最低限動かしたいフレームレート。Unity初期に動かす
			Screen.sleepTimeout = SleepTimeout.NeverSleep; // 端末がスリープモードに行かせないように指定

			// The ratio maps the screen height onto 1136 and is never allowed above 1, so the
			// resolution is only ever shrunk. For example, a 1080x2272 screen gives 0.5 and
			// becomes 540x1136, while a 960-high screen gives 1.18, which is clamped to 1 and left
			// as is.
			float ratio = 1136f / Screen.height; // リザルト点数表記の下の画像がとりあえず端末のサイズに収まるように比率を算出
			if( ratio > 1 )
			{
				ratio = 1;
			}

			int width = (int)(Screen.width * ratio);
			int height = (int)(Screen.height * ratio);

			Screen.SetResolution(width, height, true, 15); // 縦横比率は固定で画面サイズを指定。リザルト画面でスコアを表示しているので下限を設定している
		}

		void Start()
		{
			StartCoroutine(_CallInitialize());
			StartCoroutine(_FadeoutBravomexLogo());
		}

		void Update()
		{

		}

		IEnumerator _FadeoutBravomexLogo()
		{

			// The logo stays fully shown for two seconds. After that its alpha drops by 0.1 each
			// frame, so it is gone after about ten frames.
			yield return new WaitForSeconds(2f);

			var logo = GameObject.Find("BravomexLogo").GetComponent<UnityEngine.UI.Image>();
			while( logo.color.a > 0 )
			{
				var color = logo.color;
				color.a -= 0.1f;
				logo.color = color;

				yield return null;
			}
		}

		IEnumerator _CallInitialize()
		{
			// The chain starts one frame after Start rather than inside it.
			yield return null;

			var jobComposer = LoginJobCreator.Create();

			jobComposer.Run();

			// 処理中
			float progress = 0;
			while( !jobComposer.IsAllDone )
			{
				var assetBundleDownloadJob = jobComposer.AssetBundleDownloadJob;
				if( assetBundleDownloadJob.IsBusy )
				{
					IAssetDownloadWaitObject assetWait = assetBundleDownloadJob.AsyncResult;
					// A new log line is written only when progress has risen more than 5% since
					// the last one. For example, 0.30 then 0.36 logs "36%", but 0.33 logs nothing.
					if( assetWait.DownloadProgress - progress > 0.05f )
					{
						progress = assetWait.DownloadProgress;
						Debug.Log("Asset Downloading ... " + (progress * 100).ToString("0") + "%");
					}
				}

				yield return null;
			}

			// This runs only once every job reports done, so the error check sees the final state
			// of the chain.
			if( jobComposer.IsError )
			{
				Singleton<ErrorManager>.Instance.InitializedError();
			}
			else
			{
				SceneSwitchManager.SwitchToScene("title");
			}
		}
	}
}
