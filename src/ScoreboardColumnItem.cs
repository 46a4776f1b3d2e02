/*
 * Shows one player's name and total score in two labels. Set writes both, while SetName and
 * SetTotalScore update either one alone.
 */
using UnityEngine;
using TMPro;

public class ScoreboardColumnItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _lbPlayerName;
    [SerializeField]
    private TextMeshProUGUI _lbTotalScore;

    public void Set(string playerName, int totalScore)
    {
        SetName(playerName);
        SetTotalScore(totalScore);
    }

    public void SetName(string playerName)
    {
        _lbPlayerName.text = playerName;
    }

    public void SetTotalScore(int totalScore)
    {
        _lbTotalScore.text = totalScore.ToString();
    }
}
