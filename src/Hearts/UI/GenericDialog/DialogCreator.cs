using UnityEngine;
using LanvaTia.App.Core.Handles;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.Widget;

namespace Hearts.UI.GenericDialog
{
    /// <summary>
    /// Makes dialog windows as copies of the generic dialog global window. The template is looked
    /// up again after ClearPrefab, e.g. once the bundles it came from were reloaded.
    /// </summary>
    public class DialogCreator
    {
        GlobalWindowManager m_GlobalWindowManager;

        UIWindow m_Prefab;

        public DialogCreator(GlobalWindowManager globalWindowManager)
        {
            m_GlobalWindowManager = globalWindowManager;
        }

        public UIWindow Create()
        {
            if (m_Prefab == null)
            {
                m_Prefab = m_GlobalWindowManager.GetGlobalWindow(GlobalWindowHandles.GenericDialog);
            }
            UIWindow window = Object.Instantiate(m_Prefab);
            window.name = m_Prefab.name;
            return window;
        }

        public void ClearPrefab()
        {
            m_Prefab = null;
        }
    }
}
