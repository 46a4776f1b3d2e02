/*
 * Animates a played card into its seat's card slot, and after a trick gathers all the trick's
 * cards toward the winner. PlayCard shows the seat's card view with the given card. The local
 * player's card snaps into place, while an opponent's card flies in from the seat and turns
 * upright. When the move ends, a broken or suit-highlight effect may run before onPlayCardComplete
 * is raised. TrickWon waits a configured delay, gathers every active seat's card near the winner,
 * then moves them onto the winner's seat and raises onTrickComplete. All timings come from the
 * speed configuration in the injected game data.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using LanvaTia.TrickBasedCardGame;
using UnityEngine.UI;
using Zenject;

public class PlayCardAnim : MonoBehaviour
{
    [Header("Anim Play Move Card")]
    [SerializeField] Ease _ease;

    [SerializeField] Seat _seat;
    [SerializeField] PlayMakerFSM _gameFsm;
    
    [Inject] LanvaTia.App.Core.Data.GameData _gameData; 
    [Inject] LanvaTia.App.Core.Sound.AudioManager _audioManager; 

    /// <summary>
    /// Public delegate fields rather than events, so outside code can assign, replace or clear the
    /// listener directly; PlayCardComplete and TrickComplete invoke them only when set.
    /// </summary>
    public System.Action onPlayCardComplete;
    public System.Action onTrickComplete;

    public void PlayCardComplete()
    {
        if (onPlayCardComplete != null)
            onPlayCardComplete();
    }

    public void TrickComplete()
    {
        if (onTrickComplete != null)
            onTrickComplete();
    }

    public void PlayCard(CardGameManager game, TrickPlayer player, LanvaTia.CardEngine.Card card)
    {
        var playerSeat = _seat.GetSeat(player);
        var cardView = playerSeat.CardView;
        // The same duration drives both the move and the opponent's spin, so they finish together.
        var time  = Hearts.Config.GameDataExt.SpeedConfig(_gameData).cardPlay.time;
        cardView.gameObject.SetActive(true);
        cardView.SetCard(card);
        
        Sequence sequence = DOTween.Sequence();

        // main play card
        if(player.GetIndex() == 0)// если игрок ходит
        {
            // Index 0 is the local seat; its card is placed at the slot origin directly, so
            // nothing is appended to the sequence.
            cardView.transform.localPosition = Vector3.zero;
            cardView.transform.localEulerAngles = Vector3.zero;
        }
        else// если ходит опонент
        {
            _audioManager.PlaySoundEffect(AudioKeys.OpponentPlaysCard);
            // Starting from the seat's world position and tweening local position to zero makes
            // the card travel from the opponent's seat into the card slot.
            cardView.transform.position = playerSeat.pos.position;
            sequence.Append(cardView.transform.DOLocalMove(Vector3.zero, time).SetEase(_ease));
            if(player.GetIndex() != 0)
            {
                cardView.transform.localEulerAngles = Vector3.zero;
                // This rotation tween runs alongside the sequence rather than inside it, easing
                // the Z angle from the seat's rot value to 0 over the same time.
                DOTween.To(()=> playerSeat.rot, f => cardView.transform.localEulerAngles = Vector3.forward * f, 0, time).SetEase(_ease);
            }
        }
            
        sequence.OnComplete(() =>
        {
            // Branch order matters: a card whose ID ordinally matches the round's broken card gets
            // the broken effect, otherwise a HighlightSuit type gets the scale effect; in both
            // cases completion is raised only from that effect's callback.
            if(string.CompareOrdinal(game.RoundData.cardBeenBroken, card.UniqueID) == 0)
            {
                cardView.Broken(_gameData, _audioManager, () => {
                    PlayCardComplete();
                });
            }
            else if(game.GetCardPlayingAnimType(card.UniqueID) == CardPlayingAnimType.HighlightSuit)
            {
                cardView.MainSuitScale(_gameData, _audioManager, () => {
                    PlayCardComplete();
                });
            }
            else
            {
                PlayCardComplete();
            }
        });

        sequence.Play();
    }

    public void TrickWon(TrickPlayer player)
    {
        var playerSeat = _seat.GetSeat(player);
        // Collection point sits 20% of the way from the slot's parent to the seat, e.g. parent
        // (0,0,0) and seat (0,-5,0) give (0,-1,0).
        var posColCard = Vector3.Lerp(playerSeat.CardView.transform.parent.position, playerSeat.seat.position, 0.2f);
        var delay = Hearts.Config.GameDataExt.SpeedConfig(_gameData).trickWon.delay;
        var collectCard = Hearts.Config.GameDataExt.SpeedConfig(_gameData).trickWon.collectCard;
        var moveToSeat = Hearts.Config.GameDataExt.SpeedConfig(_gameData).trickWon.moveToSeat;
        
        // Nothing moves until the delay interval ends, which leaves the full trick visible first.
        DOTween.Sequence().AppendInterval(delay).OnComplete(()=>
        {
            _audioManager.PlaySoundEffect(AudioKeys.TrickComplete);
            
            foreach(var ps in _seat.players)
            {
                if(!ps.player.Active) continue;
                if(player != ps.player)
                {
                    // Depth offset by list position, e.g. index 2 gives 0.3 on Z; integer
                    // Random.Range excludes 30, so the tilt is 10 to 29 degrees.
                    var offset = Vector3.forward * (_seat.players.IndexOf(ps) + 1) * 0.1f;
                    var randomRotation = Vector3.forward *  UnityEngine.Random.Range(10 , 30);
                    var targetPosition = posColCard + offset;
                    
                    // move cards to a midpoint between seat and card position
                    ps.CardView.transform.DOMove(targetPosition, collectCard).SetEase(Ease.Linear);
                    // add random rotation
                    ps.CardView.transform.DORotate(randomRotation, collectCard , RotateMode.Fast);
                }
            }

            // Only the winner's card tween gates the second phase: once it reaches the collection
            // point, all cards head to the seat.
            playerSeat.CardView.transform.DOMove(posColCard, collectCard).OnComplete(()=>{
                foreach(var fps in _seat.players)
                {
                    if(!fps.player.Active) continue;
                    
                    // The winner's card lands exactly on the seat; the others keep the same Z
                    // offsets as in the first phase.
                    var offset = fps.player != player ? Vector3.forward * (_seat.players.IndexOf(fps) + 1) * 0.1f : Vector3.zero;
                    var destination = playerSeat.seat.position + offset;

                    fps.CardView.transform.DOMove(destination, moveToSeat).SetEase(_ease);
                }

                // The per-card tweens share no completion, so a separate interval of the same
                // length signals the trick's end.
                DOTween.Sequence().AppendInterval(moveToSeat).OnComplete(()=>{
                    TrickComplete();
                });
            });
        });
    }

    public void ShootTheMoon(TrickPlayer player)
    {

    }
}
