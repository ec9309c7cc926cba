// Stand-in of the Unity engine (UnityEngine): the Animator. The host declares the states, as the
// controller asset would: a state is entered by Play, by a trigger or by a bool value mapped to it;
// it has a length, animation events sent with SendMessage, and StateMachineBehaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length;
            public List<float> eventTimes = new List<float>();
            public List<string> eventMethods = new List<string>();
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

            /// <summary>Host: an animation event that calls the method at that time of the state.</summary>
            public State Event(float time, string method)
            {
                eventTimes.Add(time);
                eventMethods.Add(method);
                return this;
            }
            public State Behaviour(StateMachineBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                return this;
            }
        }

        [Serializable]
        public class Transition
        {
            public string parameter;
            public bool trigger;
            public bool value;
            public string state;
        }

        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();
        public float speed = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<string> triggers = new List<string>();
        State current;
        float time;

        /// <summary>Host: declares a state; the first one is the state the animator starts in.</summary>
        public State AddState(string name, float length)
        {
            State s = new State { name = name, length = length };
            states.Add(s);
            return s;
        }
        /// <summary>Host: a trigger that enters the state.</summary>
        public void OnTrigger(string trigger, string state) => transitions.Add(new Transition { parameter = trigger, trigger = true, state = state });
        /// <summary>Host: a bool value that enters the state.</summary>
        public void OnBool(string parameter, bool value, string state) => transitions.Add(new Transition { parameter = parameter, value = value, state = state });

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void Play(string stateName) => Enter(states.FirstOrDefault(s => s.name == stateName));

        void Enter(State s)
        {
            if (s == null) return;
            if (current != null)
                foreach (StateMachineBehaviour b in current.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
            current = s;
            time = -1e-4f;
            foreach (StateMachineBehaviour b in s.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        /// <summary>
        /// A state's length is never used here, and its time keeps growing past it. Each event
        /// fires once per entry, and a state never ends or repeats by itself. In Unity, a looping
        /// clip fires its events on every loop.
        /// </summary>
        internal void Tick(float dt)
        {
            if (current == null) Enter(states.FirstOrDefault());
            foreach (string t in triggers.ToList())
            {
                Transition tr = transitions.FirstOrDefault(x => x.trigger && x.parameter == t);
                if (tr == null) continue;
                triggers.Remove(t);
                Enter(states.FirstOrDefault(s => s.name == tr.state));
            }
            foreach (Transition tr in transitions.Where(x => !x.trigger && GetBool(x.parameter) == x.value && current?.name != x.state).ToList())
                Enter(states.FirstOrDefault(s => s.name == tr.state));
            if (current == null) return;
            State at = current;
            float prev = time;
            time += dt * speed;
            for (int i = 0; i < at.eventTimes.Count && current == at; i++)
                if (at.eventTimes[i] > prev && at.eventTimes[i] <= time) SendMessage(at.eventMethods[i]);
            if (current == at)
                foreach (StateMachineBehaviour b in at.behaviours) b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
        }
    }

    /// <summary>
    /// Carries no data in this stub. In Unity it reports the state's hash, length and normalized
    /// time.
    /// </summary>
    public struct AnimatorStateInfo { }

    public class ScriptableObject : Object { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
