/*
 * Shows an integer in the Text on the same object, clamped at zero and optionally cut to a fixed
 * number of digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.UI
{
	/// <summary>
	/// 数値を数字で表示する
	/// </summary>
	public class UIDigitsController : MonoBehaviour
	{
		/// <summary>
		/// 表示する桁数 (0で全桁)
		/// </summary>
		[SerializeField]
		private int _digitCount = 0;

		private int _value;

		void Awake()
		{
			// 初期値を表示
			Value = _value;
		}

		/// <summary>
		/// 表示する値 (負の値は0と表示する)
		/// </summary>
		public int Value
		{
			get { return _value; }
			set
			{
				_value = value;

				var text = GetComponent<Text>();
				if( text != null )
				{
					var shown = (value > 0) ? value : 0;
					// With _digitCount 3, 12345 keeps its last three digits as "345", 7 is padded
					// to "007" and -5 shows "000"; with 0 the whole number is shown.
					text.text = (_digitCount > 0) ? (shown % (int)System.Math.Pow(10, _digitCount)).ToString("D" + _digitCount) : shown.ToString();
				}
			}
		}
	}
}
