using UnityEngine;

/// <summary>
/// The cards left on the table during bidding (the kitty, or the deck with its turned-up card);
/// cardbackHolder holds their backs.
/// </summary>
public class BiddingTopCards : MonoBehaviour
{
    public GameObject cardbackHolder;
}
