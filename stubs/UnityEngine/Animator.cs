// Stand-in for the Unity engine (UnityEngine): Animator (one layer, instant transitions) and AnimatorStateInfo.
using System.Collections.Generic;
using State = UnityEngine.RuntimeAnimatorController.State;

namespace UnityEngine
{
    /// <summary>
    /// Simulates one animator layer: UpdateAll steps each active Animator by scaled frame time,
    /// enters the controller's first state on the first step, then takes the first matching
    /// transition, checking Any transitions before those of the current state, with no blend time.
    /// Each Animator keeps its own copies of a state's behaviours, and their Enter, Update and Exit
    /// callbacks get an AnimatorStateInfo built from elapsed time over state length.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime, bool loop)
        {
            _name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
            this.loop = loop;
        }

        // seconds
        public float length { get; }
        // 0 at the start, 1 at the end; the integer part counts the loops
        public float normalizedTime { get; }
        public bool loop { get; }

        public bool IsName(string name)
        {
            // Only the short state name matches here, while Unity's IsName also accepts the full
            // path that includes the layer name.
            return _name != null && _name == name;
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        private RuntimeAnimatorController _controller;
        private float _speed = 1f;
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<State, StateMachineBehaviour[]> _copies = new Dictionary<State, StateMachineBehaviour[]>();
        private State _state;
        private float _time;

        private enum Callback { Enter, Update, Exit }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _copies.Clear();
                _state = null;
            }
        }

        public float speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        /// <summary>
        /// The value is discarded here, unlike Unity, which stores it for the controller's
        /// conditions.
        /// </summary>
        public void SetFloat(string name, float value) { }
        // a trigger stays set until a transition uses it
        public void SetTrigger(string name) { _triggers.Add(name); }

        // Switches at once (exit of the old state, enter of the new one); ignored while inactive or for an unknown state.
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            var state = _controller == null ? null : _controller.Find(stateName);
            if (state != null && isActiveAndEnabled)
            {
                Switch(state, normalizedTime);
            }
        }

        // As Play, from a time in seconds into the state.
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f)
        {
            var state = _controller == null ? null : _controller.Find(stateName);
            Play(stateName, layer, state == null || state.length <= 0f ? 0f : fixedTime / state.length);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (_state != null)
            {
                return Info();
            }
            if (_controller != null && _controller.States.Count > 0)
            {
                var first = _controller.States[0];
                return new AnimatorStateInfo(first.name, first.length, 0f, first.loop);
            }
            return default(AnimatorStateInfo);
        }

        // transitions are instant
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public bool IsInTransition(int layerIndex) { return false; }

        // Like Unity, a disabled Animator forgets its state and parameters; it starts again from the default state.
        private void OnDisable()
        {
            _state = null;
            _bools.Clear();
            _triggers.Clear();
        }

        // Run by the frame loop once a frame, after the coroutines, with the scaled delta time.
        internal static void UpdateAll(float dt)
        {
            foreach (var animator in Object.FindObjectsOfType<Animator>())
            {
                if (animator != null && animator.isActiveAndEnabled)
                {
                    animator.Step(dt);
                }
            }
        }

        private void Step(float dt)
        {
            if (_controller == null || _controller.States.Count == 0)
            {
                return;
            }
            if (_state == null)
            {
                Switch(_controller.States[0], 0f);
            }
            _time += dt * _speed;
            Call(_state, Callback.Update);
            if (_state == null)
            {
                return;
            }
            var transition = FindTransition();
            var next = transition == null ? null : _controller.Find(transition.to);
            if (next != null)
            {
                if (transition.trigger != null)
                {
                    _triggers.Remove(transition.trigger);
                }
                Switch(next, 0f);
            }
        }

        // "Any" transitions first (never to the current state), then those of the current state.
        private RuntimeAnimatorController.Transition FindTransition()
        {
            foreach (var any in new[] { true, false })
            {
                foreach (var t in _controller.Transitions)
                {
                    bool from = any ? t.from == "Any" && t.to != _state.name : t.from == _state.name;
                    if (from
                        && (t.trigger == null || _triggers.Contains(t.trigger))
                        && (t.boolName == null || GetBool(t.boolName) == t.boolValue)
                        && (!t.exitTime || Info().normalizedTime >= 1f))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        private void Switch(State state, float normalizedTime)
        {
            if (_state != null)
            {
                Call(_state, Callback.Exit);
            }
            _state = state;
            _time = normalizedTime * state.length;
            Call(state, Callback.Enter);
        }

        private AnimatorStateInfo Info()
        {
            float normalized = _state.length > 0 ? _time / _state.length : 1f;
            return new AnimatorStateInfo(_state.name, _state.length, normalized, _state.loop);
        }

        private void Call(State state, Callback callback)
        {
            StateMachineBehaviour[] behaviours;
            if (!_copies.TryGetValue(state, out behaviours))
            {
                behaviours = new StateMachineBehaviour[state.behaviours.Length];
                for (int i = 0; i < behaviours.Length; i++)
                {
                    behaviours[i] = state.behaviours[i].Copy();
                }
                _copies[state] = behaviours;
            }
            var info = Info();
            foreach (var behaviour in behaviours)
            {
                try
                {
                    switch (callback)
                    {
                        case Callback.Enter: behaviour.OnStateEnter(this, info, 0); break;
                        case Callback.Update: behaviour.OnStateUpdate(this, info, 0); break;
                        case Callback.Exit: behaviour.OnStateExit(this, info, 0); break;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
