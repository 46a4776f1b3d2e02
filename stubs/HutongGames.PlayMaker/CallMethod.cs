// Stand-in for PlayMaker's CallMethod action (HutongGames.PlayMaker.Actions.CallMethod): on entering its state it calls
// a method (private ones too, as the editor lists them) with the given parameters on a behaviour, stores its result
// if asked, then finishes. Also PlayMaker's BoolTest action: sends isTrue or isFalse by a bool variable.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public partial class CallMethod : FsmStateAction
    {
        public MonoBehaviour behaviour;

        public string methodName;

        public object[] parameters = new object[0];

        public NamedVariable storeResult;

        public CallMethod()
        {
        }

        public CallMethod(MonoBehaviour behaviour, string methodName, params object[] parameters)
        {
            this.behaviour = behaviour;
            this.methodName = methodName;
            this.parameters = parameters;
        }

        public override void OnEnter()
        {
            MethodInfo method = null;
            for (Type t = behaviour.GetType(); method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Array.ConvertAll(parameters, p => p.GetType()), null);
            }
            if (method == null) throw new MissingMethodException(behaviour.GetType().Name, methodName);
            object result = method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            if (storeResult != null) storeResult.RawValue = result;
            Finish();
        }
    }

    public partial class BoolTest : FsmStateAction
    {
        public FsmBool boolVariable;

        public FsmEvent isTrue;

        public FsmEvent isFalse;

        public override void OnEnter()
        {
            Fsm.Event(boolVariable.Value ? isTrue : isFalse);
            Finish();
        }
    }
}
