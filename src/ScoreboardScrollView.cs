/*
 * Fills a list where each row is a round and each column a player. Every player's first score goes
 * in row one, the second score in row two, and so on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreboardScrollView : MonoBehaviour
{
    public ScoreboardRowItem _prefabRowItem;

    public RectTransform _container;

    public void InitWithScoreData(List<ScoreboardViewPlayerData> listData)
    {
        // Rows are reused by position. All are hidden first, so rows beyond the current round
        // count stay hidden.
        HideAllRowItem();
        int playerIndex = 0;
        foreach (ScoreboardViewPlayerData data in listData)
        {
            int scoreIndex = 0;
            ScoreboardRowItem item;
            foreach (int score in data.scores)
            {
                if (scoreIndex >= _container.childCount)
                {
                    // A new row is made only when this round index has no child yet. Parenting it
                    // raises childCount for the next check.
                    item = Instantiate(_prefabRowItem);
                    item.transform.SetParent(_container);
                    // Scale is reset because SetParent keeps the world transform by default.
                    item.transform.localScale = Vector3.one;
                }
                else
                {
                    item = _container.GetChild(scoreIndex).GetComponent<ScoreboardRowItem>();
                }
                if (item != null)
                {
                    item.SetRound(scoreIndex+1);
                    item.gameObject.SetActive(true);
                    item.Set(playerIndex, score);
                }
                scoreIndex++;
            }
            playerIndex++;
        }
    }

    void HideAllRowItem()
    {
        foreach (RectTransform item in _container)
        {
            item.gameObject.SetActive(false);
        }
    }
}
