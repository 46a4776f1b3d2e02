/*
 * Binds a TrickPlayer's hand to the on-screen card fan and drives two interaction phases: passing
 * cards into slots and playing a card onto a trigger. BeginPassCard enables the slot triggers and
 * runs EnterPassCards, which puts every card not yet slotted, from both the fan and the kitty,
 * into pass mode aimed at the first empty slot. Choosing or unchoosing a card updates that slot
 * and the pass button through the PlayMaker fsm, and DoPassCard then hands the slotted cards to
 * the player. BeginPlayCard arms only the playable cards against the play trigger, and
 * PlayCardChoose tracks the turn, plays the card and removes it from the fan. SetPlayer must run
 * first, because _player is used without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Core.Sound;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using Zenject;

public class PlayerView : BasePlayerView
{
    /// <summary>
    /// A pass slot pairs a target transform with the card view placed on it (null while empty) and
    /// the trigger that takes clicks on it.
    /// </summary>
    [Serializable]
    public class SlotPassCard
    {
        public Transform position;
        public CardView cardView;
        public CardTrigger trigger;
    }

    private const int TurnEndsEventKey = -1747051674;

    public FanView fanView;
    public FanView kitty;

    /// <summary>
    /// Filled in Awake with fanView and then kitty. EnterPassCards and SelectedCard walk both
    /// views.
    /// </summary>
    private List<FanView> _listFanView = new List<FanView>();

    PlayerUIDispatcher _playerUiDispatcher;

    public PlayerUIView uiView
    {
        get { return playerUiDispatcher._playerUIView; }
    }

    public PlayerUIDispatcher playerUiDispatcher
    {
        get
        {
            // Lazily looks up the first PlayerUIDispatcher among the children and caches it.
            if (_playerUiDispatcher == null)
            {
                _playerUiDispatcher = GetComponentInChildren<PlayerUIDispatcher>();
            }
            return _playerUiDispatcher;
        }
    }

    public PlayMakerFSM fsm;
    public PlayMakerFSM fsmGame;
    public List<SlotPassCard> slotPassCards;

    public Transform cardPos;

    private TrickPlayer _player;
    /// <summary>
    /// Set in BeginPlayCard. PlayCardChoose reports the time elapsed since then as turn_duration.
    /// </summary>
    private float _startPlayTime;

    public TrickPlayer TrickPlayer
    {
        get { return _player; }
    }

    [SerializeField]
    Animator _playCardAnim;

    [SerializeField]
    CardTrigger _playCardTrigger;

    [SerializeField]
    Button _btnPassCard;

    [Inject]
    AudioManager _audio;

    [Inject]
    GameEventManager _event;

    private void Awake()
    {
        _listFanView.Add(fanView);
        _listFanView.Add(kitty);
    }

    public void SetPlayer(TrickPlayer player)
    {
        _player = player;
        Hand hand = _player.GetHand();
        // Rebuilds the fan from the whole hand.
        OnHandContentsChanged();

        GetComponentInChildren<PlayerUIDispatcher>().SetTrickPlayer(player);
    }

    public void OnHandContentsChanged()
    {
        Hand hand = _player.GetHand();
        List<Card> cards = hand.GetCards();
        fanView.SetCards(cards);
    }

    public void UpdateHandWithEffect()
    {
        Hand hand = _player.GetHand();
        List<Card> cards = hand.GetCards();
        List<Card> crdOnFan = fanView.Cards();

        // Keeps only hand cards that are not yet on the fan. For example, a 13-card hand with 12
        // shown yields the 1 card to animate in.
        cards = cards.Where(c => !crdOnFan.Contains(c)).ToList();

        fanView.PassCard(cards);
    }

    public void OnAddCards()
    {
        Hand hand = _player.GetHand();
        List<Card> cards = hand.GetCards();
        List<Card> crdOnFan = fanView.Cards();

        cards = cards.Where(c => !crdOnFan.Contains(c)).ToList();

        // Only a single new card is animated in; any other count leaves the fan untouched.
        if (cards.Count == 1)
        {
            fanView.PassCard(cards);
        }
    }



    void OnPassCardChanged()
    {
        // The handler unsubscribes itself, so it runs at most once per subscription made in
        // BeginPassCard.
        _player.GetHand().onHandContentsChanged -= OnPassCardChanged;

        var hand = _player.GetHand();
        var cards = hand.GetCards();
        var crdOnFan = fanView.Cards();
        cards = cards.Where(c => !crdOnFan.Contains(c)).ToList();
    }

    public void OnClickPassCard()
    {
        var crdOnSlot = slotPassCards.Select(s => s.cardView).ToList();
        crdOnSlot.ForEach(c => c.SentIdle());

        BeginWait();
    }

    public void DoPassCard()
    {
        var cards = slotPassCards.Select(s => s.cardView.Card).ToList();
        _player.PassCards(cards);
    }

    public bool IsAllowPassCard()
    {
        // True only when every slot holds a card view, which is also the case when the slot list
        // is empty.
        return slotPassCards.Count(c => c.cardView == null) == 0;
    }

    void SentFrameClick(GameObject frame)
    {
        var putables = fanView.CardViews();
        foreach (var card in putables)
        {
            // Only cards flagged playable receive the frame target and click.
            if (card.IsPlayable.Value)
            {
                card.FrameTarget.Value = frame;
                card.SendClickFrame();
            }
        }
    }

    public void SetBid(Bid bid)
    {
        _player.SetBid(bid);
    }

    public void ResetPassCard()
    {
        foreach (var passcard in slotPassCards)
        {
            if (passcard.cardView != null)
            {
                // Card views sitting in slots are destroyed rather than returned, and every slot
                // trigger is re-enabled.
                Destroy(passcard.cardView.gameObject);
                passcard.cardView = null;
            }

            passcard.trigger.SetEnable(true);
        }
    }

    public void BeginPassCard()
    {
        foreach (SlotPassCard passcard in slotPassCards)
        {
            passcard.trigger.SetEnable(true);
        }
        // The play trigger is off while passing. DenyPassCard keeps the button disabled until the
        // slots are filled.
        _playCardTrigger.SetEnable(false);
        DenyPassCard();

        // Added with +=, whereas BeginPlayCard later assigns with =, replacing every handler on
        // the hand.
        _player.GetHand().onHandContentsChanged += OnPassCardChanged;
        EnterPassCards();
    }

    void EnterPassCards()
    {
        for (int i = 0; i < _listFanView.Count; i++)
        {
            var crdOnSlot = slotPassCards.Select(s => s.cardView).ToList();
            // Skips cards already in a slot and cards their fan is still restoring.
            var enumCards = _listFanView[i].CardViews().Where(c => !crdOnSlot.Contains(c) && !_listFanView[i].IsRestoring(c)).ToList();

            // The button state is re-evaluated on each entry, because slot contents change between
            // calls.
            CheckAllowPassCard();
            var emptySlot = slotPassCards.FirstOrDefault(s => s.cardView == null);
            var emptyAvailable = emptySlot != null;

            foreach (var cardView in enumCards)
            {
                // Every remaining card targets the same first empty slot. When no slot is free,
                // the target is null and the cards are marked unplayable.
                var go = emptyAvailable ? emptySlot.position.gameObject : null;
                cardView.IsPlayable.Value = emptyAvailable;
                var state = cardView.EnterPassCard(go);
                state.onChooseBegin = OnChooseCard;
                state.onUnChooseBegin = OnUnChooseCard;
                state.onSelected = SelectedCard;
                state.onDiselected = c =>
                {
                    SelectedCard(null);
                };

                _listFanView[i].RegCardView(cardView);
                // When a card finishes leaving a slot, EnterPassCards runs again so the remaining
                // cards retarget the slot that was just freed.
                state.onUnChooseEnd += (c, g) =>
                {
                    EnterPassCards();
                };
            }
        }
    }

    public void SelectedCard(CardView cardView)
    {
        for (int i = 0; i < _listFanView.Count; i++)
        {
            _listFanView[i].SelectedCard(cardView);
        }
    }

    void OnChooseCard(CardView card, GameObject target)
    {
        // The target must be a slot's position object; anything else is ignored.
        var passcard = slotPassCards.FirstOrDefault(s => s.position.gameObject == target);

        if (passcard == null)
        {
            return;
        }

        passcard.cardView = card;
        // The filled slot's trigger is disabled, and OnFrameClickPass also skips it because the
        // slot is no longer empty.
        passcard.trigger.SetEnable(false);
        _audio.PlaySoundEffect(AudioKeys.PassCardUIOn);
        var frame = card.fsm.FsmVariables.GetFsmGameObject("ReturnCard").Value;

        EnterPassCards();
    }

    void OnUnChooseCard(CardView card, GameObject target)
    {
        var passcard = slotPassCards.FirstOrDefault(s => s.position.gameObject == target);

        if (passcard == null)
        {
            return;
        }

        passcard.cardView = null;
        passcard.trigger.SetEnable(true);
        _audio.PlaySoundEffect(AudioKeys.PassCardUIOn);
        // The button is denied right away, since a slot is now empty.
        DenyPassCard();
    }

    void CheckAllowPassCard()
    {
        if (IsAllowPassCard())
        {
            _btnPassCard.interactable = true;
            // The scale effect is toggled along with interactability, and the fsm gets
            // PASS_CARD_ALLOW or PASS_CARD_DENY.
            _btnPassCard.GetComponent<Hearts.UI.ButtonVFX.ButtonScaleVFX>().enabled = true;
            fsm.SendEvent("PASS_CARD_ALLOW");
        }
        else
        {
            _btnPassCard.interactable = false;
            _btnPassCard.GetComponent<Hearts.UI.ButtonVFX.ButtonScaleVFX>().enabled = false;
            fsm.SendEvent("PASS_CARD_DENY");
        }
    }

    void DenyPassCard()
    {
        _btnPassCard.interactable = false;
        fsm.SendEvent("PASS_CARD_DENY");
    }

    public void OnFrameClickPass(CardTrigger trigger)
    {
        // Only the triggers of empty slots forward frame clicks.
        var triggers = slotPassCards.Where(s => s.cardView == null).Select(s => s.trigger).ToList();

        if (triggers.Contains(trigger))
        {
            SentFrameClick(trigger.gameObject);
        }
    }

    public void BeginWait()
    {
        fanView.CardViews().ForEach(c => c.SentIdle());
    }

    public void BeginPlayCard()
    {
        foreach (SlotPassCard passcard in slotPassCards)
        {
            passcard.trigger.SetEnable(false);
        }
        _playCardTrigger.SetEnable(true);
        DenyPassCard();

        _startPlayTime = Time.time;
        // Assignment replaces any handlers, including OnPassCardChanged, so from now on hand
        // changes rebuild the fan.
        _player.GetHand().onHandContentsChanged = OnHandContentsChanged;
        List<Card> playableCards = _player.GetPlayableCards();
        _playCardTrigger.SetEnable(true);
        var putables = fanView.CardViews();
        foreach (CardView cardView in putables)
        {
            Card card = cardView.Card;
            // A null playable list leaves every card disabled.
            bool isPlayable = playableCards != null && playableCards.Contains(card);

            cardView.IsEnable = isPlayable;
            cardView.IsPlayable.Value = isPlayable;
            if (isPlayable == false)
            {
                // Unplayable cards go idle and get no play state or callbacks.
                cardView.SentIdle();
                continue;
            }

            var state = cardView.EnterPlayCard(_playCardTrigger.gameObject);
            state.onChooseBegin = PlayCardChooseBegin;
            state.onChooseEnd = PlayCardChoose;
            state.onSelected = SelectedCard;
            state.onDiselected = c =>
            {
                SelectedCard(null);
            };

            fanView.RegCardView(cardView);
        }

        _playCardAnim.SetTrigger("show");
    }

    void PlayCardChooseBegin(CardView card, GameObject target)
    {
        List<CardView> putables = fanView.CardViews();
        for (int i = 0; i < putables.Count; i++)
        {
            CardView cardView = putables[i];
            if (cardView == card)
            {
                continue;
            }
            // Once one card is chosen, every other card is made unplayable and deselected.
            cardView.IsPlayable.Value = false;
            cardView.SendDeselect();
        }

        _audio.PlaySoundEffect(AudioKeys.PlayerPlaysCard);
    }

    void PlayCardChoose(CardView card, GameObject target)
    {
        var param = new Dictionary<string, object>();
        param.Add("card_play_style", card.PlayStyle.Value);
        // Seconds since BeginPlayCard, measured with Time.time.
        param.Add("turn_duration", Time.time - _startPlayTime);
        _event.Track(TurnEndsEventKey, param);

        // The trigger is turned off before the card is played, so it takes no further card until
        // the next BeginPlayCard.
        _playCardTrigger.SetEnable(false);
        _player.PlayCardFromHand(card.Card);
        fanView.RemoveCard(card, true);
        // Re-applies the enabled state to the cards left on the fan.
        fanView.SetCardEnables(fanView.Cards());

        BeginWait();
        _playCardAnim.SetTrigger("hide");
    }

    public void OnFrameClickPlay(CardTrigger trigger)
    {
        // Only the play trigger forwards clicks in this phase.
        if (trigger == _playCardTrigger)
        {
            SentFrameClick(trigger.gameObject);
        }
    }
}
