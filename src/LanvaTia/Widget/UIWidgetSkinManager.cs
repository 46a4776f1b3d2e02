using UnityEngine;
using LanvaTia.App.Core;

namespace LanvaTia.Widget
{
    /// <summary>
    /// Game system that holds the skin widgets fall back to.
    /// </summary>
    public class UIWidgetSkinManager : AbstractGameSystem
    {
        [SerializeField]
        private WidgetSkin m_DefaultWidgetSkin;

        public WidgetSkin defaultWidgetSkin
        {
            get { return m_DefaultWidgetSkin; }
        }
    }
}
