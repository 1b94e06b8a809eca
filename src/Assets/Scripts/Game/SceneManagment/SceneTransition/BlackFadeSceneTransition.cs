/*
 * A scene transition that drives the "_MaskFactor" value of the mask image's material. Going out
 * of a scene it follows the progress value, and coming in it runs the other way. For example,
 * progress 0.25 gives 0.25 going out and 0.75 coming in.
 */
using TeldaRel;
using TeldaRel.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace TeldaRel.Scene
{
public class BlackFadeSceneTransition : SmoothSceneTransition
{
	private Material _backgroundMaterial;

	[SerializeField]
	private Canvas _targetCanvas;

	[SerializeField]
	private Image _maskImage;

	protected Material BackgroundMaterial { get { return _backgroundMaterial; } }

	void Start()
	{
		RectTransform target = _targetCanvas.GetComponent<RectTransform>();
		// The mask is sized to match the target canvas, so it covers the whole canvas.
		_maskImage.rectTransform.sizeDelta = target.sizeDelta;

		_backgroundMaterial = _maskImage.material;

		if( BackgroundMaterial == null )
		{
			UnityEngine.Debug.LogError("backgroundMaterial is null");
			return;
		}
	}

	protected override void OnSceneOutProgressUpdate(float progress)
	{
		BackgroundMaterial.SetFloat("_MaskFactor", progress);
	}

	protected override void OnSceneInProgressUpdate(float progress)
	{
		BackgroundMaterial.SetFloat("_MaskFactor", (1 - progress));
	}
}
}
