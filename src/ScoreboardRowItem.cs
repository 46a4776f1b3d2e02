/*
 * One scoreboard row, with a round label and one score label per player column.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ScoreboardRowItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _lbRound;

    [SerializeField]
    private List<TextMeshProUGUI> _listLabelPlayerScores;

    public void SetAll(List<int> scores)
    {
        int playerIndex = 0;
        int playerCount = _listLabelPlayerScores.Count;
        // Scores fill columns left to right; any scores beyond the label count are dropped.
        foreach (int score in scores)
        {
            if (playerIndex >= playerCount)
            {
                break;
            }
            _listLabelPlayerScores[playerIndex].text = score.ToString();
            ++playerIndex;
        }
    }

    public void Set(int playerIndex, int score)
    {
        // Columns past the last label are ignored rather than written.
        if (playerIndex >= _listLabelPlayerScores.Count)
        {
            return;
        }
        _listLabelPlayerScores[playerIndex].text = score.ToString();
    }

    public void SetRound(int round)
    {
        _lbRound.text = round.ToString();
    }
}
