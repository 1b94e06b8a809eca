/*
 * A singleton that sets up an error dialog. Each public method picks a message, the name of the
 * scene to go to next and a button label, stores them in its properties, and then additively loads
 * the scene named "error". The properties stay readable until the next error overwrites them.
 */
using UnityEngine;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Manager
{
	public class ErrorManager : TeldaRel.Singleton<ErrorManager>
	{
		#region Values
		// エラーメッセージ
		private const string ERR_MESSAGE_INIT		= "初期化処理に失敗しました。";
		private const string ERR_MESSAGE_RANKING	= "ランキング情報の取得に失敗しました。";
		private const string ERR_MESSAGE_RESULT		= "ハイスコアの更新に失敗しました。";
		private const string ERR_MESSAGE_WEBVIEW	= "情報の取得に失敗しました。";
		
		private const string BUTTON_TEXT_RETRY		= "再試行";
		private const string BUTTON_TEXT_TITLE		= "タイトルへ";
		#endregion
		
		#region *** プロパティ ***
		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public string ErrorMessage {
			private set; get;
		}
		
		public string NextScene {
			private set; get;
		}
		
		public string ButtonText {
			private set; get;
		}
		#endregion
		
		#region *** 関数 ***
		/// <summary>
		/// ランキング表示エラー
		/// </summary>
		public void RankingError()
		{
			// Ranking and web view failures send the player to the title scene. Startup and result
			// failures offer a retry that goes to the loading or result scene.
			this._showDialog(
				ERR_MESSAGE_RANKING,
				"title",
				BUTTON_TEXT_TITLE
			);
		}
		
		/// <summary>
		/// ゲーム開始エラー
		/// </summary>
		public void InitializedError()
		{
			this._showDialog(
				ERR_MESSAGE_INIT,
				"loading",
				BUTTON_TEXT_RETRY
			);
		}
		
		/// <summary>
		/// ゲーム結果表示エラー
		/// </summary>
		public void ResultError()
		{
			this._showDialog(
				ERR_MESSAGE_RESULT,
				"result",
				BUTTON_TEXT_RETRY
			);
		}
		
		/// <summary>
		/// WebView エラー
		/// </summary>
		public void WebViewError()
		{
			this._showDialog(
				ERR_MESSAGE_WEBVIEW,
				"title",
				BUTTON_TEXT_TITLE
			);
		}
		
		/// <summary>
		/// 実質的にエラーダイアログを表示する共通処理
		/// </summary>
		private void _showDialog(string errorMessage, string nextScene, string buttonText)
		{
			ErrorMessage = errorMessage;
			NextScene = nextScene;
			ButtonText = buttonText;
			// Additive loading keeps the current scene loaded, so the error scene is added on top
			// of it.
			Application.LoadLevelAdditive( "error" );
		}
		#endregion
	}
}
