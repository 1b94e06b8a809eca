// Stand-in for the Unity engine (UnityEngine): an animator controller (states, transitions) and StateMachineBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    // Built by the host; a shared asset. The first state added is the default one.
    public class RuntimeAnimatorController : Object
    {
        internal class State
        {
            public string name;
            public float length;
            public bool loop;
            public StateMachineBehaviour[] behaviours;
        }

        internal class Transition
        {
            public string from, to, trigger, boolName;
            public bool boolValue, exitTime;
        }

        internal readonly List<State> States = new List<State>();
        internal readonly List<Transition> Transitions = new List<Transition>();

        /// <summary>
        /// Unity's RuntimeAnimatorController has no AddState or AddTransition, and its states come
        /// from an animator controller asset with clips; here a state is only a name, a length in
        /// seconds and a loop flag, and null behaviours become an empty array.
        /// </summary>
        public RuntimeAnimatorController AddState(string name, float length = 1f, bool loop = false, params StateMachineBehaviour[] behaviours)
        {
            States.Add(new State { name = name, length = length, loop = loop, behaviours = behaviours ?? new StateMachineBehaviour[0] });
            return this;
        }

        // from "Any" = any state; all the given conditions must hold
        public RuntimeAnimatorController AddTransition(string from, string to, string trigger = null, string boolName = null, bool boolValue = true, bool exitTime = false)
        {
            Transitions.Add(new Transition { from = from, to = to, trigger = trigger, boolName = boolName, boolValue = boolValue, exitTime = exitTime });
            return this;
        }

        internal State Find(string name)
        {
            return States.Find(s => s.name == name);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }

        // each Animator works on its own copies of the controller's behaviours
        internal StateMachineBehaviour Copy()
        {
            return (StateMachineBehaviour)MemberwiseClone();
        }
    }
}
