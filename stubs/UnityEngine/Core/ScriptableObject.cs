// Stand-in for UnityEngine.ScriptableObject: a data object made with CreateInstance (Awake and OnEnable run then).
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            Lifecycle.RegisterScriptableObject(this);
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = null;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type candidate in SafeTypes(a))
                {
                    if ((candidate.Name == className || candidate.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(candidate))
                    {
                        t = candidate;
                        break;
                    }
                }
                if (t != null) break;
            }
            if (t == null)
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(t);
        }

        private static Type[] SafeTypes(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Lifecycle.CallMessage(so, "Awake");
            Lifecycle.CallMessage(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
