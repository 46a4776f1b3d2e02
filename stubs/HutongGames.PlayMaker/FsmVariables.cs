// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmVariables: an FSM's named variables, and the global ones
// (FsmVariables.GlobalVariables, e.g. "GameMgr") that every FSM and script can read by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public partial class FsmVariables
    {
        [NonSerialized]
        private static FsmVariables s_GlobalVariables;

        [SerializeField]
        private List<NamedVariable> variables = new List<NamedVariable>();

        public FsmVariables()
        {
        }

        /// <summary>
        /// The global variables. The host declares them by name (e.g. Add(new FsmObject("GameMgr"))); a
        /// PlayerLoop.Reset() empties the object references they hold.
        /// </summary>
        public static FsmVariables GlobalVariables
        {
            get
            {
                if (s_GlobalVariables == null)
                {
                    s_GlobalVariables = new FsmVariables();
                    PlayerLoop.AfterReset += ClearGlobalObjectValues;
                }
                return s_GlobalVariables;
            }
        }

        private static void ClearGlobalObjectValues()
        {
            foreach (NamedVariable v in s_GlobalVariables.variables)
            {
                if (v is FsmObject || v is FsmGameObject) v.RawValue = null;
            }
        }

        /// <summary>
        /// Stand-in helper for the host: declares a variable under its Name, replacing one of the same name. Returns
        /// the variable.
        /// </summary>
        public T Add<T>(T variable) where T : NamedVariable
        {
            if (variable == null) throw new ArgumentNullException("variable");
            if (string.IsNullOrEmpty(variable.Name)) throw new ArgumentException("an FSM variable needs a name");
            variable.UseVariable = true;
            int index = variables.FindIndex(v => v.Name == variable.Name);
            if (index >= 0) variables[index] = variable;
            else variables.Add(variable);
            return variable;
        }

        public bool Contains(string name)
        {
            return GetVariable(name) != null;
        }

        public bool Contains(NamedVariable variable)
        {
            foreach (NamedVariable v in variables)
            {
                if (ReferenceEquals(v, variable)) return true;
            }
            return false;
        }

        public NamedVariable GetVariable(string name)
        {
            foreach (NamedVariable v in variables)
            {
                if (v.Name == name) return v;
            }
            return null;
        }

        internal int IndexOf(NamedVariable variable)
        {
            for (int i = 0; i < variables.Count; i++)
            {
                if (ReferenceEquals(variables[i], variable)) return i;
            }
            return -1;
        }

        internal NamedVariable At(int index)
        {
            return index >= 0 && index < variables.Count ? variables[index] : null;
        }

        // Each getter returns null when no variable of that name and type exists.
        public FsmFloat GetFsmFloat(string name) { return GetVariable(name) as FsmFloat; }
        public FsmBool GetFsmBool(string name) { return GetVariable(name) as FsmBool; }
        public FsmString GetFsmString(string name) { return GetVariable(name) as FsmString; }
        public FsmGameObject GetFsmGameObject(string name) { return GetVariable(name) as FsmGameObject; }
        public FsmObject GetFsmObject(string name) { return GetVariable(name) as FsmObject; }
        public FsmVector2 GetFsmVector2(string name) { return GetVariable(name) as FsmVector2; }
    }

    /// <summary>
    /// A named event. Events are matched by name, so two FsmEvent objects of the same name are the same event.
    /// </summary>
    public partial class FsmEvent
    {
        [NonSerialized]
        private static Dictionary<string, FsmEvent> s_Events;

        [SerializeField]
        private string name = string.Empty;

        public FsmEvent()
        {
        }

        public FsmEvent(string name)
        {
            this.name = name ?? string.Empty;
        }

        public string Name
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        /// <summary>The event sent when every action of the active state has finished.</summary>
        public static FsmEvent Finished
        {
            get { return GetFsmEvent("FINISHED"); }
        }

        /// <summary>The shared event object of that name (made on first use).</summary>
        public static FsmEvent GetFsmEvent(string name)
        {
            if (s_Events == null) s_Events = new Dictionary<string, FsmEvent>();
            FsmEvent e;
            if (!s_Events.TryGetValue(name, out e))
            {
                e = new FsmEvent(name);
                s_Events[name] = e;
            }
            return e;
        }

        public static bool IsNullOrEmpty(FsmEvent fsmEvent)
        {
            return fsmEvent == null || string.IsNullOrEmpty(fsmEvent.name);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
