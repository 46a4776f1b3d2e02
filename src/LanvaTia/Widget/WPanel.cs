/*
 * A UIWidget that holds other widgets and offers events for additions and removals; its awake,
 * start, update and skin hooks are empty, so it does nothing of its own on them.
 */
namespace LanvaTia.Widget
{
    /// <summary>
    /// A widget that holds other widgets.
    /// </summary>
    public class WPanel : UIWidget
    {
        public delegate void WidgetChanged(WPanel src, UIWidget aWidget);

        public event WidgetChanged OnWidgetAdded;

        public event WidgetChanged OnWidgetRemoved;

        internal override void OnWidgetAwake()
        {
        }

        internal override void OnWidgetStart()
        {
        }

        internal override void UpdateWidget()
        {
        }

        internal override void UpdateWidgetSkin(WidgetSkin aWidgetSkin)
        {
        }
    }
}
