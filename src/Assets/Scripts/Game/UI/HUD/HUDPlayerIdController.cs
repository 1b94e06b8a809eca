/*
 * Writes "PlayerID:" and the player id into the Text on this object once, at Start.
 */
namespace Jalraren.Game.UI.HUD
{
using UnityEngine;
using UnityEngine.UI;

public class HUDPlayerIdController : MonoBehaviour {
    void Start()
    {
        gameObject.GetComponent<Text>().text = "PlayerID:" + SakashoLoginSetting.PlayerId;
    }

    void Update()
    {

    }
}
}
