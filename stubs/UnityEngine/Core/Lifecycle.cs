// Stand-in engine internals (no Unity counterpart): the object registry, component life cycle
// (Awake/OnEnable/Start/OnDisable/OnDestroy), messages by name, deferred destruction and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static partial class Lifecycle
    {
        internal sealed class PendingInvoke
        {
            public string MethodName;
            public double Time;
            public float RepeatRate;
        }

        private struct PendingDestroy
        {
            public Object Target;
            public double Time;
        }

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_MessageCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, int> s_ExecutionOrder = new Dictionary<Type, int>();
        internal static int s_BuildDepth;

        // ---------------------------------------------------------------- registry

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Scene = SceneManager.SceneForNewObjects();
            s_GameObjects.Add(go);
        }

        internal static void RegisterScriptableObject(ScriptableObject so) { s_ScriptableObjects.Add(so); }

        internal static GameObject[] AllGameObjects()
        {
            return s_GameObjects.Where(g => !g.m_Destroyed && !g.m_Scene.IsAsset).ToArray();
        }

        internal static List<GameObject> RootsOf(SceneData scene)
        {
            return s_GameObjects.Where(g => !g.m_Destroyed && g.m_Scene == scene && g.m_Transform.m_Parent == null).ToList();
        }

        internal static void SetSceneRecursive(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            foreach (Transform c in go.m_Transform.m_Children) SetSceneRecursive(c.gameObject, scene);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject go in AllGameObjects())
                {
                    if (includeInactive || go.activeInHierarchy) yield return go;
                }
                yield break;
            }
            foreach (GameObject go in AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
            {
                if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
            }
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (go.m_Destroyed) yield break;
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                foreach (Component c in ComponentsInChildren(child.gameObject, type, includeInactive)) yield return c;
            }
        }

        internal static IEnumerable<Component> ComponentsInParent(GameObject go, Type type, bool includeInactive)
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                GameObject g = t.gameObject;
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        // ---------------------------------------------------------------- components

        internal static void AttachComponent(GameObject go, Component comp)
        {
            comp.m_GameObject = go;
            go.m_Components.Add(comp);
            if (comp is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t == null || t.IsAssignableFrom(type) || go.GetComponent(t) != null) continue;
                    if (t.IsAbstract) continue;
                    AddComponent(go, t);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                Transform replacement = (Transform)Activator.CreateInstance(type, true);
                Transform old = go.m_Transform;
                old.CopyInto(replacement);
                replacement.m_GameObject = go;
                int index = go.m_Components.IndexOf(old);
                go.m_Components[index] = replacement;
                go.m_Transform = replacement;
                old.m_Destroyed = true;
                return replacement;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            Component comp = (Component)Activator.CreateInstance(type, true);
            AttachComponent(go, comp);
            if (comp is MonoBehaviour mb && s_BuildDepth == 0 && go.activeInHierarchy)
            {
                AwakeAndEnable(mb);
            }
            return comp;
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            RefreshEnabled(mb);
        }

        // Brings the callbacks of a GameObject subtree in line with its active state.
        internal static void RefreshActive(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour mb)) continue;
                if (active && !mb.m_Awoken)
                {
                    if (s_BuildDepth > 0) continue;
                    mb.m_Awoken = true;
                    CallMessage(mb, "Awake");
                }
                if (!active)
                {
                    foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
                }
                RefreshEnabled(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject != null) RefreshActive(child.m_GameObject);
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            bool should = !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
            if (should && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                if (!mb.m_Started) mb.m_StartPending = true;
                CallMessage(mb, "OnEnable");
            }
            else if (!should && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                CallMessage(mb, "OnDisable");
            }
        }

        // Runs build with Awake/OnEnable held back, then wakes everything it made in script execution order.
        internal static void Build(Action build)
        {
            s_BuildDepth++;
            try
            {
                build();
            }
            finally
            {
                s_BuildDepth--;
            }
            if (s_BuildDepth > 0) return;
            List<MonoBehaviour> sleeping = s_Behaviours
                .Where(mb => !mb.m_Destroyed && !mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
                .ToList();
            foreach (MonoBehaviour mb in sleeping.OrderBy(m => ExecutionOrder(m.GetType())))
            {
                if (mb.m_Destroyed || mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
                AwakeAndEnable(mb);
            }
        }

        internal static int ExecutionOrder(Type t)
        {
            int order;
            if (!s_ExecutionOrder.TryGetValue(t, out order))
            {
                DefaultExecutionOrder attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                // Only the DefaultExecutionOrder attribute sets the order here, with 0 when it is
                // absent, and each type's result is cached; Unity also takes the order set in the
                // project's Script Execution Order settings.
                order = attr != null ? attr.order : 0;
                s_ExecutionOrder[t] = order;
            }
            return order;
        }

        // ---------------------------------------------------------------- messages by name

        internal static MethodInfo FindMessage(Type type, string name, int maxParams)
        {
            var key = (type, name, maxParams);
            MethodInfo found;
            if (s_MessageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n > maxParams) continue;
                    if (found == null || n > found.GetParameters().Length) found = mi;
                }
                if (found != null) break;
            }
            s_MessageCache[key] = found;
            return found;
        }

        internal static bool CallMessage(Object target, string name)
        {
            MethodInfo mi = FindMessage(target.GetType(), name, 0);
            if (mi == null) return false;
            Invoke(target, mi, null);
            return true;
        }

        internal static object Invoke(Object target, MethodInfo mi, object arg)
        {
            object result = null;
            try
            {
                object[] args = mi.GetParameters().Length == 0 ? null : new[] { arg };
                result = mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
            // Any message method that returns an IEnumerator is started as a coroutine here, Awake
            // and Update included, whereas Unity does this only for some messages such as Start.
            if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed)
            {
                return mb.StartCoroutine(routine);
            }
            return result;
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo mi = FindMessage(c.GetType(), methodName, 1);
                if (mi == null) continue;
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) continue;
                received = true;
                Invoke(c, mi, value);
            }
            return received;
        }

        internal static bool BroadcastTo(GameObject go, string methodName, object value)
        {
            bool received = SendMessageTo(go, methodName, value);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                received |= BroadcastTo(child.gameObject, methodName, value);
            }
            return received;
        }

        // ---------------------------------------------------------------- frame phases

        private static MonoBehaviour[] OrderedBehaviours()
        {
            return s_Behaviours.ToArray().OrderBy(m => ExecutionOrder(m.GetType())).ToArray();
        }

        internal static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                MonoBehaviour[] pending = OrderedBehaviours().Where(m => m.m_StartPending).ToArray();
                bool any = false;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.m_Destroyed || !mb.m_StartPending || !mb.m_EnableCalled) continue;
                    mb.m_StartPending = false;
                    mb.m_Started = true;
                    any = true;
                    CallMessage(mb, "Start");
                }
                if (!any) return;
            }
        }

        internal static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in OrderedBehaviours())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnableCalled) continue;
                if (FindMessage(mb.GetType(), message, 0) == null) continue;
                CallMessage(mb, message);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float repeatRate)
        {
            mb.m_Invokes.Add(new PendingInvoke
            {
                MethodName = methodName,
                Time = UnityEngine.Time.s_Time + Math.Max(0f, time),
                RepeatRate = repeatRate
            });
        }

        internal static void RunInvokes()
        {
            double now = UnityEngine.Time.s_Time;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Invokes.Count == 0 || !mb.m_GameObject.activeInHierarchy) continue;
                foreach (PendingInvoke inv in mb.m_Invokes.ToArray())
                {
                    if (inv.Time > now + 1e-9 || !mb.m_Invokes.Contains(inv)) continue;
                    if (inv.RepeatRate > 0f) inv.Time += inv.RepeatRate;
                    else mb.m_Invokes.Remove(inv);
                    MethodInfo mi = FindMessage(mb.GetType(), inv.MethodName, 0);
                    if (mi == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.MethodName + " couldn't be called.");
                        continue;
                    }
                    Invoke(mb, mi, null);
                    if (mb.m_Destroyed) break;
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static int s_UpdateSerial;
        internal static int s_EndOfFrameSerial;
        internal static int s_FixedSerial;

        internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }
        internal static void RemoveCoroutine(Coroutine c) { s_Coroutines.Remove(c); }

        internal static void StepCoroutines(Coroutine.Phase phase)
        {
            switch (phase)
            {
                case Coroutine.Phase.Update: s_UpdateSerial++; break;
                case Coroutine.Phase.EndOfFrame: s_EndOfFrameSerial++; break;
                case Coroutine.Phase.Fixed: s_FixedSerial++; break;
            }
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.IsDue(phase)) c.Step();
            }
        }

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new PendingDestroy { Target = obj, Time = UnityEngine.Time.s_Time + Math.Max(0f, delay) });
        }

        internal static void FlushDestroys()
        {
            double now = UnityEngine.Time.s_Time;
            for (int guard = 0; guard < 100; guard++)
            {
                List<PendingDestroy> due = s_PendingDestroys.Where(p => p.Time <= now + 1e-9).ToList();
                if (due.Count == 0) return;
                s_PendingDestroys.RemoveAll(p => p.Time <= now + 1e-9);
                foreach (PendingDestroy p in due) DestroyNow(p.Target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.m_DestroyPending) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    if (t.m_GameObject != null && t.m_GameObject.m_Transform == t)
                    {
                        Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                        return;
                    }
                    t.m_Destroyed = true;
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    so.m_DestroyPending = true;
                    CallMessage(so, "OnDisable");
                    CallMessage(so, "OnDestroy");
                    s_ScriptableObjects.Remove(so);
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CollectSubtree(child.gameObject, into);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectSubtree(go, all);
            foreach (GameObject g in all) g.m_DestroyPending = true;
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    c.m_DestroyPending = true;
                    if (c is MonoBehaviour mb)
                    {
                        StopBehaviour(mb);
                        if (mb.m_EnableCalled)
                        {
                            mb.m_EnableCalled = false;
                            CallMessage(mb, "OnDisable");
                        }
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken) CallMessage(mb, "OnDestroy");
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
                }
                g.m_Destroyed = true;
                s_GameObjects.Remove(g);
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
        }

        private static void DestroyComponent(Component c)
        {
            c.m_DestroyPending = true;
            if (c is MonoBehaviour mb)
            {
                StopBehaviour(mb);
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    CallMessage(mb, "OnDisable");
                }
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        private static void StopBehaviour(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
            mb.m_Invokes.Clear();
        }

        // ---------------------------------------------------------------- reset

        internal static void ResetAll()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            }
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_ScriptableObjects.Clear();
            s_PendingDestroys.Clear();
            s_Coroutines.Clear();
            s_BuildDepth = 0;
        }
    }
}
