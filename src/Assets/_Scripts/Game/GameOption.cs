/*
 * Holds the player's option settings. The constructor loads each one from PlayerPrefs, using a
 * default for any key that has nothing stored, and Save writes them back under the same keys.
 * Changing a property alone does not store it. The class also maps each BGM theme to a name
 * string, which is used to look up the selected theme.
 */
using UnityEngine;
using UnityEngine.UI;

using Jalraren.Lib.Utility;
using System.Collections.Generic;

namespace Jalraren.Game
{
	public class GameOption 
	{
		/// <summary>
		/// Filled once in the constructor, with one entry for each BGMTheme value.
		/// </summary>
		Dictionary<BGMTheme, string> _bgmThemeNameList;

		#region *** プロパティ ***
		/// <summary>
		/// グラフィック設定
		/// </summary>
		public enum Graphic {
			Low		= 1,	/// 低
			Medium	= 2,	/// 中
			High	= 3,	/// 高
		}
		
		/// <summary>
		/// Enum values are stored as their integers. High (3) is the default when nothing has been
		/// saved.
		/// </summary>
		public Graphic GraphicLevel
		{
			get; set;
		}
		
		/// <summary>
		/// BGM
		/// </summary>
		public enum BGM {
			ON		= 0,	/// ON
			OFF		= 1,	/// OFF
		}
			
		public BGM BGMEnabled 
		{
			get; set;
		}
		
		/// <summary>
		/// SE
		/// </summary>
		public enum SE {
			ON		= 0,	/// ON
			OFF		= 1,	/// OFF
		}
			
		public SE SEEnabled
		{
			get; set;
		}
		
		/// <summary>
		/// ボタン配置
		/// </summary>
		public enum Button {
			Left	= 1,	/// 左
			Right	= 2,	/// 右
		}
			
		public Button ButtonLayout
		{
			get; set;
		}


		/// <summary>
		/// 被弾エフェクト
		/// </summary>
		public enum Reaction {
			Low	= 1,	/// なし
			Medium		= 2,	/// あり
			High		= 3,	/// スタイリッシュ
		}
			
		public Reaction ReactionSetting
		{
			get; set;
		}

		/// <summary>
		/// BGM テーマ
		/// </summary>
		public enum BGMTheme {
			Type1	= 1,
			Type2	= 2,
			Type3	= 3,
		}
			
		public BGMTheme BGMThemeSetting
		{
			get; set;
		}

		/// <summary>
		/// BG テーマ
		/// </summary>
		public enum BackgroundTheme {
			Type1	= 1,
			Type2	= 2,
			Type3	= 3,
		}
			
		public BackgroundTheme BackgroundThemeSetting
		{
			get; set;
		}
		#endregion
		
		#region *** カンスウ ***
		// コンストラクタ
		public GameOption()
		{
			// BGMテーマ名設定辞書の生成
			Dictionary<BGMTheme, string> tmp = new Dictionary<BGMTheme, string>();
			// One name per theme, so GetSelectedBGMThemeName can index the dictionary by the
			// current setting.
			tmp.Add( BGMTheme.Type1, "Thema1" );
			tmp.Add( BGMTheme.Type2, "Thema2" );
			tmp.Add( BGMTheme.Type3, "Thema3" );
			_bgmThemeNameList = tmp;
			
			// パラメータに登録されている、オプションを実行環境 (初期値) にセット
			// グラフィック
			GraphicLevel = (Graphic)PlayerPrefs.GetInt("Option_Graphic", (int)Graphic.High);
			// BGM
			BGMEnabled = (BGM)PlayerPrefs.GetInt("Option_BGM", (int)BGM.ON);
			// SE
			SEEnabled = (SE)PlayerPrefs.GetInt("Option_SE", (int)SE.ON);
			// ボタン配置
			ButtonLayout = (Button)PlayerPrefs.GetInt("Option_Button", (int)Button.Right);
			// 被弾エフェクト
			ReactionSetting = (Reaction)PlayerPrefs.GetInt("Option_Reaction",  (int)Reaction.Medium);
			// BGMテーマ
			BGMThemeSetting = (BGMTheme)PlayerPrefs.GetInt("Option_BGMTheme", (int)BGMTheme.Type2);
			// BGテーマ
			BackgroundThemeSetting = (BackgroundTheme)PlayerPrefs.GetInt("Option_BackgroundTheme",  (int)BackgroundTheme.Type2);
		}
		
		/// <summary>
		/// Writes every setting as its enum integer under the same keys the constructor reads, so
		/// the next GameOption created picks them up.
		/// </summary>
		public void Save()
		{
			PlayerPrefs.SetInt("Option_Graphic", (int)GraphicLevel);
			PlayerPrefs.SetInt("Option_BGM", (int)BGMEnabled);
			PlayerPrefs.SetInt("Option_SE", (int)SEEnabled);
			PlayerPrefs.SetInt("Option_Button", (int)ButtonLayout);
			PlayerPrefs.SetInt("Option_Reaction",  (int)ReactionSetting);
			PlayerPrefs.SetInt("Option_BGMTheme", (int)BGMThemeSetting);
			PlayerPrefs.SetInt("Option_BackgroundTheme",  (int)BackgroundThemeSetting);
		}

		/// <summary>
		/// 選択 BGM テーマ名取得
		/// </summary>
		/// <returns></returns>
		public string GetSelectedBGMThemeName()
		{
			// Only Type1 to Type3 have entries, so any other theme value, such as an unexpected
			// one read from preferences, makes this lookup throw KeyNotFoundException.
			return _bgmThemeNameList[ BGMThemeSetting ];
		}
		#endregion
	}
}
