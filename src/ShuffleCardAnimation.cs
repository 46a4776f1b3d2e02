using System;
using System.Collections.Generic;
using DG.Tweening;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using UnityEngine;
using Zenject;

/// <summary>
/// The deck at the start of a round: it shows, splits into groups, is shuffled back together card
/// by card and dealt out to the seats, with the timings of the game speed.
/// </summary>
public class ShuffleCardAnimation : MonoBehaviour
{
    public List<Transform> cards;
    public List<Transform> seats;

    [Inject]
    GameData _gameData;

    public Action OnShuffleCardFinish;

    public void StartAnim()
    {
        CardShuffleAnimConfig config = _gameData.SpeedConfig().cardShuffle;
        gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        foreach (Transform card in cards)
        {
            card.localPosition = Vector3.zero;
            card.gameObject.SetActive(true);
        }
        sequence.Append(transform.DOLocalMoveY(config.showOffsetY, config.showTime));
        float time = config.showTime + config.waitBetweenState;
        for (int i = 0; i < cards.Count; i++)
        {
            // Groups spread evenly around the centre, e.g. 3 groups 1 apart sit at -1, 0 and 1.
            float x = (i % config.numCardGroup - (config.numCardGroup - 1) / 2f) * config.separateDistance;
            sequence.Insert(time, cards[i].DOLocalMove(new Vector3(x, config.yOffsetRange.Random(), 0), config.separateTime));
        }
        time += config.separateTime + config.waitBetweenState;
        for (int i = 0; i < cards.Count; i++)
        {
            sequence.Insert(time + i * config.shuffleEachCardTime, cards[i].DOLocalMove(Vector3.zero, config.shuffleEachCardTime));
            sequence.Insert(time + i * config.shuffleEachCardTime, cards[i].DOLocalRotate(new Vector3(0, 0, config.rotationOffsetRange.Random()), config.shuffleEachCardTime));
        }
        time += cards.Count * config.shuffleEachCardTime + config.waitBetweenState;
        for (int i = 0; i < cards.Count; i++)
        {
            sequence.Insert(time + i * config.dealCardDelayEachCard, cards[i].DOMove(seats[i % seats.Count].position, config.dealCardMoveTime));
        }
        time += cards.Count * config.dealCardDelayEachCard + config.dealCardMoveTime;
        sequence.Insert(time, transform.DOLocalMoveY(0, config.cardOutOfScreenMoveTime));
        sequence.OnComplete(() =>
        {
            gameObject.SetActive(false);
            if (OnShuffleCardFinish != null)
            {
                OnShuffleCardFinish();
            }
        });
    }
}
