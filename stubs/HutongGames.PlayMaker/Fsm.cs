// Stand-in for PlayMaker's HutongGames.PlayMaker.Fsm, FsmState and FsmTransition: a state machine of named states,
// each with actions and event transitions (event name -> next state), plus global transitions. A host builds the
// graph in code: AddState(name, actions...), AddTransition(state, event, toState), AddGlobalTransition(event,
// toState) or Start(name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public partial class Fsm
    {
        private const int MaxTransitionDepth = 100;

        [SerializeField]
        private string name = "FSM";

        [SerializeField]
        private PlayMakerFSM owner;

        [SerializeField]
        private string startState;

        [SerializeField]
        private List<FsmState> states = new List<FsmState>();

        [SerializeField]
        private List<FsmTransition> globalTransitions = new List<FsmTransition>();

        [SerializeField]
        private FsmVariables variables = new FsmVariables();

        // Carried unchanged into a copy of the owner (Instantiate), so the copy can find the graph it came from.
        [SerializeField]
        private FsmOrigin origin;

        [NonSerialized]
        private FsmState activeState;

        [NonSerialized]
        private bool initialized;

        [NonSerialized]
        private bool started;

        [NonSerialized]
        private bool stopped;

        [NonSerialized]
        private int transitionDepth;

        /// <summary>Stand-in switch: when true every state change is written to the log.</summary>
        public static bool LogTransitions { get; set; }

        public Fsm()
        {
        }

        public Fsm(PlayMakerFSM owner)
        {
            this.owner = owner;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public PlayMakerFSM Owner
        {
            get { return owner; }
        }

        public GameObject GameObject
        {
            get { return owner != null ? owner.gameObject : null; }
        }

        public string OwnerName
        {
            get { return GameObject != null ? GameObject.name : string.Empty; }
        }

        public FsmVariables Variables
        {
            get { return variables; }
        }

        /// <summary>Every action of every state (e.g. for a host to inject them).</summary>
        public IEnumerable<FsmStateAction> Actions
        {
            get
            {
                foreach (FsmState s in states.ToArray())
                {
                    foreach (FsmStateAction a in s.Actions) yield return a;
                }
            }
        }

        public FsmState ActiveState
        {
            get { return activeState; }
        }

        public string ActiveStateName
        {
            get { return activeState != null ? activeState.Name : string.Empty; }
        }

        public FsmState GetState(string stateName)
        {
            foreach (FsmState s in states)
            {
                if (s.Name == stateName) return s;
            }
            return null;
        }

        // ------------------------------------------------------------------ building the graph (host)

        /// <summary>
        /// Adds a state with its actions, run in the given order. Action fields of FSM variable types left null
        /// become "None" (IsNone), as an unset field would be in the editor. The first state added is the start
        /// state.
        /// </summary>
        public FsmState AddState(string stateName, params FsmStateAction[] actions)
        {
            if (string.IsNullOrEmpty(stateName)) throw new ArgumentException("a state needs a name");
            if (GetState(stateName) != null) throw new ArgumentException("the FSM already has a state named " + stateName);
            FsmState state = new FsmState(this, stateName);
            states.Add(state);
            if (string.IsNullOrEmpty(startState)) startState = stateName;
            if (actions != null)
            {
                foreach (FsmStateAction a in actions) state.AddAction(a);
            }
            return state;
        }

        /// <summary>In state stateName, the event eventName moves the FSM to toState.</summary>
        public void AddTransition(string stateName, string eventName, string toState)
        {
            FsmState state = GetState(stateName);
            if (state == null) throw new ArgumentException("the FSM has no state named " + stateName);
            state.AddTransition(eventName, toState);
        }

        /// <summary>In any state, the event eventName moves the FSM to toState.</summary>
        public void AddGlobalTransition(string eventName, string toState)
        {
            globalTransitions.RemoveAll(t => t.EventName == eventName);
            globalTransitions.Add(new FsmTransition(eventName, toState));
        }

        // ------------------------------------------------------------------ running

        /// <summary>Sets the start state and starts the FSM (if it has not started yet).</summary>
        public void Start(string stateName)
        {
            startState = stateName;
            Start();
        }

        /// <summary>Enters the start state, unless the FSM already started or an event already entered a state.</summary>
        public void Start()
        {
            if (stopped) return;
            EnsureInitialized();
            if (started) return;
            started = true;
            if (activeState != null || string.IsNullOrEmpty(startState)) return;
            FsmState state = GetState(startState);
            if (state == null)
            {
                Debug.LogError("PlayMaker FSM " + Describe() + ": no start state named " + startState);
                return;
            }
            SwitchState(state, null);
        }

        /// <summary>Leaves the active state (OnExit) and ignores every later event and update.</summary>
        public void Stop()
        {
            if (stopped) return;
            if (activeState != null) ExitState(activeState);
            activeState = null;
            stopped = true;
        }

        /// <summary>Runs OnUpdate of the active state's unfinished actions (called each frame by PlayMakerFSM).</summary>
        public void Update()
        {
            if (stopped || activeState == null) return;
            FsmState state = activeState;
            foreach (FsmStateAction a in state.Actions)
            {
                if (activeState != state || stopped) return;
                if (!a.Enabled || !a.Entered || a.Finished) continue;
                try
                {
                    a.OnUpdate();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (FsmEvent.IsNullOrEmpty(fsmEvent)) return;
            Event(fsmEvent.Name);
        }

        /// <summary>
        /// Sends an event: a transition of the active state for it, else a global one, moves the FSM to the target
        /// state (OnExit of the old state's actions, then OnEnter of the new one's). An event nothing handles is
        /// dropped.
        /// </summary>
        public void Event(string eventName)
        {
            if (stopped || string.IsNullOrEmpty(eventName)) return;
            EnsureInitialized();
            string target = null;
            if (activeState != null) target = activeState.GetTransitionTarget(eventName);
            if (target == null)
            {
                foreach (FsmTransition t in globalTransitions)
                {
                    if (t.EventName == eventName)
                    {
                        target = t.ToState;
                        break;
                    }
                }
            }
            if (target == null) return;
            FsmState next = GetState(target);
            if (next == null)
            {
                Debug.LogError("PlayMaker FSM " + Describe() + ": event " + eventName + " leads to a missing state " + target);
                return;
            }
            started = true;
            SwitchState(next, eventName);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
        }

        private void SwitchState(FsmState next, string eventName)
        {
            if (transitionDepth >= MaxTransitionDepth)
            {
                Debug.LogError("PlayMaker FSM " + Describe() + ": more than " + MaxTransitionDepth + " nested state changes; stopped at " + next.Name);
                return;
            }
            transitionDepth++;
            try
            {
                FsmState previous = activeState;
                if (previous != null) ExitState(previous);
                if (LogTransitions)
                {
                    Debug.Log("PlayMaker FSM " + Describe() + ": " + (previous != null ? previous.Name : "(none)")
                        + (eventName != null ? " -[" + eventName + "]-> " : " -> ") + next.Name);
                }
                EnterState(next);
            }
            finally
            {
                transitionDepth--;
            }
        }

        private void EnterState(FsmState state)
        {
            activeState = state;
            FsmStateAction[] actions = state.Actions;
            foreach (FsmStateAction a in actions) a.MarkExited();
            state.Entering = true;
            try
            {
                foreach (FsmStateAction a in actions)
                {
                    if (activeState != state || stopped) return;
                    if (!a.Enabled) continue;
                    a.BeginEnter();
                    try
                    {
                        a.OnEnter();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                state.Entering = false;
            }
            if (activeState == state && !stopped && state.AllActionsFinished)
            {
                Event(FsmEvent.Finished);
            }
        }

        private void ExitState(FsmState state)
        {
            foreach (FsmStateAction a in state.Actions)
            {
                if (!a.Entered) continue;
                a.MarkExited();
                try
                {
                    a.OnExit();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (activeState == state) activeState = null;
        }

        private void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            foreach (FsmStateAction a in Actions)
            {
                try
                {
                    a.Awake();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void AwakeLateAction(FsmStateAction action)
        {
            if (!initialized) return;
            try
            {
                action.Awake();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private string Describe()
        {
            return "'" + name + "' on '" + OwnerName + "'";
        }

        public override string ToString()
        {
            return name + " (" + ActiveStateName + ")";
        }

        // ------------------------------------------------------------------ copies (Instantiate of the owner)

        /// <summary>
        /// Called by the owning PlayMakerFSM before any use. When the owner is a copy made by Instantiate, the
        /// engine copied the states, transitions and variables, but not the game's action objects: each action is
        /// made anew from the original's, its FSM variables pointing at this FSM's variables and its object
        /// references following the copy.
        /// </summary>
        internal void Adopt(PlayMakerFSM newOwner)
        {
            if (!ReferenceEquals(owner, newOwner)) owner = newOwner;
            if (origin == null)
            {
                origin = new FsmOrigin(this);
                return;
            }
            if (ReferenceEquals(origin.Fsm, this)) return;
            Fsm original = origin.Fsm;
            origin = new FsmOrigin(this);
            for (int i = 0; i < states.Count && i < original.states.Count; i++)
            {
                states[i].CopyActionsFrom(original.states[i], original, this);
            }
        }

        internal static IEnumerable<FieldInfo> ActionFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(FsmStateAction) && t != typeof(object); t = t.BaseType) chain.Add(t);
            chain.Reverse();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    yield return f;
                }
            }
        }
    }

    /// <summary>A named state: its actions, in order, and its transitions (event name -> next state).</summary>
    public partial class FsmState
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private Fsm fsm;

        [SerializeField]
        private List<FsmStateAction> actions = new List<FsmStateAction>();

        [SerializeField]
        private List<FsmTransition> transitions = new List<FsmTransition>();

        // The actions' serialized reference values, as the engine copies them along with the state (see Fsm.Adopt).
        [SerializeField]
        private List<SavedActionField> savedFields = new List<SavedActionField>();

        [NonSerialized]
        private bool entering;

        public FsmState()
        {
        }

        public FsmState(Fsm fsm, string name)
        {
            this.fsm = fsm;
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public FsmStateAction[] Actions
        {
            get
            {
                List<FsmStateAction> result = new List<FsmStateAction>();
                foreach (FsmStateAction a in actions)
                {
                    if (a != null) result.Add(a);
                }
                return result.ToArray();
            }
        }

        public bool Active
        {
            get { return fsm != null && fsm.ActiveState == this; }
        }

        internal bool Entering
        {
            get { return entering; }
            set { entering = value; }
        }

        internal bool AllActionsFinished
        {
            get
            {
                foreach (FsmStateAction a in actions)
                {
                    if (a != null && a.Enabled && !a.Finished) return false;
                }
                return true;
            }
        }

        /// <summary>Adds an action at the end of this state's list.</summary>
        public void AddAction(FsmStateAction action)
        {
            if (action == null) throw new ArgumentNullException("action");
            FillUnsetFields(action);
            action.Attach(fsm, this);
            actions.Add(action);
            SaveFields();
            if (fsm != null) fsm.AwakeLateAction(action);
        }

        public void AddTransition(string eventName, string toState)
        {
            transitions.RemoveAll(t => t.EventName == eventName);
            transitions.Add(new FsmTransition(eventName, toState));
        }

        public string GetTransitionTarget(string eventName)
        {
            foreach (FsmTransition t in transitions)
            {
                if (t.EventName == eventName) return t.ToState;
            }
            return null;
        }

        internal void ActionFinished(FsmStateAction action)
        {
            if (entering || fsm == null || fsm.ActiveState != this) return;
            if (AllActionsFinished) fsm.Event(FsmEvent.Finished);
        }

        public override string ToString()
        {
            return name;
        }

        private static void FillUnsetFields(FsmStateAction action)
        {
            foreach (FieldInfo f in Fsm.ActionFields(action.GetType()))
            {
                if (f.GetValue(action) != null) continue;
                if (typeof(NamedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    f.SetValue(action, NamedVariable.CreateNone(f.FieldType));
                }
                else if (f.FieldType == typeof(FsmOwnerDefault))
                {
                    f.SetValue(action, new FsmOwnerDefault());
                }
            }
        }

        /// <summary>Records the reference values of the actions' fields (to be copied along with the state).</summary>
        internal void SaveFields()
        {
            savedFields.Clear();
            for (int i = 0; i < actions.Count; i++)
            {
                FsmStateAction a = actions[i];
                if (a == null) continue;
                foreach (FieldInfo f in Fsm.ActionFields(a.GetType()))
                {
                    object value = f.GetValue(a);
                    if (IsSaved(value)) savedFields.Add(new SavedActionField(i, f.Name, value));
                }
            }
        }

        // Engine objects, FSM variables, owner defaults and events, alone or in a list or an array: the values whose
        // copies must follow the copied hierarchy and variables. Other references are shared with the original.
        private static bool IsSaved(object value)
        {
            if (value == null) return false;
            if (value is UnityEngine.Object || value is NamedVariable || value is FsmOwnerDefault || value is FsmEvent) return true;
            Type type = value.GetType();
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return element != null && (typeof(UnityEngine.Object).IsAssignableFrom(element) || typeof(NamedVariable).IsAssignableFrom(element)
                || element == typeof(FsmOwnerDefault) || element == typeof(FsmEvent));
        }

        internal void CopyActionsFrom(FsmState original, Fsm originalFsm, Fsm copyFsm)
        {
            fsm = copyFsm;
            List<FsmStateAction> copies = new List<FsmStateAction>();
            for (int i = 0; i < original.actions.Count; i++)
            {
                FsmStateAction source = original.actions[i];
                if (source == null) continue;
                FsmStateAction copy = (FsmStateAction)Activator.CreateInstance(source.GetType(), true);
                foreach (FieldInfo f in Fsm.ActionFields(source.GetType()))
                {
                    f.SetValue(copy, CopyFieldValue(i, f.Name, f.GetValue(source), original, originalFsm, copyFsm));
                }
                copy.Enabled = source.Enabled;
                copy.Attach(copyFsm, this);
                copies.Add(copy);
            }
            actions = copies;
            SaveFields();
        }

        private object CopyFieldValue(int actionIndex, string fieldName, object value, FsmState original, Fsm originalFsm, Fsm copyFsm)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            NamedVariable variable = value as NamedVariable;
            if (variable != null)
            {
                if (FsmVariables.GlobalVariables.Contains(variable)) return variable;
                int index = originalFsm.Variables.IndexOf(variable);
                if (index >= 0) return copyFsm.Variables.At(index);
            }
            // The engine copied the saved values along with this state, in the same order as the original's.
            for (int k = 0; k < original.savedFields.Count && k < savedFields.Count; k++)
            {
                SavedActionField saved = original.savedFields[k];
                if (saved.ActionIndex == actionIndex && saved.FieldName == fieldName && ReferenceEquals(saved.Value, value))
                {
                    object copied = savedFields[k].Value;
                    if (copied != null) return copied;
                    break;
                }
            }
            if (variable != null) return variable.Copy();
            return value;
        }
    }

    public partial class FsmTransition
    {
        [SerializeField]
        private string eventName;

        [SerializeField]
        private string toState;

        public FsmTransition()
        {
        }

        public FsmTransition(string eventName, string toState)
        {
            this.eventName = eventName;
            this.toState = toState;
        }

        public string EventName
        {
            get { return eventName; }
        }

        public string ToState
        {
            get { return toState; }
        }
    }

    // One reference value of an action's field, kept in the state so that an engine copy of the state carries a
    // copy of it (objects inside the copied hierarchy are replaced by their copies).
    internal sealed partial class SavedActionField
    {
        [SerializeField]
        private int actionIndex;

        [SerializeField]
        private string fieldName;

        [SerializeField]
        private object value;

        public SavedActionField()
        {
        }

        public SavedActionField(int actionIndex, string fieldName, object value)
        {
            this.actionIndex = actionIndex;
            this.fieldName = fieldName;
            this.value = value;
        }

        public int ActionIndex { get { return actionIndex; } }
        public string FieldName { get { return fieldName; } }
        public object Value { get { return value; } }
    }

    // A reference to an FSM that the engine's copy keeps as it is (engine objects outside the copied hierarchy are
    // not copied), so a copied FSM can tell it is a copy and find its original.
    internal sealed partial class FsmOrigin : UnityEngine.Object
    {
        [NonSerialized]
        internal Fsm Fsm;

        public FsmOrigin()
        {
        }

        public FsmOrigin(Fsm fsm)
        {
            Fsm = fsm;
        }
    }
}
