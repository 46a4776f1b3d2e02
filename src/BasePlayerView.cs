using UnityEngine;

/// <summary>
/// Common base of the seat views, the human seat (PlayerView) and the computer seats
/// (AIPlayerView).
/// </summary>
public class BasePlayerView : MonoBehaviour
{
}
