// Stand-in for Zenject's [Inject]/[InjectOptional] attributes, ZenjectException and IInitializable.
using System;

namespace Zenject
{
    /// <summary>
    /// Marks a field, property, method (called after the fields are filled), constructor or parameter that the
    /// container fills. Id picks a binding made WithId; Optional leaves the member as it is when nothing is bound.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method
        | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public partial class InjectAttribute : Attribute
    {
        public object Id { get; set; }

        public bool Optional { get; set; }
    }

    public partial class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    /// <summary>Bound objects with this interface get Initialize() once their context has installed everything.</summary>
    public partial interface IInitializable
    {
        void Initialize();
    }
}
