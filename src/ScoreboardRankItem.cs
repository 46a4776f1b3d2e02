/*
 * Shows a zero-based rank as a one-based number with its English ordinal suffix.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ScoreboardRankItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _rankNumber;
    [SerializeField]
    private TextMeshProUGUI _rankOrdinal;

    static Dictionary<char, string> _ordinalMap = new Dictionary<char, string>() { { '1', "st" }, { '2', "nd" }, { '3', "rd" } };

    public void SetRank(int rank)
    {
        //convert to number start from 1
        int rankNumber = rank + 1;
        _rankNumber.text = rankNumber.ToString();
        _rankOrdinal.text = GetRankOrdinalByRank(rankNumber);
    }

    string GetRankOrdinalByRank(int rank)
    {
        string rankString = rank.ToString();
        string rankOrdinal = string.Empty;
        // The suffix comes from the last digit, and endings in 11, 12 or 13 are forced to "th". So
        // rank 0 gives 1st, rank 10 gives 11th, rank 21 gives 22nd, and rank 111 gives 112th.
        char lastDigit = rankString[rankString.Length - 1];
        if (_ordinalMap.ContainsKey(lastDigit))
        {
            rankOrdinal = _ordinalMap[lastDigit];
            if (rankString.Length > 1) //the digit is 11, 12, 13 => rank = "th"
            {
                char secondLastDigit = rankString[rankString.Length - 2];
                if (secondLastDigit == '1')
                {
                    rankOrdinal = "th";
                }
            }
        }
        else
        {
            // Last digits other than 1, 2 and 3, including 0, give "th".
            rankOrdinal = "th";
        }
        return rankOrdinal;
    }
}
