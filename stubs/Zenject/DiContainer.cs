// Stand-in for Zenject's DiContainer: bindings (Bind/BindInstance...), resolving (with parent
// containers), injection of [Inject] fields, properties and methods of an object and of its base classes, and
// instantiation with constructor injection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public partial class DiContainer
    {
        private sealed class InjectMember
        {
            public FieldInfo Field;
            public PropertyInfo Property;
            public MethodInfo Method;
            public InjectAttribute Attribute;
        }

        private sealed class InjectInfo
        {
            public readonly List<InjectMember> Members = new List<InjectMember>();
            public readonly List<InjectMember> Methods = new List<InjectMember>();
        }

        private static readonly Dictionary<Type, InjectInfo> s_InjectInfos = new Dictionary<Type, InjectInfo>();

        [NonSerialized]
        private readonly DiContainer[] m_Parents;

        [NonSerialized]
        private readonly List<Binding> m_Bindings = new List<Binding>();

        [NonSerialized]
        private readonly Dictionary<Type, object> m_Singletons = new Dictionary<Type, object>();

        [NonSerialized]
        private readonly List<object> m_InjectQueue = new List<object>();

        [NonSerialized]
        private readonly HashSet<object> m_Initialized = new HashSet<object>(ReferenceEqualityComparer.Instance);

        [NonSerialized]
        private ZenjectSceneLoader m_SceneLoader;

        public DiContainer()
        {
            m_Parents = new DiContainer[0];
        }

        public DiContainer(IEnumerable<DiContainer> parentContainers)
        {
            m_Parents = parentContainers != null ? parentContainers.Where(p => p != null).ToArray() : new DiContainer[0];
        }

        public DiContainer[] ParentContainers
        {
            get { return (DiContainer[])m_Parents.Clone(); }
        }

        /// <summary>
        /// The scene whose objects this container's context injects (set by SceneContext); FromComponentInHierarchy
        /// looks there. Invalid for containers made in code: they look in every loaded scene.
        /// </summary>
        public Scene Scene { get; set; }

        // ------------------------------------------------------------------ binding

        public ConcreteBinder<TContract> Bind<TContract>()
        {
            return new ConcreteBinder<TContract>(AddBinding(new[] { typeof(TContract) }, null));
        }

        public ConcreteBinder Bind(params Type[] contractTypes)
        {
            if (contractTypes == null || contractTypes.Length == 0) throw new ZenjectException("Bind needs at least one type");
            return new ConcreteBinder(AddBinding(contractTypes, contractTypes.Length == 1 ? null : contractTypes[0]));
        }

        public ConcreteBinder BindInstance<TContract>(TContract instance)
        {
            return new ConcreteBinder<TContract>(AddBinding(new[] { typeof(TContract) }, null)).FromInstance(instance);
        }

        private Binding AddBinding(IEnumerable<Type> contracts, Type concrete)
        {
            Binding binding = new Binding(this);
            binding.ContractTypes.AddRange(contracts);
            binding.ConcreteType = concrete;
            m_Bindings.Add(binding);
            return binding;
        }

        /// <summary>Injects into the installer, then runs its InstallBindings on this container.</summary>
        public void Install(IInstaller installer)
        {
            Inject(installer);
            installer.InstallBindings();
        }

        /// <summary>
        /// What a context does once its installers ran: injects the queued objects, resolves NonLazy bindings, then
        /// calls Initialize() on the IInitializable objects bound in this container.
        /// </summary>
        public void ResolveRoots()
        {
            while (m_InjectQueue.Count > 0)
            {
                object o = m_InjectQueue[0];
                m_InjectQueue.RemoveAt(0);
                Inject(o);
            }
            foreach (Binding b in m_Bindings.ToArray())
            {
                if (!b.NonLazy) continue;
                foreach (Type contract in b.ContractTypes) b.GetInstance(contract);
            }
            // Initialize runs here, straight after the non-lazy bindings and in the order the
            // bindings were added. In Zenject, ResolveRoots only resolves the non-lazy bindings;
            // the context's kernel calls Initialize later, from its Start, in the order given by
            // execution-order bindings.
            foreach (Binding b in m_Bindings.ToArray())
            {
                if (!b.ContractTypes.Contains(typeof(IInitializable))) continue;
                IInitializable init = b.GetInstance(typeof(IInitializable)) as IInitializable;
                if (init == null || m_Initialized.Contains(init)) continue;
                m_Initialized.Add(init);
                init.Initialize();
            }
        }

        // ------------------------------------------------------------------ resolving

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contractType)
        {
            return ResolveId(contractType, null);
        }

        public object ResolveId(Type contractType, object identifier)
        {
            object result;
            if (!TryResolveInternal(contractType, identifier, out result))
            {
                throw new ZenjectException("Unable to resolve '" + Describe(contractType, identifier) + "'");
            }
            return result;
        }

        private void CollectAll(Type contractType, object identifier, List<object> into, HashSet<DiContainer> seen)
        {
            if (!seen.Add(this)) return;
            foreach (Binding b in m_Bindings.ToArray())
            {
                if (b.Matches(contractType, identifier)) into.Add(b.GetInstance(contractType));
            }
            foreach (DiContainer p in m_Parents) p.CollectAll(contractType, identifier, into, seen);
        }

        // The bindings of the nearest container (this one, then the parents) that has any for the type.
        private List<Binding> FindBindings(Type contractType, object identifier)
        {
            List<Binding> local = m_Bindings.Where(b => b.Matches(contractType, identifier)).ToList();
            if (local.Count > 0) return local;
            foreach (DiContainer p in m_Parents)
            {
                List<Binding> found = p.FindBindings(contractType, identifier);
                if (found.Count > 0) return found;
            }
            return local;
        }

        private bool TryResolveInternal(Type contractType, object identifier, out object result)
        {
            List<Binding> bindings = FindBindings(contractType, identifier);
            if (bindings.Count > 1)
            {
                throw new ZenjectException("Found multiple matches when only one was expected for type '" + Describe(contractType, identifier) + "'");
            }
            if (bindings.Count == 1)
            {
                result = bindings[0].GetInstance(contractType);
                return true;
            }
            if (identifier == null)
            {
                if (contractType == typeof(DiContainer))
                {
                    result = this;
                    return true;
                }
                if (contractType == typeof(ZenjectSceneLoader))
                {
                    if (m_SceneLoader == null) m_SceneLoader = new ZenjectSceneLoader(this);
                    result = m_SceneLoader;
                    return true;
                }
            }
            Type element = ListElementType(contractType);
            if (element != null)
            {
                List<object> all = new List<object>();
                CollectAll(element, identifier, all, new HashSet<DiContainer>());
                result = MakeCollection(contractType, element, all);
                return true;
            }
            result = null;
            return false;
        }

        private static Type ListElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (!type.IsGenericType) return null;
            Type def = type.GetGenericTypeDefinition();
            if (def == typeof(List<>) || def == typeof(IList<>) || def == typeof(IEnumerable<>)
                || def == typeof(IReadOnlyList<>) || def == typeof(ICollection<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static object MakeCollection(Type collectionType, Type element, List<object> items)
        {
            if (collectionType.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (object o in items) list.Add(o);
            return list;
        }

        private static string Describe(Type type, object identifier)
        {
            return type.FullName + (identifier != null ? "' with ID '" + identifier : string.Empty);
        }

        internal bool TryGetSingleton(Type concrete, out object instance)
        {
            return m_Singletons.TryGetValue(concrete, out instance);
        }

        internal void SetSingleton(Type concrete, object instance)
        {
            m_Singletons[concrete] = instance;
        }

        internal object FindComponentInHierarchy(Type type, bool includeInactive)
        {
            if (Scene.IsValid())
            {
                foreach (GameObject root in Scene.GetRootGameObjects())
                {
                    Component c = root.GetComponentInChildren(type, includeInactive);
                    if (c != null) return c;
                }
            }
            else
            {
                UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(type, includeInactive);
                if (found != null) return found;
            }
            throw new ZenjectException("Could not find component of type '" + type + "' in the hierarchy of the context");
        }

        // ------------------------------------------------------------------ injecting

        public void Inject(object injectable)
        {
            Inject(injectable, null);
        }

        /// <summary>
        /// Fills the object's [Inject] fields and properties, base classes first (private ones too), then calls its
        /// [Inject] methods, base classes first. extraArgs are used before bindings, matched by type.
        /// </summary>
        public void Inject(object injectable, IEnumerable<object> extraArgs)
        {
            if (injectable == null) throw new ArgumentNullException("injectable");
            object[] extras = extraArgs != null ? extraArgs.ToArray() : new object[0];
            InjectInfo info = GetInjectInfo(injectable.GetType());
            foreach (InjectMember m in info.Members)
            {
                Type type = m.Field != null ? m.Field.FieldType : m.Property.PropertyType;
                object value;
                if (!ResolveMember(type, m.Attribute, extras, injectable, out value)) continue;
                if (m.Field != null)
                {
                    m.Field.SetValue(injectable, value);
                }
                else
                {
                    MethodInfo setter = m.Property.GetSetMethod(true);
                    if (setter != null)
                    {
                        setter.Invoke(injectable, new[] { value });
                    }
                    else
                    {
                        FieldInfo backing = m.Property.DeclaringType.GetField("<" + m.Property.Name + ">k__BackingField",
                            BindingFlags.Instance | BindingFlags.NonPublic);
                        if (backing == null) throw new ZenjectException("Property '" + m.Property.Name + "' of " + injectable.GetType() + " has no setter to inject");
                        backing.SetValue(injectable, value);
                    }
                }
            }
            foreach (InjectMember m in info.Methods)
            {
                ParameterInfo[] ps = m.Method.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = ResolveParameter(ps[i], extras, injectable);
                m.Method.Invoke(injectable, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        /// <summary>Injects every MonoBehaviour of the GameObject and of its children (inactive ones too).</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb != null) Inject(mb);
            }
        }

        private bool ResolveMember(Type type, InjectAttribute attribute, object[] extras, object target, out object value)
        {
            foreach (object extra in extras)
            {
                if (extra != null && type.IsInstanceOfType(extra))
                {
                    value = extra;
                    return true;
                }
            }
            if (TryResolveInternal(type, attribute.Id, out value)) return true;
            if (attribute.Optional) return false;
            throw new ZenjectException("Unable to resolve '" + Describe(type, attribute.Id) + "' while injecting into '" + target.GetType() + "'");
        }

        private object ResolveParameter(ParameterInfo parameter, object[] extras, object target)
        {
            InjectAttribute attribute = parameter.GetCustomAttribute<InjectAttribute>(true) ?? new InjectAttribute();
            if (parameter.HasDefaultValue) attribute = new InjectAttribute { Id = attribute.Id, Optional = true };
            object value;
            if (ResolveMember(parameter.ParameterType, attribute, extras, target ?? parameter.Member.DeclaringType, out value)) return value;
            if (parameter.HasDefaultValue) return parameter.DefaultValue;
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        private static InjectInfo GetInjectInfo(Type type)
        {
            lock (s_InjectInfos)
            {
                InjectInfo info;
                if (s_InjectInfos.TryGetValue(type, out info)) return info;
                info = new InjectInfo();
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Add(t);
                chain.Reverse();
                HashSet<MethodInfo> seenMethods = new HashSet<MethodInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        InjectAttribute a = f.GetCustomAttribute<InjectAttribute>(true);
                        if (a != null) info.Members.Add(new InjectMember { Field = f, Attribute = a });
                    }
                    foreach (PropertyInfo p in t.GetProperties(flags))
                    {
                        InjectAttribute a = p.GetCustomAttribute<InjectAttribute>(true);
                        if (a != null) info.Members.Add(new InjectMember { Property = p, Attribute = a });
                    }
                }
                foreach (Type t in chain)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.IsGenericMethodDefinition) continue;
                        InjectAttribute a = m.GetCustomAttribute<InjectAttribute>(true);
                        if (a == null) continue;
                        // A method overridden lower down is called once, through the most derived override.
                        if (!seenMethods.Add(m.GetBaseDefinition())) continue;
                        info.Methods.Add(new InjectMember { Method = m, Attribute = a });
                    }
                }
                s_InjectInfos[type] = info;
                return info;
            }
        }

        // ------------------------------------------------------------------ instantiating

        internal object InstantiateExplicit(Type concreteType, object[] extraArgs)
        {
            object[] extras = extraArgs ?? new object[0];
            if (concreteType.IsAbstract || concreteType.IsInterface)
            {
                throw new ZenjectException("Cannot instantiate abstract type '" + concreteType + "': bind it To<> a concrete type or FromInstance");
            }
            if (typeof(Component).IsAssignableFrom(concreteType))
            {
                throw new ZenjectException("Cannot create component '" + concreteType + "' with new: use FromInstance, FromComponentInHierarchy or InstantiateComponent");
            }
            object instance;
            if (typeof(ScriptableObject).IsAssignableFrom(concreteType))
            {
                instance = ScriptableObject.CreateInstance(concreteType);
            }
            else
            {
                ConstructorInfo ctor = ChooseConstructor(concreteType);
                if (ctor == null)
                {
                    instance = Activator.CreateInstance(concreteType, true);
                }
                else
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    object[] args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) args[i] = ResolveParameter(ps[i], extras, null);
                    instance = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            Inject(instance, extras);
            return instance;
        }

        // The [Inject] constructor, else the only public one, else the public one with the fewest parameters.
        private static ConstructorInfo ChooseConstructor(Type type)
        {
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true));
            if (marked != null) return marked;
            ConstructorInfo[] pub = all.Where(c => c.IsPublic).ToArray();
            if (pub.Length == 0) return null;
            return pub.OrderBy(c => c.GetParameters().Length).First();
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            return InstantiatePrefab(prefab, (Transform)null);
        }

        /// <summary>
        /// Clones the prefab (a GameObject or a component's GameObject) and injects the clone's MonoBehaviours
        /// before their Awake runs.
        /// </summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform)
        {
            return InstantiatePrefabInternal(prefab, parentTransform, null);
        }

        private GameObject InstantiatePrefabInternal(UnityEngine.Object prefab, Transform parentTransform,
            Func<GameObject, KeyValuePair<Component, object[]>> mainComponent)
        {
            GameObject source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("InstantiatePrefab needs a GameObject or a component");
            bool wasActive = source.activeSelf;
            // The clone is made inactive, injected, then activated, so that its Awake sees the injected members.
            if (wasActive) source.SetActive(false);
            GameObject clone;
            try
            {
                clone = (GameObject)UnityEngine.Object.Instantiate(source, parentTransform);
            }
            finally
            {
                if (wasActive) source.SetActive(true);
            }
            KeyValuePair<Component, object[]> main = mainComponent != null ? mainComponent(clone) : default(KeyValuePair<Component, object[]>);
            foreach (MonoBehaviour mb in clone.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb == null) continue;
                if (ReferenceEquals(mb, main.Key)) Inject(mb, main.Value);
                else Inject(mb);
            }
            if (wasActive) clone.SetActive(true);
            return clone;
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            return (T)InstantiateComponent(typeof(T), gameObject, null);
        }

        public T InstantiateComponent<T>(GameObject gameObject, IEnumerable<object> extraArgs) where T : Component
        {
            return (T)InstantiateComponent(typeof(T), gameObject, extraArgs);
        }

        /// <summary>Adds the component to the GameObject and injects it.</summary>
        public Component InstantiateComponent(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs = null)
        {
            Component c = gameObject.AddComponent(componentType);
            if (c != null) Inject(c, extraArgs);
            return c;
        }
    }
}
