/*
 * Highlights one button among the Buttons under this object by tinting it through
 * UGImageColorGroup and dimming the others. Start gathers the child buttons, adds a colour group
 * to any that lack one, and selects the default index. OnClick maps the clicked button to its
 * index and reselects.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Jalraren.Lib.Utility;

namespace Jalraren.Game.Common
{
	[ExecuteInEditMode]
	public class UGButtonGroup : MonoBehaviour
	{
		[SerializeField]
		private Color _highlightedColor;

		[SerializeField]
		private Color _disabledColor;

		private List<Button> _groupList = new List<Button>();

		private int _defaultHighlightIndex = 0;
		public int defaultHighlightIndex
		{
			get
			{
				return _defaultHighlightIndex;
			}
			set
			{
				_defaultHighlightIndex = value;
			}
		}

		protected virtual void Start()
		{
			Button[] buttonList = this.GetComponentsInChildren<Button>();
			if (buttonList != null)
			{
				foreach(Button button in buttonList)
				{
					// Select later reads UGImageColorGroup from every button, so each button gets
					// one here.
					button.gameObject.GetOrAddComponent<UGImageColorGroup>();
				}
				_groupList.AddRange(buttonList);
			}

			// defaultHighlightIndex must be set before Start and lie within the button count, or
			// the indexer in Select throws.
			Select(_defaultHighlightIndex);
		}

		public void OnClick(Button sender)
		{
			// The sender must be one of the buttons gathered in Start; otherwise FindIndex returns
			// -1.
			int index = _groupList.FindIndex(x => x == sender);
			Select(index);
		}

		public void Select(int index)
		{
			// Every button is dimmed first, so exactly one ends up highlighted.
			_groupList.ForEach(x => x.GetComponent<UGImageColorGroup>().color = _disabledColor);

			_groupList[index].GetComponent<UGImageColorGroup>().color = _highlightedColor;
		}
	}
}
