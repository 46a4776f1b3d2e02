using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.CardEngine;
using UnityEngine;
using Zenject;

/// <summary>
/// A fan of card views, one FanCellView per card, grouped by suit in the configured order and
/// spread along an arc. The fan rests at local y 0 and is moved down out of sight between rounds.
/// </summary>
public class FanView : MonoBehaviour
{
    public FanCellView prefabCell;
    public float hiddenY = -5f;
    public float moveTime = 0.5f;
    public float layoutTime = 0.2f;

    [Inject]
    DiContainer _container;

    [Inject]
    protected GameData _gameData;

    readonly List<FanCellView> _cells = new List<FanCellView>();
    readonly List<CardView> _restoring = new List<CardView>();

    protected virtual FanConfig Config
    {
        get { return _gameData.GetGlobalData<VisualConfig>().fan; }
    }

    /// <summary>
    /// Replaces every card view with new ones for the given cards.
    /// </summary>
    public void SetCards(List<Card> cards)
    {
        foreach (FanCellView cell in _cells)
        {
            Destroy(cell.gameObject);
        }
        _cells.Clear();
        _restoring.Clear();
        AddCells(cards);
        Layout(0);
    }

    /// <summary>
    /// Adds views for cards that come into the fan, e.g. the kitty cards kept by the bidder.
    /// </summary>
    public void PassCard(List<Card> cards)
    {
        AddCells(cards);
        Layout(layoutTime);
    }

    public List<Card> Cards()
    {
        return _cells.Select(c => c.cardView.Card).ToList();
    }

    public List<CardView> CardViews()
    {
        return _cells.Select(c => c.cardView).ToList();
    }

    /// <summary>
    /// Takes the view out of the fan; isDestroy also destroys it, otherwise it stays where it is.
    /// </summary>
    public void RemoveCard(CardView cardView, bool isDestroy)
    {
        FanCellView cell = _cells.FirstOrDefault(c => c.cardView == cardView);
        if (cell == null)
        {
            return;
        }
        _cells.Remove(cell);
        if (!isDestroy)
        {
            cardView.transform.SetParent(transform, true);
        }
        Destroy(cell.gameObject);
        Layout(layoutTime);
    }

    public void SetCardEnables(List<Card> cards)
    {
        foreach (FanCellView cell in _cells)
        {
            cell.cardView.IsEnable = cards.Contains(cell.cardView.Card);
        }
    }

    public bool IsRestoring(CardView cardView)
    {
        return _restoring.Contains(cardView);
    }

    /// <summary>
    /// Follows the view's current phase: a card that leaves its target comes back to its place in
    /// the fan.
    /// </summary>
    public void RegCardView(CardView cardView)
    {
        cardView.FanView.Value = gameObject;
        CardView.StateEvent state = cardView.stateEvent;
        state.onUnChooseBegin += (c, target) =>
        {
            _restoring.Add(c);
        };
        state.onUnChooseEnd += (c, target) =>
        {
            _restoring.Remove(c);
            Layout(layoutTime);
        };
    }

    /// <summary>
    /// Raises the selected card above the others; null lowers all of them.
    /// </summary>
    public void SelectedCard(CardView cardView)
    {
        FanConfig config = Config;
        foreach (FanCellView cell in _cells)
        {
            FanConfig.CardSize size = cardView == null ? config.normal : cell.cardView == cardView ? config.hightLight : config.noneHightLight;
            cell.rotation.localPosition = new Vector3(0, size.vertical, 0);
            cell.rotation.localScale = Vector3.one * size.scaleFactor;
        }
    }

    /// <summary>
    /// Puts the fan out of sight at once, ready to rise when the cards are dealt.
    /// </summary>
    public void PrepareAnimSuffle()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, hiddenY, transform.localPosition.z);
    }

    /// <summary>
    /// Pops the cards in one after another.
    /// </summary>
    public void StartAnimSuffle()
    {
        for (int i = 0; i < _cells.Count; i++)
        {
            Transform t = _cells[i].transform;
            t.localScale = Vector3.zero;
            t.DOScale(1f, layoutTime).SetDelay(i * layoutTime / 4);
        }
    }

    public void MoveUp(Action onComplete)
    {
        Move(0, onComplete);
    }

    public void MoveDown(Action onComplete)
    {
        Move(hiddenY, onComplete);
    }

    void Move(float y, Action onComplete)
    {
        transform.DOLocalMoveY(y, moveTime).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    void AddCells(List<Card> cards)
    {
        foreach (Card card in cards)
        {
            FanCellView cell = _container.InstantiatePrefab(prefabCell, transform).GetComponent<FanCellView>();
            cell.CreateView();
            _container.InjectGameObject(cell.cardView.gameObject);
            cell.cardView.SetCard(card);
            _cells.Add(cell);
        }
        List<string> order = Config.orderSuits;
        _cells.Sort((a, b) =>
        {
            int bySuit = order.IndexOf(a.cardView.Card.Suit.name).CompareTo(order.IndexOf(b.cardView.Card.Suit.name));
            return bySuit != 0 ? bySuit : a.cardView.Card.Rank.CompareTo(b.cardView.Card.Rank);
        });
    }

    /// <summary>
    /// Spreads the cards evenly along the arc, at most maxPerCard degrees apart, centred on the fan;
    /// later cards lie on top.
    /// </summary>
    void Layout(float time)
    {
        FanConfig.Resolution resolution = Config.GetResolution();
        int count = _cells.Count;
        float step = count > 1 ? Mathf.Min(resolution.maxPerCard, resolution.arc / (count - 1)) : 0f;
        for (int i = 0; i < count; i++)
        {
            float angle = (i - (count - 1) / 2f) * step;
            float rad = angle * Mathf.Deg2Rad;
            Vector3 position = new Vector3(Mathf.Sin(rad) * resolution.radius, Mathf.Cos(rad) * resolution.radius - resolution.radius + resolution.offset, -i * 0.01f);
            Transform t = _cells[i].transform;
            t.SetSiblingIndex(i);
            t.DOLocalMove(position, time);
            t.DOLocalRotate(new Vector3(0, 0, -angle), time);
            _cells[i].cardView.SetOrder(i);
        }
    }
}
