/*
 * Drives a parallax background. Each frame it eases a tracked point toward the player's local
 * position, or along an elliptical auto path when no player is set. It then tilts this transform
 * by where that point sits on a 640 by 1136 area and slides the front and back layers sideways.
 * The animator speed it sets each frame paces the vertical scroll. ChangeBG swaps the background
 * sprites by theme, first on the initial LateUpdate.
 */
using UnityEngine;
using Jalraren.Lib.Utility;
using System.Collections.Generic;
using System;
using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;

namespace Jalraren.Game.Field.Character
{
	/// <summary>
	/// 背景の挙動制御.
	/// </summary>
	public class BackGroundController : MonoBehaviour
	{
		[SerializeField]
		private Transform _player;
		[SerializeField]
		private List<Transform> _back;
		[SerializeField]
		private List<Transform> _front;

		[SerializeField]
		private float _verticalSlope = 3f;
		[SerializeField]
		private float _horizontalSlope = 10f;
		[SerializeField]
		private float _verticalScrollSpeed = 1f;
		[SerializeField]
		private float _horizontalScrollScale = 0.1f;

		[SerializeField, Range(0.01f, 1f)]
		private float _smoothFactor = 0.05f;
		[SerializeField]
		private float _autoSpeedScale = 0.5f;

		private Animator _animator;
		
		private Vector3 _currentPosition = Vector3.zero;
		private Vector3 _targetPosition = Vector3.zero;

		void Start()
		{
			// In the "game" scene, the vertical scroll speed follows the selected difficulty (1, 2
			// or 3). Other scenes, and any difficulty not listed, keep the serialized value.
			if(Application.loadedLevelName == "game")
			{
				switch(Singleton<GameStatus>.Instance.GetSelectedDifficulty()) {
					case GameStatus.Difficulty.Normal:
						_verticalScrollSpeed = 1f;
						break;
					case GameStatus.Difficulty.Hard:
						_verticalScrollSpeed = 2f;
						break;
					case GameStatus.Difficulty.Nightmare:
						_verticalScrollSpeed = 3f;
						break;
				}
			}
			_animator = transform.GetComponent<Animator>();
			// Themes are numbered from 1, so ChangeBG indexes this array with theme - 1; theme 1
			// loads the first path.
			_bgList = new string[]{ "Texture/bg1", "Texture/bg2", "Texture/bg3" };
		}

		/// <summary>
		/// 背景変更用オブジェクトのキャッシュ.
		/// </summary>
		private SpriteRenderer[] _targetObjects;
		/// <summary>
		/// 背景リスト.
		/// </summary>
		private string[] _bgList;
		/// <summary>
		/// 背景画像キャッシュ.
		/// </summary>
		private Dictionary<int, Sprite> _resourceDict = new Dictionary<int, Sprite>();
		void LateUpdate()
		{
			// The lookup waits for the first LateUpdate, after Start has filled _bgList, and the
			// null check makes it run once. It needs a root-level child named BG and includes
			// inactive renderers.
			if(_targetObjects == null) {
				_targetObjects = transform.root.Find("BG").GetComponentsInChildren<SpriteRenderer>(true);
				var currentTheme = (int)Jalraren.Lib.Utility.Singleton<GameStatus>.Instance.GameOption.BackgroundThemeSetting;
				ChangeBG(currentTheme);
			}
		}

		void Update()
		{
			if(_player != null) {
				// Exponential smoothing moves the point by _smoothFactor of the remaining gap each
				// frame. For example, with 0.05 and the player 100 units away, the point moves 5
				// units.
				_currentPosition = _currentPosition * (1f - _smoothFactor) + _player.localPosition * _smoothFactor;
			}
			else {
				// Without a player, the target sweeps an ellipse with radii 320 and 568, half of
				// the 640 by 1136 area, so the background keeps moving.
				_targetPosition = new Vector3(Mathf.Sin(Time.time * _autoSpeedScale) * 320f, Mathf.Cos(Time.time * _autoSpeedScale) * 568f);
				_currentPosition = _currentPosition * (1f - _smoothFactor) + _targetPosition * _smoothFactor;
			}

			var width = 640f;
			var height = 1136f;
			var widthHalf = width * 0.5f;
			var heightHalf = height * 0.5f;
			// xn and yn map the point from -320..320 and -568..568 onto 0..1. For example, x = 160
			// gives xn = (160 + 320) / 640 = 0.75.
			var xn = (_currentPosition.x + widthHalf) / width;
			var yn = (_currentPosition.y + heightHalf) / height;

			// The interpolated value is shifted by 0.5 and doubled before being scaled by the
			// slope, so the yaw and pitch in degrees are proportional to _horizontalSlope and
			// _verticalSlope.
			var rx = ((AnimationCurve.LinearInterpolator(1f, 0f, xn) - 0.5f) * 2f) * _horizontalSlope;
			var ry = ((AnimationCurve.LinearInterpolator(1f, 0f, yn) - 0.5f) * 2f) * _verticalSlope;
			transform.localRotation = Quaternion.Euler(ry, rx, 0);
			foreach(var go in _front)
			{
				// Front layers move opposite the point by _horizontalScrollScale. Back layers use
				// that scale squared (0.1 gives 0.01), so they shift less. Y is kept and Z is set
				// to 0.
				go.transform.localPosition = new Vector3(-_currentPosition.x * _horizontalScrollScale, go.transform.localPosition.y, 0);
			}
			foreach(var go in _back)
			{
				go.transform.localPosition = new Vector3(-_currentPosition.x * _horizontalScrollScale * _horizontalScrollScale, go.transform.localPosition.y, 0);
			}
			// This is applied every frame, so the difficulty-based speed chosen in Start stays in
			// effect.
			_animator.speed = _verticalScrollSpeed;
		}

		public void ChangeBG(int theme)
		{
			Sprite sprite;
			// Sprites are cached per theme, so Resources.Load runs once per theme. A theme outside
			// 1..3 throws on the array index.
			if(_resourceDict.TryGetValue(theme, out sprite) == false) {
				sprite = Resources.Load<Sprite>(_bgList[theme - 1]);
				_resourceDict.Add(theme, sprite);
			}
			foreach(var bg in _targetObjects)
			{
				// Only renderers that are not already showing the sprite are reassigned.
				if(bg.sprite != sprite) {
					bg.sprite = sprite;
				}
			}
		}
	}
}
