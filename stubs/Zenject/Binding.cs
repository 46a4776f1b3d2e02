// Stand-in for Zenject's binding syntax (Bind<T>() ... To/From.../As.../NonLazy): records how a contract
// type is answered, for DiContainer to resolve.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal enum BindingSource
    {
        New,
        Instance,
        ComponentInHierarchy
    }

    internal enum BindingScope
    {
        Unset,
        Transient,
        Single,
        Cached
    }

    internal sealed partial class Binding
    {
        public readonly DiContainer Container;
        public readonly List<Type> ContractTypes = new List<Type>();
        public Type ConcreteType;
        public object Id;
        public BindingSource Source = BindingSource.New;
        public BindingScope Scope = BindingScope.Unset;
        public object Instance;
        public bool IncludeInactive = true;
        public bool NonLazy;
        public object[] Arguments;

        private bool m_HasCached;
        private object m_Cached;
        private bool m_Resolving;

        public Binding(DiContainer container)
        {
            Container = container;
        }

        public bool Matches(Type contract, object id)
        {
            return Equals(Id, id) && ContractTypes.Contains(contract);
        }

        /// <summary>The object this binding answers for the given contract.</summary>
        public object GetInstance(Type contract)
        {
            if (Source == BindingSource.Instance) return Instance;
            Type concrete = ConcreteType ?? contract;
            bool cache = Scope == BindingScope.Single || Scope == BindingScope.Cached;
            if (cache && m_HasCached) return m_Cached;
            if (Scope == BindingScope.Single && Source == BindingSource.New)
            {
                object shared;
                if (Container.TryGetSingleton(concrete, out shared))
                {
                    m_Cached = shared;
                    m_HasCached = true;
                    return shared;
                }
            }
            if (m_Resolving) throw new ZenjectException("Found circular dependency when creating type '" + concrete + "'");
            m_Resolving = true;
            object result;
            try
            {
                result = Source == BindingSource.ComponentInHierarchy
                    ? Container.FindComponentInHierarchy(concrete, IncludeInactive)
                    : Container.InstantiateExplicit(concrete, Arguments);
            }
            finally
            {
                m_Resolving = false;
            }
            if (cache)
            {
                m_Cached = result;
                m_HasCached = true;
                if (Scope == BindingScope.Single && Source == BindingSource.New) Container.SetSingleton(concrete, result);
            }
            return result;
        }

        public override string ToString()
        {
            return string.Join(", ", ContractTypes.ConvertAll(t => t.Name)) + (Id != null ? " (Id " + Id + ")" : string.Empty);
        }
    }

    /// <summary>The fluent binder Bind(...) returns. Every call narrows the same binding and returns the binder.</summary>
    public partial class ConcreteBinder
    {
        internal readonly Binding m_Binding;

        internal ConcreteBinder(Binding binding)
        {
            m_Binding = binding;
        }

        /// <summary>Answers with a new TConcrete (constructor injection) instead of the contract type.</summary>
        public ConcreteBinder To<TConcrete>()
        {
            return To(typeof(TConcrete));
        }

        public ConcreteBinder To(Type concreteType)
        {
            foreach (Type contract in m_Binding.ContractTypes)
            {
                if (!contract.IsAssignableFrom(concreteType))
                {
                    throw new ZenjectException("Invalid type given during bind command: expected " + contract + " to be assignable from " + concreteType);
                }
            }
            m_Binding.ConcreteType = concreteType;
            m_Binding.Source = BindingSource.New;
            return this;
        }

        public ConcreteBinder FromInstance(object instance)
        {
            if (instance != null)
            {
                foreach (Type contract in m_Binding.ContractTypes)
                {
                    if (!contract.IsInstanceOfType(instance))
                    {
                        throw new ZenjectException("Invalid type given during bind command: " + instance.GetType() + " is not a " + contract);
                    }
                }
            }
            m_Binding.Instance = instance;
            m_Binding.Source = BindingSource.Instance;
            return this;
        }

        /// <summary>Answers with the first component of the concrete type found in the context's scene.</summary>
        public ConcreteBinder FromComponentInHierarchy(bool includeInactive = true)
        {
            m_Binding.Source = BindingSource.ComponentInHierarchy;
            m_Binding.IncludeInactive = includeInactive;
            return this;
        }
    }

    public partial class ConcreteBinder<TContract> : ConcreteBinder
    {
        internal ConcreteBinder(Binding binding) : base(binding)
        {
        }

        public ConcreteBinder FromInstance(TContract instance)
        {
            return base.FromInstance(instance);
        }
    }
}
