// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmStateAction: the base of the actions a state runs
// (OnEnter when the state is entered, OnUpdate each frame until Finish(), OnExit when the state is left).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract partial class FsmStateAction
    {
        [NonSerialized]
        private Fsm fsm;

        [NonSerialized]
        private FsmState state;

        [NonSerialized]
        private bool finished;

        [NonSerialized]
        private bool entered;

        [NonSerialized]
        private bool enabled = true;

        /// <summary>The FSM whose state holds this action.</summary>
        public Fsm Fsm
        {
            get { return fsm; }
        }

        /// <summary>The GameObject of the PlayMakerFSM that runs this action.</summary>
        public GameObject Owner
        {
            get { return fsm != null ? fsm.GameObject : null; }
        }

        public string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>A disabled action is skipped when its state runs.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool Finished
        {
            get { return finished; }
        }

        /// <summary>True from OnEnter until Finish() or the state is left.</summary>
        public bool Active
        {
            get { return entered && !finished && fsm != null && state != null && fsm.ActiveState == state; }
        }

        public virtual void Reset()
        {
        }

        /// <summary>Runs the coroutine on the PlayMakerFSM that owns this action.</summary>
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return fsm.Owner.StartCoroutine(routine);
        }

        /// <summary>Called once, when the FSM starts (or first receives an event).</summary>
        public virtual void Awake()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// Marks this action done: it gets no more OnUpdate, and once every action of the active state is done the
        /// FSM receives FINISHED.
        /// </summary>
        public void Finish()
        {
            if (finished) return;
            finished = true;
            if (state != null) state.ActionFinished(this);
        }

        internal void Attach(Fsm owner, FsmState ownerState)
        {
            fsm = owner;
            state = ownerState;
        }

        internal bool Entered
        {
            get { return entered; }
        }

        internal void BeginEnter()
        {
            finished = false;
            entered = true;
        }

        internal void MarkExited()
        {
            entered = false;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
