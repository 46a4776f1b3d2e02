using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch input module that lets the card drag actions read the pointer of a touch and names the
/// object being dragged.
/// </summary>
public class HeartInput : TouchInputModule
{
    public static GameObject dragFocusObject;

    public bool PointerData(int id, out PointerEventData data, bool create)
    {
        return GetPointerData(id, out data, create);
    }

    public PointerEventData GetTouchPointer(Touch input, out bool pressed, out bool released)
    {
        return GetTouchPointerEventData(input, out pressed, out released);
    }
}
