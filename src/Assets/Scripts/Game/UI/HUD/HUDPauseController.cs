/*
 * Each click flips a pause flag, which sets the time scale to 0 and then back to 1.
 */
using UnityEngine;

namespace Jalraren.Game.UI.HUD
{
	public class HUDPauseController : MonoBehaviour
	{
		private bool _pause = false;

		void Start()
		{

		}

		void Update()
		{

		}

		public void OnPauseButtonClick()
		{
			_pause = !_pause;

			if( _pause )
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
		}
	}
}
