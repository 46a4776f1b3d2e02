using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Zenject;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Localization;
using Hearts.Config;
using LanvaTia.TrickBasedCardGame;
using TMPro;

/// <summary>
/// Plays a card-passing animation: each group's cards fly to that group's target with a staggered
/// start and alternating tilt. BackUpAnim runs at Start to record every card's starting position
/// and show it; ResetAnim puts cards back at those positions, clears rotation and hides them.
/// ResetAnim reads the cache by each card's list index, so BackUpAnim must run after any change to
/// a group's cards.
/// </summary>
public class PassCardAnim : MonoBehaviour {

    [Header("Ease Function")]
    public Ease ease;

    [SerializeField]
    private CardPassAnimConfig _animConfig;

    [System.Serializable]
    public class GroupCard
    {
        public string name;
        public Transform target;
        public List<Transform> cards;
        [HideInInspector]
        public List<Vector3> posCaches;
    }

    [SerializeField]
    Seat _seat;

    [SerializeField]
    TextMeshProUGUI _textPassCard;

    [Header("Groups Card")]
    public List<GroupCard> groups;

    [Inject]
    private GameData _gameData;
    [Inject]
    private LocalizationManager _localization;
    void Start () {
        BackUpAnim();
    }

    public void SetupPassCard(CardGameManager game)
    {
        
    }

    public void StartAnim()
    {
        foreach(var g in groups)
        {
            // Each group starts its tilt in a random direction, then flips it card by card; with
            // dir starting at -1 the cards tilt -r1, +r2, -r3.
            int dir = (Random.Range(0, 2) == 0 ? -1 : 1);
            float time = 0;
            foreach (var c in g.cards)
            {                
                float rot = _animConfig.rotation.Random() * dir;
                c.DOMove(g.target.position, _gameData.SpeedConfig().cardPass.time).SetDelay(time).SetEase(ease);                
                c.DORotate(new Vector3(0, 0, rot), _gameData.SpeedConfig().cardPass.rotationTime).SetDelay(time).SetEase(ease);
                // Delays add up, so with random delays d1 and d2 the first three cards start at 0,
                // d1 and d1+d2.
                time += _gameData.SpeedConfig().cardPass.delay.Random();
                dir *= -1;
            }
        }
    }

    public void BackUpAnim()
    {
        foreach(var g in groups)
        {
            // Clearing first keeps the cache one entry per card when this runs again.
            g.posCaches.Clear();
            foreach(var c in g.cards)
            {
                g.posCaches.Add(c.position);
                c.gameObject.SetActive(true);
            }            
        }
    }

    public void ResetAnim()
    {
        foreach (var g in groups)
        {
            foreach (var c in g.cards)
            {
                // IndexOf finds the first occurrence, so a transform listed twice in a group takes
                // the first cached position.
                c.position = g.posCaches[g.cards.IndexOf(c)];
                c.eulerAngles = Vector3.zero;
                c.gameObject.SetActive(false);
            }
        }
    }
}
