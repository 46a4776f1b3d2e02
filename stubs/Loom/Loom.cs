// Stand-in for the Loom thread helper: RunAsync runs work on a pool thread, QueueOnMainThread runs
// an action on the main thread at the next frame of UnityEngine.PlayerLoop.
using System;
using System.Collections.Generic;
using System.Threading;

public static partial class Loom
{
    private static readonly List<Action> s_Queued = new List<Action>();

    static Loom()
    {
        UnityEngine.PlayerLoop.FrameUpdate += RunQueued;
    }

    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(_ => action());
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
