using System.Collections;

namespace LanvaTia.App.Core.Bootstrapping
{
    /// <summary>
    /// The work of one bootstrap node: set up once, then processed (again on each retry).
    /// </summary>
    public interface IBootstrapLoader
    {
        void OnInitialize();

        IEnumerator ProcessNode();

        float GetProgress();
    }
}
