/*
 * Keeps every Image on this object and its children tinted with one colour. Start collects the
 * images once. Update reapplies the colour whenever the first image no longer matches it, so
 * setting color takes effect on the next frame, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Jalraren.Game.Common
{	
	[ExecuteInEditMode]
	public class UGImageColorGroup : MonoBehaviour
	{
		[SerializeField]
		private Color _color = Color.white;

		public Color color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		private List<Image> _imageList = new List<Image>();
		
		protected virtual void Start()
		{
			Image image = GetComponent<Image>();
			if (image != null)
			{
				_imageList.Add(image);
			}

			// GetComponentsInChildren also returns this object's own Image, so it can be listed
			// twice.
			Image[] images = GetComponentsInChildren<Image>();
			if (images != null)
			{
				_imageList.AddRange(images);
			}
		}

		protected virtual void Update()
		{
			// Only the first image is checked, so a recolour of any other image alone is not
			// undone.
			if (_imageList.Count > 0 && _imageList[0].color != _color)
			{
				SetColor();
			}
		}

		private void SetColor()
		{
			foreach(Image image in _imageList) 
			{
				image.color = _color;
			}
		}
	}
}
