/*
 * Ties the player's death cycle to an animator state. Entering the state calls
 * PlayerController.Dead, and leaving it calls Restart on the same cached player, so the state's
 * length sets how long the player stays down.
 */
using UnityEngine;
using Jalraren.Lib.Components.Sound;
using Jalraren.Game.Common;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Field.Character.Player.State
{
    /// <summary>
    /// プレイヤーの帰還状態機能
    /// </summary>
    public class ReturnStateMachine : BaseStateMachine
    {
        private PlayerController _player;

        protected ReturnStateMachine()
        {
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _player = animator.gameObject.GetComponent<PlayerController>();
            _player.Dead();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _player.Restart();
        }
    }
}
