/*
 * Base component for scenes, exposing a settable GameCore reference. Its enable and disable hooks
 * are empty.
 */
using UnityEngine;
using Symphony.Lib;
using CriWare;
using Jalraren.Game.Manager;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Scene
{
	/// <summary>
	/// シーンの基底クラス
	/// </summary>
	public class BaseScene : MonoBehaviour
	{
		#region *** プロパティ ***
		public GameCore core{ get; set; }
		#endregion
		
		#region *** カンスウ ***
		void OnEnable()
		{
		}

		void OnDisable()
		{
		}
		#endregion
	}
}
