/*
 * Runs IEnumerator coroutines outside Unity's own scheduler so they can be grouped by lifetime and
 * paused together. CoroutineManager keeps one list per scope, clears the Level or Context list
 * when the game system hooks report a reset or unload, and stops stepping every list while the app
 * is paused. Lists are stepped from two sources: FixedUpdate with the fixed step, and a camera's
 * OnPostRender callback with the frame delta. ManagedCoroutine walks one enumerator, waiting on a
 * yielded AbstractYieldInstruction or nested IEnumerator, and each instruction subclass decides
 * which kind of step counts toward its completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.App.Core;
using Zenject;

public delegate void OnEndOfFrameDelegate();

namespace LanvaTia.App.Core
{
    /// <summary>
    /// Component to get an additional function pointer on the Unity OnPostRender method.
    /// </summary>
    public class CameraEndOfFrameDelegate : MonoBehaviour
    {
        public event OnEndOfFrameDelegate endOfFrameEvent;
        
        private void OnPostRender()
        {
            if (endOfFrameEvent != null)
            {
                endOfFrameEvent();
            }
        }

        private void OnDestroy()
        {
            // Drops every subscriber so no handler is called or kept referenced once the camera
            // object is destroyed.
            endOfFrameEvent = null;
        }
    }

    public class CoroutineManager : AbstractGameSystem
    {
        [SerializeField]
        private CameraEndOfFrameDelegate m_CameraEndOfFrameDelegate;
        
        [Inject]
        private Logger m_Logger;

        /// <summary>
        /// One list per CoroutineScope, created in Awake for Application, Context and Level;
        /// RunCoroutine expects one of these three scopes.
        /// </summary>
        private Dictionary<CoroutineScope, List<ManagedCoroutine>> m_Routines;

        /// <summary>
        /// While true, both FixedUpdate and OnEndOfFrame skip all work, so waits such as
        /// YieldForSeconds stop counting down.
        /// </summary>
        private bool m_IsPaused;

        public override void OnLevelLoaded(Level aLevel)
        {
        }

        public override void OnLevelReset(Level aLevel)
        {
            m_Logger.LogMessage("Level reset, clearing all Level scoped coroutines.", "CoroutineManager");
            // Clearing drops the routines without stepping them again; the Application and Context
            // lists are untouched.
            m_Routines[CoroutineScope.Level].Clear();
        }

        public override void OnContextLoaded(Context aContext)
        {
        }

        public override void OnContextUnloaded(Context aContext)
        {
            m_Logger.LogMessage("Context unloaded, clearing all Context scoped coroutines.", "CoroutineManager");
            m_Routines[CoroutineScope.Context].Clear();
        }

        public override void OnAppPaused()
        {
            m_Logger.LogMessage("Application paused, pausing all coroutines.", "CoroutineManager");
            m_IsPaused = true;
        }

        public override void OnAppResumed()
        {
            m_Logger.LogMessage("Application resumed, unpausing all coroutines.", "CoroutineManager");
            m_IsPaused = false;
        }

        private void Awake()
        {
            m_Routines = new Dictionary<CoroutineScope, List<ManagedCoroutine>>
            {
                {CoroutineScope.Application, new List<ManagedCoroutine>()},
                {CoroutineScope.Context, new List<ManagedCoroutine>()},
                {CoroutineScope.Level, new List<ManagedCoroutine>()}
            };
            
            // Needs m_CameraEndOfFrameDelegate assigned in the inspector; end-of-frame stepping
            // happens only when that camera renders.
            m_CameraEndOfFrameDelegate.endOfFrameEvent += OnEndOfFrame;
        }

        private void OnDestroy()
        {
            m_CameraEndOfFrameDelegate.endOfFrameEvent -= OnEndOfFrame;
            
            m_Routines.Clear();
        }

        void FixedUpdate()
        {
            if (!m_IsPaused)
            {
                foreach (KeyValuePair<CoroutineScope, List<ManagedCoroutine>> kvp in m_Routines)
                {
                    // Walks the routines present at the start by index, so a routine that starts
                    // another or clears the scope does not break the walk; finished routines are
                    // removed only after the whole list has been updated.
                    for (int i = 0, count = kvp.Value.Count; i < count && i < kvp.Value.Count; i++)
                    {
                        kvp.Value[i].FixedUpdate(Time.fixedDeltaTime);
                    }
                    // Removing after the walk keeps indexes stable during it; a routine that
                    // finished in this step is gone before the next tick.
                    kvp.Value.RemoveAll(routine => routine.IsDone);
                }
            }
        }

        private void OnEndOfFrame()
        {
            if (!m_IsPaused)
            {
                foreach (KeyValuePair<CoroutineScope, List<ManagedCoroutine>> kvp in m_Routines)
                {
                    // Same bounded walk as FixedUpdate, but passing the frame's deltaTime to each
                    // instruction's end-of-frame hook.
                    for (int i = 0, count = kvp.Value.Count; i < count && i < kvp.Value.Count; i++)
                    {
                        kvp.Value[i].EndFrameUpdate(Time.deltaTime);
                    }
                    kvp.Value.RemoveAll(routine => routine.IsDone);
                }
            }
        }

        public void RunCoroutine(IEnumerator routine, CoroutineScope scope)
        {
            // The ManagedCoroutine constructor runs the routine up to its first yield immediately,
            // so code before that yield executes inside this call.
            m_Routines[scope].Add(new ManagedCoroutine(routine));
        }
    }

    /// <summary>
    /// Steps one enumerator. At most one of m_CurrentInstruction and m_SubRoutine is set; when
    /// neither is, the routine yielded something else such as null, and the next update of either
    /// kind advances it. Example: a routine yielding null and then new YieldForSeconds(0.05f)
    /// reaches the wait on its first update; with a 0.02 fixed step the wait reads 0.03, 0.01 and
    /// then below zero, and the routine resumes in that third fixed step.
    /// </summary>
    internal class ManagedCoroutine
    {
        private IEnumerator m_Routine;

        private ManagedCoroutine m_SubRoutine;
        private AbstractYieldInstruction m_CurrentInstruction;

        public ManagedCoroutine(IEnumerator routine)
        {
            m_Routine = routine;
            MoveNext();
        }

        private void MoveNext()
        {
            m_CurrentInstruction = null;
            // Both are reset first so a value from the previous yield never survives a step that
            // yields something else or ends.
            m_SubRoutine = null;

            if (m_Routine.MoveNext())
            {
                if (m_Routine.Current is AbstractYieldInstruction)
                {
                    m_CurrentInstruction = (AbstractYieldInstruction)m_Routine.Current;
                }
                else if (m_Routine.Current is IEnumerator)
                {
                    // A nested enumerator becomes a child ManagedCoroutine, which runs to its own
                    // first yield now; the parent resumes in the same update in which the child
                    // reports done.
                    m_SubRoutine = new ManagedCoroutine((IEnumerator)m_Routine.Current);
                }
            }
            else
            {
                // IsDone is never cleared once set; the manager removes the routine after its
                // walk.
                IsDone = true;
            }
        }

        public bool IsDone { get; private set; }

        public void FixedUpdate(float fixedDeltaTime)
        {
            if (m_CurrentInstruction != null)
            {
                m_CurrentInstruction.FixedUpdate(fixedDeltaTime);

                if (m_CurrentInstruction.IsDone)
                {
                    MoveNext();
                }
            }
            else if (m_SubRoutine != null)
            {
                m_SubRoutine.FixedUpdate(fixedDeltaTime);

                if (m_SubRoutine.IsDone)
                {
                    MoveNext();
                }
            }
            else
            {
                MoveNext();
            }
        }

        /// <summary>
        /// Mirror of FixedUpdate driven by end-of-frame calls; an instruction that overrides only
        /// FixedUpdate, such as YieldForSeconds, never completes here but still finishes through
        /// the fixed path.
        /// </summary>
        public void EndFrameUpdate(float deltaTime)
        {
            if (m_CurrentInstruction != null)
            {
                m_CurrentInstruction.EndFrameUpdate(deltaTime);

                if (m_CurrentInstruction.IsDone)
                {
                    MoveNext();
                }
            }
            else if (m_SubRoutine != null)
            {
                m_SubRoutine.EndFrameUpdate(deltaTime);

                if (m_SubRoutine.IsDone)
                {
                    MoveNext();
                }
            }
            else
            {
                MoveNext();
            }
        }
    }

    /// <summary>
    /// Base for wait conditions; subclasses override only the hook whose timing they count and set
    /// IsDone there.
    /// </summary>
    public abstract class AbstractYieldInstruction
    {
        public bool IsDone { get; protected set; }

        public virtual void FixedUpdate(float fixedDeltaTime) { }
        public virtual void EndFrameUpdate(float deltaTime) { }
    }

    public class YieldForEndOfFrame : AbstractYieldInstruction
    {
        /// <summary>
        /// Starts at 1, so the wait ends on the first end-of-frame update after it was yielded.
        /// </summary>
        int m_Frames = 1;

        public override void EndFrameUpdate(float deltaTime)
        {
            if(--m_Frames <= 0)
                IsDone = true;
        }
    }

    public class YieldForFixedUpdate : AbstractYieldInstruction
    {
        /// <summary>
        /// Starts at 1, so the wait ends on the first fixed step after it was yielded.
        /// </summary>
        int m_Frames = 1;

        public override void FixedUpdate(float fixedDeltaTime)
        {
            if(--m_Frames <= 0)
                IsDone = true;
        }
    }

    public class YieldForHttpRequest : AbstractYieldInstruction
    {
        private WWW m_Request;

        public YieldForHttpRequest(WWW request)
        {
            m_Request = request;
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
            // Polled on each fixed step, so the wait ends on the first fixed step after the WWW
            // request reports isDone.
            IsDone = m_Request.isDone;
        }
    }

    public class YieldForSeconds : AbstractYieldInstruction
    {
        private float m_Seconds;

        public YieldForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
            // Counts down only in fixed steps; a zero or negative duration ends on the first one.
            m_Seconds -= fixedDeltaTime;

            if(m_Seconds <= 0)
                IsDone = true;
        }
    }
}
