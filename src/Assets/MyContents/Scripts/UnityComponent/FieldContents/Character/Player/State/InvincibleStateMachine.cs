/*
 * Animator state behaviour for the invincible state. While status reports invincibility, it sets
 * the animator speed from the fraction of invincibility time left, eased between 1 and 3. Once
 * invincibility is over, it clears the animator's IsInvincible flag.
 */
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
        private float            _startInvincibleTime;

        protected InvincibleStateMachine()
        {
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _player = animator.gameObject.GetComponent<PlayerController>();
            // The remaining time at entry becomes the denominator, so rate runs from 1 toward 0; 7
            // at entry and 3.5 now gives 0.5. A zero start value gives a float infinity or NaN
            // rather than an exception.
            _startInvincibleTime = _player.Status.InvincibleTime;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if(_player.Status.IsInvincible())
            {
                var rate       = _player.Status.InvincibleTime / _startInvincibleTime;
                animator.speed = AnimationCurve.EaseInOutQuintInterpolator(1, 3, rate);
            }
            else
            {
                animator.SetBool("IsInvincible", false);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Restores normal speed so the eased value does not carry into the next state.
            animator.speed = 1;
        }
    }
}
