/*
 * A persistent singleton that, on startup, reseeds Unity's random generator, fixes the frame rate
 * at 30, keeps the screen awake and caps the render height at 1136 pixels. It also holds the
 * serialized current scene and returns it typed through GetScene, or null if that scene is not of
 * the requested type.
 */
using UnityEngine;
using Jalraren.Lib.Components;
using Jalraren.Game.Scene;
using Symphony.Lib;
using CriWare;
using UnityEngine.UI;
using Jalraren.Lib.Utility;
using Jalraren.Game;

namespace Jalraren.Game
{
    public class GameCore : SingletonMonoBehaviour<GameCore>
    {
		#region Editor parameter
		[SerializeField] BaseScene _scene;
		#endregion
		
		#region Methods
		void OnGUI(){
		}
		#endregion

		#region Lifecycle methods
		protected override void Awake()
		{
			base.Awake();
			
			// 起動時の乱数シードを現在の実行時間から決める
			Random.seed = (int)(2147483647.0f * Random.value);
			
			Application.targetFrameRate = 30;	// 30fps
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// 高さ基準で対象解像度を強制的に下げる

			//	ロード時と機種解像度が同じ場合はリサイズされない為  暗転する
			//	一度下げてからSetResolutionのキックで対象解像度で表示
			var scale = 1136f / Screen.height;
			// The scale is never above 1, so only taller screens shrink. For example, a 1280x2272
			// screen gives scale 0.5 and a resolution of 640x1136.
			if(scale > 1f) scale = 1f;
			var width = (int)(Screen.width * scale);
			var height = (int)(Screen.height * scale);
			Screen.SetResolution( width, height, true ,15);
			
			// 本オブジェクトを破棄しない
			DontDestroyOnLoad( this );
		}
		
		void Start()
		{
		}
		
		void Update()
		{
		}	
		
		
		#endregion
		
		public T GetScene<T>() where T : BaseScene
		{
			if(_scene is T){
				return _scene as T;
			}
			return null;
		}
	}
}
