// Stand-in for Zenject's installers: MonoInstaller and ScriptableObjectInstaller(<T>), whose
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
}
