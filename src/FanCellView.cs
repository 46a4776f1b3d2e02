/*
 * Holds one card view under an anchor; CreateView spawns the prefab at the origin and attaches it
 * keeping local values, while SetView lets callers choose.
 */
using UnityEngine;

public class FanCellView : MonoBehaviour
{
    public CardView prefabView;
    public CardView cardView;

    public Transform anchor;
    public Transform rotation;

    public void CreateView()
    {
        var newCardView = Instantiate(prefabView, Vector3.zero, Quaternion.identity);
        SetView(newCardView, false);
    }

    public void SetView(CardView view, bool isWorldSpace)
    {
        cardView = view;
        cardView.transform.SetParent(anchor, isWorldSpace);
    }
}
