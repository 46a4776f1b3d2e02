using UnityEngine;

namespace LanvaTia.Widget
{
    /// <summary>
    /// The look a window gives to its widgets.
    /// </summary>
    [CreateAssetMenu(fileName = "WidgetSkin", menuName = "Widget/WidgetSkin")]
    public class WidgetSkin : ScriptableObject
    {
    }
}
