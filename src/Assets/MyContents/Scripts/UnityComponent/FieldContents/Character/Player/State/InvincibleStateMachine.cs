using UnityEngine;
using Jalraren.Game.Common;
using Jalraren.Lib.Components.Sound;
using Jalraren.Lib.Utility;
using UnityEngine.SceneManagement;
using AnimationCurve = Jalraren.Lib.Utility.AnimationCurve;

namespace Jalraren.Game.Field.Character.Player.State
{
    /// <summary>
    /// プレイヤーの状態機能
    /// </summary>
    public class InvincibleStateMachine : BaseStateMachine
    {
        private PlayerController _player;
        private float            _startInvicibleTime;

        protected InvincibleStateMachine()
        {
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _player = animator.gameObject.GetComponent<PlayerController>();
            _startInvicibleTime = _player.Status.InvicibleTime;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if(_player.Status.IsInvicible())
            {
                var rate       = _player.Status.InvicibleTime / _startInvicibleTime;
                animator.speed = AnimationCurve.EaseInOutQuintInterpolator(1, 3, rate);
            }
            else
            {
                animator.SetBool("IsInvincible", false);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.speed = 1;
        }
    }
}
