/*
 * Renders one playing card and connects it to a PlayMaker FSM that drives its interaction. Start
 * copies drag, swipe, anchor and scroll settings from the global visual config into FSM variables,
 * then records every renderer's sorting order so SetOrder can raise the card and RestoreOrder can
 * put it back. SetCard picks sprites and colours from the inspector tables. EnterPassCard and
 * EnterPlayCard reset the drop target, hand the caller a fresh StateEvent and fire the matching
 * FSM event. While dragging, 2D trigger callbacks are routed through swappable delegates that
 * track overlapping tagged frames and choose which one becomes the FSM's Target.
 */
using Battlehub.RTSaveLoad2;
using DG.Tweening;
using HutongGames.PlayMaker;
using Hearts.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Sound;
using LanvaTia.CardEngine;
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class CardView : MonoBehaviour
{
    #region Param Setting in Editor

    [Header("Setting Card Theme")]
    public List<RankRender> rankRenders;
    public List<SuitRender> suitRenders;
    public List<SuitColor> suitColors;

    [Header("Renderers")]
    public List<SpriteRenderer> ranks;
    public List<SpriteRenderer> suits;
    public List<SpriteRenderer> frontFaces;
    public TextMeshPro rank;
    public List<SpriteRenderer> hightLights;
    [SerializeField] CardConfig _config;

    [SerializeField] bool _isEnable;
    /// <summary>
    /// Setting this also recolours the card through SetEnable, which reads _card.Suit, so a card
    /// must already be assigned through SetCard.
    /// </summary>
    public bool IsEnable
    {
        get { return _isEnable; }
        set
        {
            _isEnable = value;
            SetEnable(_isEnable);
        }
    }

    [SerializeField] Card _card;
    public Card Card
    {
        get { return _card; }
    }

    public PlayMakerFSM fsm;
    public BrokenHeartAnimation prefabHeartBrokenAnim;
    public MainSuitScaleAnimation prefabQueenAnim;
    /// <summary>
    /// Each accessor looks its variable up by name on every read, so the string must match a
    /// variable defined in the FSM.
    /// </summary>
    public FsmGameObject DefaultTarget { get { return fsm.FsmVariables.GetFsmGameObject("DefaultTarget"); } }
    public FsmGameObject FrameTarget { get { return fsm.FsmVariables.GetFsmGameObject("FrameTarget"); } }
    public FsmGameObject Target { get { return fsm.FsmVariables.GetFsmGameObject("Target"); } }
    public FsmBool IsPlayable { get { return fsm.FsmVariables.GetFsmBool("IsPlayable"); } }
    public FsmFloat Drag_ConeAngle { get { return fsm.FsmVariables.GetFsmFloat("Drag_ConeAngle"); } }
    public FsmVector2 Drag_ConePoint { get { return fsm.FsmVariables.GetFsmVector2("Drag_ConePoint"); } }
    public FsmBool Drag_IsStraight { get { return fsm.FsmVariables.GetFsmBool("Drag_IsStraight"); } }
    public FsmFloat Drag_Min { get { return fsm.FsmVariables.GetFsmFloat("Drag_Min"); } }
    public FsmFloat Drag_Threshold { get { return fsm.FsmVariables.GetFsmFloat("Drag_Threshold"); } }
    public FsmBool ShiftHand_Enable { get { return fsm.FsmVariables.GetFsmBool("ShiftHand_Enable"); } }
    public FsmFloat ShiftHand_Amount { get { return fsm.FsmVariables.GetFsmFloat("ShiftHand_Amount"); } }
    public FsmFloat ShiftHand_Time { get { return fsm.FsmVariables.GetFsmFloat("ShiftHand_Time"); } }
    public FsmBool Anchor_Enable { get { return fsm.FsmVariables.GetFsmBool("Anchor_Enable"); } }
    public FsmVector2 Anchor_Point { get { return fsm.FsmVariables.GetFsmVector2("Anchor_Point"); } }
    public FsmFloat Anchor_Time { get { return fsm.FsmVariables.GetFsmFloat("Anchor_Time"); } }
    public FsmBool Swipe_Enable { get { return fsm.FsmVariables.GetFsmBool("Swipe_Enable"); } }
    public FsmFloat Swipe_Speed { get { return fsm.FsmVariables.GetFsmFloat("Swipe_Speed"); } }
    public FsmFloat Swipe_Angle { get { return fsm.FsmVariables.GetFsmFloat("Swipe_Angle"); } }
    public FsmBool ClickFrame_Enable { get { return fsm.FsmVariables.GetFsmBool("ClickFrame_Enable"); } }
    public FsmBool DragCrossThresHold_Enable { get { return fsm.FsmVariables.GetFsmBool("DragCrossThresHold_Enable"); } }
    public FsmBool Scroll_Enable { get { return fsm.FsmVariables.GetFsmBool("Scroll_Enable"); } }
    public FsmBool OutOfTarget { get { return fsm.FsmVariables.GetFsmBool("OutOfTarget"); } }
    public FsmString PlayStyle { get { return fsm.FsmVariables.GetFsmString("PlayStyle"); } }
    public FsmGameObject FanView { get { return fsm.FsmVariables.GetFsmGameObject("FanView"); } }
    /// <summary>
    /// Reads the FSM variable spelled "IsPassThreshold", not the property's own spelling.
    /// DecideTarget picks no target until this is true.
    /// </summary>
    public FsmBool IsPassThresHold { get { return fsm.FsmVariables.GetFsmBool("IsPassThreshold"); } }

    /// <summary>
    /// Event names must match transitions defined in the FSM. Otherwise the event has no effect on
    /// the state.
    /// </summary>
    public void SentIdle()
    {
        fsm.SendEvent("IDLE");
    }

    public void SendDeselect()
    {
        fsm.SendEvent("DESELECT");
    }

    public void SendPassCardEnter()
    {
        fsm.SendEvent("PASS_CARD_ENTER");
    }

    public void SendPlayCardEnter()
    {
        fsm.SendEvent("PLAY_CARD_ENTER");
    }

    public void SendClickFrame()
    {
        fsm.SendEvent("CLICK_FRAME");
    }

    /// <summary>
    /// SetCard matches entries by rank only. The name field is only set by GenParam and is never
    /// read here.
    /// </summary>
    [Serializable]
    public class RankRender
    {
        public string name;
        public int rank;
        public Sprite sprite;
    }

    /// <summary>
    /// SetCard matches suit entries by suit name, not by object identity.
    /// </summary>
    [Serializable]
    public class SuitRender
    {
        public string name;
        public Suit suit;
        public Sprite sprite;
    }

    [Serializable]
    public class SuitColor
    {
        public string name;
        public Suit suit;
        public Color32 color;
    }
    #endregion

    #region Audio Settings

    /// <summary>
    /// Filled by Zenject. If nothing injects it or calls SetAudio, OnClick stays silent.
    /// </summary>
    [Inject]
    private AudioManager _audio;

    [Inject]
    private GameData _gameData;

    public void SetAudio(AudioManager audio)
    {
        _audio = audio;
    }

    /// <summary>
    /// _gameData must be injected before Start runs, because the config is read from it here.
    /// </summary>
    public void Start()
    {
        _config = _gameData.GetGlobalData<VisualConfig>().card;
        Drag_ConeAngle.Value = _config.drag.coneAngle;
        Drag_ConePoint.Value = _config.drag.conePoint;
        Drag_Min.Value = _config.drag.min;
        Drag_Threshold.Value = _config.drag.threshold;
        Drag_IsStraight.Value = _config.drag.isStraight;
        ShiftHand_Enable.Value = _config.shiftHand.enable;
        ShiftHand_Amount.Value = _config.shiftHand.amount;
        ShiftHand_Time.Value = _config.shiftHand.time;
        Anchor_Enable.Value = _config.anchor.enable;
        Anchor_Point.Value = _config.anchor.point;
        Anchor_Time.Value = _config.anchor.time;
        DragCrossThresHold_Enable.Value = _config.dragPassThreshold.enable;
        Swipe_Speed.Value = _config.swipe.speed;
        Swipe_Enable.Value = _config.swipe.enable;
        Swipe_Angle.Value = _config.swipe.angle;
        ClickFrame_Enable.Value = _config.clickFrame.enable;
        Scroll_Enable.Value = _config.scroll.enable;

        // The snapshot is taken after the card has its scene-set orders. BackupOrder uses
        // Dictionary.Add, so it may run only once per instance, or Add throws on an already
        // recorded renderer.
        BackupOrder();
    }

    /// <summary>
    /// Gives the text and every renderer group the same order, so the whole card draws as one layer
    /// above or below other cards.
    /// </summary>
    public void SetOrder(int order)
    {
        rank.sortingOrder = order;
        SetOrder(order, ranks);
        SetOrder(order, suits);
        SetOrder(order, hightLights);
        SetOrder(order, frontFaces);
    }

    /// <summary>
    /// Renderers that have no snapshot entry, for example ones added after Start, keep their
    /// current order.
    /// </summary>
    public void RestoreOrder()
    {

        int defaultOrder;
        if (backupOrder.TryGetValue(rank, out defaultOrder))
        {
            rank.sortingOrder = defaultOrder;
        }
        RestoreOrder(ranks);
        RestoreOrder(suits);
        RestoreOrder(hightLights);
        RestoreOrder(frontFaces);
    }

    /// <summary>
    /// Keyed by component so the text mesh and the sprite renderers share one table.
    /// </summary>
    private Dictionary<Component, int> backupOrder = new Dictionary<Component, int>();

    public void BackupOrder()
    {
        backupOrder.Add(rank, rank.sortingOrder);
        BackupOrder(ranks);
        BackupOrder(suits);
        BackupOrder(hightLights);
        BackupOrder(frontFaces);
    }

    private void BackupOrder(List<SpriteRenderer> renders)
    {
        foreach (var render in renders)
        {
            backupOrder.Add(render, render.sortingOrder);
        }
    }

    private void RestoreOrder(List<SpriteRenderer> renders)
    {
        foreach (var render in renders)
        {
            int defaultOrder;
            if (backupOrder.TryGetValue(render, out defaultOrder))
            {
                render.sortingOrder = defaultOrder;
            }
        }
    }

    private void SetOrder(int order, List<SpriteRenderer> renders)
    {
        foreach (var render in renders)
        {
            render.sortingOrder = order;
        }
    }
    #endregion

    #region Start passing phase

    /// <summary>
    /// The animation is parented with worldPositionStays false, so it keeps its prefab-local
    /// placement relative to this card. It is given the card root and the first suit renderer, so
    /// suits must not be empty. onDone is subscribed before StartAnimation so a completion raised
    /// during start is not missed.
    /// </summary>
    public void Broken(GameData gameData, AudioManager audioManager, MainSuitScaleAnimation.EventOnAnimationDone onDone)
    {
        BrokenHeartAnimation broken = Instantiate(prefabHeartBrokenAnim);
        broken.transform.SetParent(transform, false);
        broken.OnAnimationDone += onDone;
        broken.StartAnimation(gameObject, suits[0].gameObject, gameData, audioManager);
    }

    public void MainSuitScale(GameData gameData, AudioManager audioManager, MainSuitScaleAnimation.EventOnAnimationDone onDone)
    {
        var queenAnim = Instantiate(prefabQueenAnim);
        queenAnim.transform.SetParent(transform, false);
        queenAnim.OnAnimationDone += onDone;
        queenAnim.StartAnimation(gameObject, suits[0].gameObject, gameData, audioManager);
    }
    #endregion


    #region Method
    /// <summary>
    /// The rank text is the UniqueID up to its first underscore. For example, "10_x" shows "10",
    /// and an ID with no underscore shows in full. Joker suits show no text. Rank sprites are
    /// tinted with the suit colour only when a rank entry exists, and that case needs a matching
    /// colour entry too. The final rank.color line needs a colour entry in every case.
    /// SetEnable(true) then repaints all colours, leaving the card in its playable look.
    /// </summary>
    public void SetCard(Card card)
    {
        gameObject.name = string.Format("CardView_{0}", card.UniqueID);
        _card = card;
        var rankRender = rankRenders.FirstOrDefault(r => r.rank == card.Rank);
        // Suits are compared by name so that separately constructed Suit objects, such as those
        // built in GenParam, still match.
        var suitRender = suitRenders.FirstOrDefault(s => s.suit.name.Equals(card.Suit.name));
        var suitColor = suitColors.FirstOrDefault(s => s.suit.name.Equals(card.Suit.name));

        rank.text = card.UniqueID.Split(new[] { '_' })[0];
        if (SuitChecker.IsJokerSuit(card.Suit.name))
        {
            rank.text = string.Empty;
        }
        ranks.ForEach(r =>
        {
            if (rankRender != null)
            {
                r.sprite = rankRender.sprite;
                r.color = suitColor.color;
            }
        });

        // Suit slot 0 always shows the suit icon. The other slots are cleared when the rank text
        // is empty or the suit is a joker. When no suit entry exists, every slot keeps its
        // previous sprite.
        for (var i = 0; i < suits.Count; i++)
        {
            if (suitRender == null)
                continue;
            if (i == 0)
            {
                suits[i].sprite = suitRender.sprite;
            }
            else
            {
                if (string.IsNullOrEmpty(rank.text) || SuitChecker.IsJokerSuit(card.Suit.name))
                {
                    suits[i].sprite = null;
                }
                else
                {
                    suits[i].sprite = suitRender.sprite;
                }
            }
        }

        rank.color = suitColor.color;
        SetEnable(true);
    }

    #region highlight
    public void SetHightLight(bool enable)
    {
        foreach (var hightLight in hightLights)
        {
            hightLight.enabled = enable;
        }
    }
    #endregion

    /// <summary>
    /// Disabled cards multiply the suit colour by gray (0.5, 0.5, 0.5, 1). For example, pure red
    /// (255, 0, 0, 255) becomes (0.5, 0, 0, 1), and suits and faces turn gray. Enabled cards use
    /// the raw suit colour and white. The same flag goes to the FSM's IsPlayable, which OnClick
    /// uses to pick its sound.
    /// </summary>
    private void SetEnable(bool enable)
    {
        IsPlayable.Value = enable;
        var suitColor = suitColors.FirstOrDefault(s => s.suit.name.Equals(_card.Suit.name));
        var enableColor = enable ? Color.white : Color.gray;
        var iconRankColor = enable ? (Color)suitColor.color : suitColor.color * enableColor;
        ranks.ForEach(r => r.color = iconRankColor);
        suits.ForEach(s => s.color = enableColor);
        frontFaces.ForEach(f => f.color = enableColor);
        rank.color = iconRankColor;
    }
    #endregion

    #region listen state event
    /// <summary>
    /// These handlers pass FSM or input state changes to whoever filled the current StateEvent. A
    /// null stateEvent or an unset callback makes them do nothing.
    /// </summary>
    public void OnSelected()
    {
        if (stateEvent != null)
        {
            if (stateEvent.onSelected != null)
            {
                stateEvent.onSelected(this);
            }
        }
    }

    public void OnDeselected()
    {
        if (stateEvent != null)
        {
            if (stateEvent.onDiselected != null)
            {
                stateEvent.onDiselected(this);
            }
        }
    }

    public void OnDragBegin()
    {
        if (stateEvent != null)
        {
            if (stateEvent.onDragBegin != null)
            {
                stateEvent.onDragBegin(this);
            }
        }
    }

    public void OnReturnCard()
    {
        if (stateEvent != null)
        {
            if (stateEvent.onReturnBeign != null)
            {
                stateEvent.onReturnBeign(this);
            }
        }
    }

    public void OnChoosed()
    {
    }

    public void OnUnChoosed()
    {
        if (stateEvent != null)
        {
            if (stateEvent.onSelected != null)
            {
                stateEvent.onSelected(this);
            }
        }
    }

    public void OnChooseBegin(GameObject go)
    {
        if (stateEvent != null)
        {
            if (stateEvent.onChooseBegin != null)
            {
                stateEvent.onChooseBegin(this, go);
            }
        }
    }

    public void OnChooseEnd(GameObject go)
    {
        if (stateEvent != null)
        {
            if (stateEvent.onChooseEnd != null)
            {
                stateEvent.onChooseEnd(this, go);
            }
        }
    }

    public void OnUnChooseBegin(GameObject go)
    {
        if (stateEvent != null)
        {
            if (stateEvent.onUnChooseBegin != null)
            {
                stateEvent.onUnChooseBegin(this, go);
            }
        }
    }

    public void OnUnChooseEnd(GameObject go)
    {
        if (stateEvent != null)
        {
            if (stateEvent.onUnChooseEnd != null)
            {
                stateEvent.onUnChooseEnd(this, go);
            }
        }
    }

    /// <summary>
    /// The sound depends on the FSM's IsPlayable, which SetEnable keeps in step with the enabled
    /// look.
    /// </summary>
    public void OnClick()
    {
        if (_audio == null)
            return;

        if (IsPlayable.Value)
        {
            _audio.PlaySoundEffect(AudioKeys.cardPlayable);
        }
        else
        {
            _audio.PlaySoundEffect(AudioKeys.cardNotPlayable);
        }
    }

    /// <summary>
    /// Replaced by each EnterPassCard or EnterPlayCard call, so callbacks set during an earlier
    /// phase stop receiving events.
    /// </summary>
    public StateEvent stateEvent;

    /// <summary>
    /// Holds the callbacks a phase controller fills in after receiving this object from
    /// EnterPassCard or EnterPlayCard.
    /// </summary>
    public class StateEvent
    {
        public Action<CardView, GameObject> onChooseBegin;
        public Action<CardView, GameObject> onChooseEnd;
        public Action<CardView, GameObject> onUnChooseBegin;
        public Action<CardView, GameObject> onUnChooseEnd;
        public Action<CardView> onSelected;
        public Action<CardView> onDiselected;
        public Action<CardView> onDragBegin;
        public Action<CardView> onReturnBeign;
    }

    /// <summary>
    /// Target is cleared and DefaultTarget set before the FSM event is sent, so the entered state
    /// reads the fresh values. The returned StateEvent starts with no callbacks.
    /// </summary>
    public StateEvent EnterPassCard(GameObject defautTarget)
    {
        Target.Value = null;
        DefaultTarget.Value = defautTarget;
        stateEvent = new StateEvent();
        SendPassCardEnter();
        return stateEvent;
    }

    public StateEvent EnterPlayCard(GameObject defautTarget)
    {
        Target.Value = null;
        DefaultTarget.Value = defautTarget;
        stateEvent = new StateEvent();
        SendPlayCardEnter();
        return stateEvent;
    }
    #endregion

    #region state
    /// <summary>
    /// Enabling first clears the old target, which also switches off its highlight, and empties the
    /// target list. Stay is routed to the enter handler, whose duplicate checks make repeated stays
    /// harmless. Disabling installs null handlers, so trigger messages are ignored. _stayColliders
    /// is not cleared here.
    /// </summary>
    public void EnableDragging(bool enable)
    {
        if (enable)
        {
            SetDraggingTarget(null);
            _targets.Clear();
            TriggerEvent(DraggingTriggerEnter, DraggingTriggerEnter, DraggingTriggerExit);
        }
        else
        {
            TriggerEvent(null, null, null);
        }
    }

    /// <summary>
    /// Needs Target.Value to be set and to carry a CardTrigger. It toggles that frame's child
    /// colliders, which feed OutOfTargetTriggerEnter and OutOfTargetTriggerExit.
    /// </summary>
    public void CheckOutOfTarget(bool enable)
    {
        if (enable)
        {
            OutOfTarget.Value = false;
            TriggerEvent(OutOfTargetTriggerEnter, OutOfTargetTriggerEnter, OutOfTargetTriggerExit);
            Target.Value.GetComponent<CardTrigger>().SetEnableChild(true, true);
        }
        else
        {
            TriggerEvent(null, null, null);
            Target.Value.GetComponent<CardTrigger>().SetEnableChild(false, false);
        }
    }

    /// <summary>
    /// Set only through TriggerEvent. The Unity trigger callbacks below call these only when they
    /// are non-null.
    /// </summary>
    private Action<GameObject> onTriggerEnter;
    private Action<GameObject> onTriggerStay;
    private Action<GameObject> onTriggerExit;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (onTriggerEnter != null)
        {
            onTriggerEnter(other.gameObject);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (onTriggerExit != null)
        {
            onTriggerExit(other.gameObject);
        }
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        if (onTriggerStay != null)
        {
            onTriggerStay(other.gameObject);
        }
    }
    #endregion

    #region DraggingTriggerEvent
    [SerializeField] Collider2D collider2d;
    public string collideTag;
    public string collideChildTag;
    /// <summary>
    /// Frames currently overlapping, in entry order. DecideTarget treats the last one entered as
    /// the candidate.
    /// </summary>
    readonly List<GameObject> _targets = new List<GameObject>();
    readonly List<GameObject> _stayColliders = new List<GameObject>();

    /// <summary>
    /// Only objects whose tag matches collideTag exactly, by ordinal comparison, count as frames.
    /// </summary>
    public void DraggingTriggerEnter(GameObject go)
    {
        if (string.CompareOrdinal(go.tag, collideTag) == 0)
        {
            if (!IsStayCollider(go))
            {
                _stayColliders.Add(go);
            }

            PushTarget(go);
        }
    }

    public void DraggingTriggerExit(GameObject go)
    {
        if (string.CompareOrdinal(go.tag, collideTag) == 0)
        {
            _stayColliders.Remove(go);
            PopTarget(go);
        }
    }

    /// <summary>
    /// Duplicates are ignored, so a frame entered twice stays in one position and triggers no
    /// second decision.
    /// </summary>
    public void PushTarget(GameObject target)
    {
        if (_targets.Contains(target)) return;

        _targets.Add(target);
        DecideTarget();
    }

    public void PopTarget(GameObject target)
    {
        if (!_targets.Contains(target)) return;

        _targets.Remove(target);
        DecideTarget();
    }

    public bool IsStayCollider(GameObject go)
    {
        return _stayColliders.Contains(go);
    }

    /// <summary>
    /// The isPass argument is not read. The decision uses the FSM's IsPassThreshold value instead.
    /// </summary>
    public void DoPassThreshold(bool isPass)
    {
        DecideTarget();
    }

    /// <summary>
    /// Example with targets [A, B]: below the threshold the result is null. Past the threshold it
    /// is B, the latest entered. Past the threshold with no targets, it is DefaultTarget if
    /// DragCrossThresHold_Enable is set, otherwise null.
    /// </summary>
    private void DecideTarget()
    {
        GameObject target = null;
        if (IsPassThresHold.Value)
        {
            target = _targets.LastOrDefault();
            if (target == null && DragCrossThresHold_Enable.Value)
            {
                target = DefaultTarget.Value;
            }
        }
        SetDraggingTarget(target);
    }

    /// <summary>
    /// Returns early when the target is unchanged, so the highlight is not toggled off and on
    /// again. Otherwise the old frame's highlight goes off before the new frame's comes on. Objects
    /// without a CardTrigger are still stored but get no highlight.
    /// </summary>
    public void SetDraggingTarget(GameObject target)
    {
        if (Target.Value == target)
            return;

        if (Target.Value != null)
        {
            var cardFrame = Target.Value.GetComponent<CardTrigger>();
            if (cardFrame != null)
            {
                cardFrame.SetEnableHightLight(false);
            }
        }

        if (target != null)
        {
            var cardFrame = target.GetComponent<CardTrigger>();
            if (cardFrame != null)
            {
                cardFrame.SetEnableHightLight(true);
            }
        }

        Target.Value = target;
    }

    /// <summary>
    /// The colliding object must be a direct child of the current Target frame. Only those child
    /// colliders report whether the card is still over its target.
    /// </summary>
    public void OutOfTargetTriggerEnter(GameObject target)
    {
        if (Target.Value == target.transform.parent.gameObject)
        {
            OutOfTarget.Value = false;
            Target.Value.GetComponent<CardTrigger>().SetEnableHightLight(true);
        }
    }

    public void OutOfTargetTriggerExit(GameObject target)
    {
        if (Target.Value == target.transform.parent.gameObject)
        {
            OutOfTarget.Value = true;
            Target.Value.GetComponent<CardTrigger>().SetEnableHightLight(false);
        }
    }

    /// <summary>
    /// Replaces all three handlers together. Passing nulls turns trigger handling off.
    /// </summary>
    public void TriggerEvent(Action<GameObject> triggerEnter, Action<GameObject> triggerStay, Action<GameObject> triggerExit)
    {
        onTriggerEnter = triggerEnter;
        onTriggerStay = triggerStay;
        onTriggerExit = triggerExit;
    }
    #endregion

    #region TestFunction
    [ContextMenu("Scale To Open")]
    public void ScaleToOpen(bool animation = true)
    {
        var scale = Child.localScale;
        scale.x = 1;
        Child.localScale = scale;
        var scaleTo = Child.localScale;
        scaleTo.x = -1;
        if (animation)
        {
            Child.DOScale(scaleTo, RotateTime).SetDelay(DelayTime).OnUpdate(ShowHideInScale);
        }
        else
        {
            Child.localScale = scaleTo;
            ShowHideInScale();
        }
    }

    [ContextMenu("Scale To Close")]
    public void ScaleToClose(bool animation = true)
    {
        var scale = Child.localScale;
        scale.x = -1;
        Child.localScale = scale;
        var scaleTo = Child.localScale;
        scaleTo.x = 1;
        if (animation)
        {
            Child.DOScale(scaleTo, RotateTime).SetDelay(DelayTime).OnUpdate(ShowHideInScale);
        }
        else
        {
            Child.localScale = scaleTo;
            ShowHideInScale();
        }
    }

    public GameObject[] ShowHideObjects;

    /// <summary>
    /// A negative x scale mirrors the card, so flipX is set to draw the back sprite unmirrored. The
    /// extra objects are hidden while the back shows.
    /// </summary>
    private void ShowHideInScale()
    {
        if (Child.localScale.x < 0)
        {
            CardRenderer.sprite = SpriteCardBack;
            foreach (var go in ShowHideObjects)
            {
                go.SetActive(false);
            }

            CardRenderer.flipX = true;
        }
        else
        {
            CardRenderer.sprite = SpriteCardFace;
            foreach (var go in ShowHideObjects)
            {
                go.SetActive(true);
            }

            CardRenderer.flipX = false;
        }
    }

    [Header("Rotation Params")]
    public SpriteRenderer CardRenderer;
    public Sprite SpriteCardFace;
    public Sprite SpriteCardBack;
    public Transform Child;
    public float RotateTime;
    public float DelayTime;
    [ContextMenu("Rotate To Open")]
    public void RotateToOpen()
    {
        var rotation = Child.localEulerAngles;
        rotation.y = 0;
        Child.localEulerAngles = rotation;

        var rotationTo = Child.localEulerAngles;
        rotationTo.y = 180;
        Child.DOLocalRotate(rotationTo, RotateTime).SetDelay(DelayTime).OnUpdate(ShowHideRankInRotation);
    }

    [ContextMenu("Rotate To Close")]
    public void RotateToClose()
    {
        var rotation = Child.localEulerAngles;
        rotation.y = 180;
        Child.localEulerAngles = rotation;

        var rotationTo = Child.localEulerAngles;
        rotationTo.y = 0;
        Child.DOLocalRotate(rotationTo, RotateTime).SetDelay(DelayTime).OnUpdate(ShowHideRankInRotation);
    }

    void ShowHideRankInRotation()
    {
        // The world y angle is truncated to an int before taking the modulo. Angles 91 to 269 hide
        // the objects, for example 180 hides them and 45 shows them.
        var angle = (int)Child.eulerAngles.y % 360;
        if (angle > 90 && angle < 270)
        {
            foreach (var go in ShowHideObjects)
            {
                go.SetActive(false);
            }
        }
        else
        {
            foreach (var go in ShowHideObjects)
            {
                go.SetActive(true);
            }
        }
    }
    [ContextMenu("TestSetup")]
    public void TestSetUp()
    {
        SetCard(new Card(15, new Suit("big_joker"), string.Empty));
    }

    [ContextMenu("GenParam")]
    public void GenParam()
    {
        rankRenders.Clear();
        suitColors.Clear();
        suitRenders.Clear();
        for (var i = 1; i <= 13; ++i)
        {
            rankRenders.Add(new RankRender()
            {
                rank = i,
                name = i.ToString()
            });
        }
        var suitsInOrder = new List<Suit>()
        {
            new Suit("hearts"),
            new Suit("diamonds"),
            new Suit("clubs"),
            new Suit("spades")
        };

        foreach (var suit in suitsInOrder)
        {
            suitRenders.Add(new SuitRender()
            {
                suit = suit,
                name = suit.name
            });

            suitColors.Add(new SuitColor()
            {
                suit = suit,
                name = suit.name
            });
        }
    }

    [ContextMenu("UpdateParam")]
    public void UpdateParam()
    {
        var suitsInOrder = new List<Suit>()
        {
            new Suit("hearts"),
            new Suit("diamonds"),
            new Suit("clubs"),
            new Suit("spades")
        };

        foreach (var suit in suitsInOrder)
        {
            var index = suitsInOrder.IndexOf(suit);
            suitRenders[index].suit = suit;
            suitColors[index].suit = suit;
        }
    }

    #endregion

    [ContextMenu("ToggleEnable")]
    public void ToggleEnable()
    {
        IsEnable = !IsEnable;
    }

    #region junk
    [Serializable]
    public class TouchEvent
    {
        public CardView cardView;
        public PointerEventData eventData;
    }
    #endregion
}
