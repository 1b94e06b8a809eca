/*
 * Clears objects left over from the game scene as soon as the result scene wakes. It also sets the
 * time scale back to 1, in case play was paused at zero.
 */
namespace Jalraren.Game.Scene.Result
{
	using Lib.Components;
	using Lib.Components.Sound;
	using Lib.UI.Window;
	using Lib.Utility;

	using UnityEngine;
	using System.Collections;

	public class ResultScene : MonoBehaviour
	{
		void Awake()
		{
			StartCoroutine(_finishedProcess());
		}

		void Start()
		{

		}

		IEnumerator _finishedProcess()
		{
			transform.root.gameObject.SetActive(true);

			// Each object is found by name, so only active objects with these exact names are
			// destroyed.
			Destroy(GameObject.Find("GameCore"));
			Destroy(GameObject.Find("FieldScene"));
			Destroy(GameObject.Find("FieldRoot"));
			Destroy(GameObject.Find("GUIRoot"));

			Time.timeScale = 1;

			yield return null;
		}
	}
}
