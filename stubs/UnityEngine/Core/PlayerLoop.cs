// Stand-in only (no Unity counterpart under this name): the frame driver that a host program calls in place of
// the Unity player. One Frame() = scene loads, Starts, FixedUpdate, Update, Invokes, coroutines, FrameUpdate
// (tweens), LateUpdate, end-of-frame coroutines, destruction; then simulated time moves on by FrameStep.
using System;

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        private static bool s_InFrame;

        // Simulated seconds per frame (unscaled).
        public static float FrameStep { get; set; } = 1f / 30f;

        // Raised once per frame after the coroutines and before LateUpdate; stand-ins such as DOTween advance here.
        public static event Action FrameUpdate;

        // Raised by Reset() after every object is gone, so other stand-ins can drop their state.
        public static event Action AfterReset;

        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("PlayerLoop.Frame() called from inside a frame");
            s_InFrame = true;
            try
            {
                SceneManagement.SceneManager.ProcessPendingLoads();
                Lifecycle.FlushDestroys();
                Lifecycle.RunStarts();
                RunFixedSteps();
                Lifecycle.RunMessage("Update");
                Lifecycle.RunInvokes();
                Lifecycle.StepCoroutines(Coroutine.Phase.Update);
                RaiseFrameUpdate();
                Lifecycle.RunMessage("LateUpdate");
                Lifecycle.StepCoroutines(Coroutine.Phase.EndOfFrame);
                Lifecycle.FlushDestroys();
            }
            finally
            {
                Time.s_InFixedTimeStep = false;
                s_InFrame = false;
                Time.Advance(FrameStep);
            }
        }

        // Fixed steps catch up with simulated time, as many per frame as fixedDeltaTime asks for.
        private static void RunFixedSteps()
        {
            double step = Math.Max(Time.fixedDeltaTime, 1e-4f);
            Time.s_InFixedTimeStep = true;
            try
            {
                for (int i = 0; i < 100 && Time.s_FixedTime <= Time.s_Time + 1e-9; i++)
                {
                    Lifecycle.RunMessage("FixedUpdate");
                    Lifecycle.StepCoroutines(Coroutine.Phase.Fixed);
                    Time.s_FixedTime += step;
                }
            }
            finally
            {
                Time.s_InFixedTimeStep = false;
            }
        }

        private static void RaiseFrameUpdate()
        {
            Action handlers = FrameUpdate;
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try { ((Action)a)(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Builds objects with their Awake/OnEnable held back until build returns, then wakes them in
        // [DefaultExecutionOrder] order, as a scene load does.
        public static void Build(Action build) { Lifecycle.Build(build); }

        // Destroys every object, forgets scenes, coroutines and pending work, and sets time back to zero (for tests).
        public static void Reset()
        {
            s_InFrame = false;
            Lifecycle.ResetAll();
            SceneManagement.SceneManager.ResetState();
            Time.ResetState();
            PlayerPrefs.ResetCache();
            Application.ResetState();
            AssetBundle.ResetState();
            Resources.ResetState();
            Action handlers = AfterReset;
            if (handlers != null)
            {
                foreach (Action a in handlers.GetInvocationList())
                {
                    try { ((Action)a)(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
