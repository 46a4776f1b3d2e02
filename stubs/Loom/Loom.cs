// Stand-in for the Loom thread helper: RunAsync runs work on a thread of its own, QueueOnMainThread
// runs an action on the main thread at the next frame of UnityEngine.PlayerLoop. Frames here take no
// real time, so a frame waits up to its own length of real time for running work, as a device's would.
using System;
using System.Collections.Generic;
using System.Threading;

public static partial class Loom
{
    private static readonly List<Action> s_Queued = new List<Action>();

    private static int s_Running;

    static Loom()
    {
        UnityEngine.PlayerLoop.FrameUpdate += RunQueued;
    }

    public static void RunAsync(Action action)
    {
        Interlocked.Increment(ref s_Running);
        new Thread(() =>
        {
            try { action(); }
            finally { Interlocked.Decrement(ref s_Running); }
        }) { IsBackground = true }.Start();
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (s_Queued)
        {
            s_Queued.Add(action);
        }
    }

    private static void RunQueued()
    {
        SpinWait.SpinUntil(() => Volatile.Read(ref s_Running) == 0, (int)(UnityEngine.PlayerLoop.FrameStep * 1000));
        Action[] actions;
        lock (s_Queued)
        {
            actions = s_Queued.ToArray();
            s_Queued.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
