/*
 * Supplies an Animator state machine behaviour base in which every callback (state enter, exit,
 * update, move, IK, and sub-state-machine enter and exit) is overridden with an empty body.
 * Subclasses override only the callbacks they need. The protected constructor lets it be created
 * only through subclasses.
 */
using UnityEngine;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Common
{
	/// <summary>
	/// ステートマシンコンポーネントで使用するBaseクラス
	/// </summary>
	public class BaseStateMachine : StateMachineBehaviour
	{
		protected BaseStateMachine() {
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
		}

		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) {
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

		public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}

		public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		}
	}
}
