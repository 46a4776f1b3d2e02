// Stand-in for PlayMaker's CallMethod action (HutongGames.PlayMaker.Actions.CallMethod): on entering its state it calls
// a method without arguments (private ones too, as the editor lists them) on a behaviour, then finishes.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public partial class CallMethod : FsmStateAction
    {
        public MonoBehaviour behaviour;

        public string methodName;

        public CallMethod()
        {
        }

        public CallMethod(MonoBehaviour behaviour, string methodName)
        {
            this.behaviour = behaviour;
            this.methodName = methodName;
        }

        public override void OnEnter()
        {
            MethodInfo method = null;
            for (Type t = behaviour.GetType(); method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            if (method == null) throw new MissingMethodException(behaviour.GetType().Name, methodName);
            method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            Finish();
        }
    }
}
