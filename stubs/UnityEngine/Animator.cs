// Stand-in for Unity's engine: Animator, AnimatorStateInfo, StateMachineBehaviour. What a
// controller holds comes from HostTables.Animators; Host ticks each active Animator once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        /// <summary>The state's name, or its full path on the base layer.</summary>
        public bool IsName(string name) => stateName != null && (name == stateName || name == "Base Layer." + stateName);
    }

    /// <summary>A script on an animator state; the Animator calls it on entering.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The controller; set when a component with a table is added.</summary>
        public AnimatorTable Table;

        public float speed { get; set; } = 1f;

        private string state;
        private float stateTime;
        private int nextEvent;
        // Triggers with the frame they were set in; each is taken on a later frame.
        private readonly List<(string name, int frame)> triggers = new List<(string, int)>();
        private readonly Dictionary<(string, Type), StateMachineBehaviour> behaviours = new Dictionary<(string, Type), StateMachineBehaviour>();

        /// <summary>Only records the trigger: the transition happens on a later frame.</summary>
        public void SetTrigger(string name)
        {
            if (!triggers.Exists(t => t.name == name))
                triggers.Add((name, Time.frameCount));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        private AnimatorStateTable StateTable =>
            state != null && Table != null && Table.States.TryGetValue(state, out AnimatorStateTable s) ? s : null;

        /// <summary>Back to the default state, as Unity does when the object is deactivated.</summary>
        internal void Rebind()
        {
            state = null;
            triggers.Clear();
        }

        /// <summary>One frame: enter the default state, take one trigger, play the clip's events.</summary>
        internal void Tick(float deltaTime)
        {
            if (Table == null)
                return;
            if (state == null)
                Enter(Table.DefaultState);
            // The first trigger whose transition fires; one leading to the state it is in stays set
            // (no transition to self) unless the state names it ("State:trigger").
            int i = triggers.FindIndex(t => t.frame < Time.frameCount && (Fires(t.name, out _) || !Table.Triggers.ContainsKey(t.name)));
            if (i >= 0)
            {
                string trigger = triggers[i].name;
                triggers.RemoveAt(i);
                if (Fires(trigger, out string target))
                    Enter(target);
                else
                    Debug.LogWarning($"Animator on '{name}': no transition for trigger '{trigger}'.");
            }
            AnimatorStateTable s = StateTable;
            if (s == null)
                return;
            stateTime += deltaTime * speed;
            string playing = state;
            while (state == playing && nextEvent < s.Events.Count && s.Events[nextEvent].Time <= stateTime)
            {
                AnimationEventTable e = s.Events[nextEvent++];
                Host.SendAnimationEvent(gameObject, e.Method, e.Argument);
            }
            if (state == playing && s.Next != null && stateTime >= s.Length)
                Enter(s.Next);
        }

        /// <summary>
        /// The transition the trigger takes from this state: "State:trigger" first, then the plain
        /// trigger, which never leads into the state it is in (no transition to self).
        /// </summary>
        private bool Fires(string trigger, out string target) =>
            Table.Triggers.TryGetValue(state + ":" + trigger, out target)
            || Table.Triggers.TryGetValue(trigger, out target) && target != state;

        private void Enter(string newState)
        {
            state = newState;
            stateTime = 0f;
            nextEvent = 0;
            AnimatorStateTable s = StateTable;
            Host.ShowStateObjects(this, Table, newState);
            if (s != null)
                foreach (Type type in s.Behaviours)
                    Host.Safe(() => GetBehaviour(type).OnStateEnter(this, new AnimatorStateInfo(state), 0));
        }

        private StateMachineBehaviour GetBehaviour(Type type)
        {
            if (!behaviours.TryGetValue((state, type), out StateMachineBehaviour b))
            {
                b = (StateMachineBehaviour)Activator.CreateInstance(type, true);
                b.name = type.Name;
                behaviours[(state, type)] = b;
            }
            return b;
        }
    }
}
