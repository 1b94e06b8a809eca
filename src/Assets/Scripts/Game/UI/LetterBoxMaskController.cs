/*
 * Stretches this RectTransform to the target canvas's width and height at Start. With no canvas
 * set, it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalraren.Game.UI
{
	public class LetterBoxMaskController : MonoBehaviour
	{
		[SerializeField]
		private Canvas _targetCanvas;

		void Start()
		{
			if( _targetCanvas == null )
			{
				return;
			}

			var my = GetComponent<RectTransform>();
			var targetRect = _targetCanvas.GetComponent<RectTransform>().rect;

			my.sizeDelta = new Vector2(targetRect.width, targetRect.height);
		}
	}
}
