// Stand-in for Zenject's installers: MonoInstaller, ScriptableObjectInstaller(<T>) and Installer(<T>), whose
// InstallBindings adds bindings to the Container they are installed into.
using System;
using UnityEngine;

namespace Zenject
{
    public partial interface IInstaller
    {
        void InstallBindings();
    }

    /// <summary>An installer on a scene object; SceneContext (or DiContainer.Install) runs it.</summary>
    public partial class MonoInstaller : MonoBehaviour, IInstaller
    {
        [NonSerialized]
        private DiContainer m_Container;

        [Inject]
        protected DiContainer Container
        {
            get { return m_Container; }
            set { m_Container = value; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    /// <summary>An installer asset; SceneContext/ProjectContext (or DiContainer.Install) runs it.</summary>
    public partial class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [NonSerialized]
        private DiContainer m_Container;

        [Inject]
        protected DiContainer Container
        {
            get { return m_Container; }
            set { m_Container = value; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    public partial class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
        where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }

    /// <summary>A plain installer, made by the container (DiContainer.Install&lt;T&gt;() or Installer&lt;T&gt;.Install).</summary>
    public abstract partial class Installer : IInstaller
    {
        [NonSerialized]
        private DiContainer m_Container;

        [Inject]
        protected DiContainer Container
        {
            get { return m_Container; }
            set { m_Container = value; }
        }

        public abstract void InstallBindings();
    }

    public abstract partial class Installer<TDerived> : Installer
        where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }
}
