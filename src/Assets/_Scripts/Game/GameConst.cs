using UnityEngine;

namespace Jalraren.Game
{
	/// <summary>
	/// ゲーム内の定数
	/// </summary>
	public static class GameConst
	{
		// 自機の初期位置 (画面中央を原点とした640x1136のフィールド)
		public static readonly Vector3 PlayerInitPosition = new Vector3(0f, -300f, 0f);
	}
}
