using LanvaTia.TrickBasedCardGame;
using LanvaTia.Widget;
using UnityEngine;

/// <summary>
/// The score board window: fills its layer from the game and reports when the window is removed.
/// </summary>
public class ScoreBoard : MonoBehaviour
{
    public event UIWindow.UIWindowEvent OnRemoveComplete;

    void Awake()
    {
        GetComponent<UIWindow>().OnRemoveComplete += RemoveComplete;
    }

    /// <summary>
    /// At the end of a round the button reads Next, otherwise Close.
    /// </summary>
    public void Init(CardGameManager game, bool isEndOfRound)
    {
        GetComponent<ScoreboardDataParser>().InitData(game);
        ScoreboardLayer layer = GetComponent<ScoreboardLayer>();
        if (isEndOfRound)
        {
            layer.EnableNext();
        }
        else
        {
            layer.EnableClose();
        }
    }

    void RemoveComplete()
    {
        if (OnRemoveComplete != null)
        {
            OnRemoveComplete();
        }
    }
}
