/*
 * Runs one card-play turn. If the active player is inactive, it goes straight to FinishState.
 * Otherwise it waits for the card request to register a player, then for that player's card, and
 * finishes once the play animation completes. For the local player, an input request turns on card
 * selection in the player view.
 */
using HutongGames.PlayMaker;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.Operations;
using UnityEngine;
using LanvaTia.CardEngine;

public class PlayingAction : BaseGameAction {

    public PlayCardAnim playCardAnim;

    public PlayerView playerView;

    public CurrentTrumpUI currentTrumpUI;

    public RequestPlayerCard RequestPlayerCard {
        get { return Game.PlayingState.GetOperation<RequestPlayerCard>(); }
    }

    public override void OnStateEnter()
    {
        var player = Game.Players[Game.activePlayerIndex];
        if(!player.Active)
        {
            // Finishing here still balances the pause taken in OnEnter, since FinishState
            // unpauses.
            FinishState();
            return;
        }

        if(RequestPlayerCard != null)
        {
            RequestPlayerCard.OnRegisterPlayer += OnRequestPlayerCard;
        }

        GameView gv = GameObject.FindObjectOfType<GameView>();
        if (gv != null)
            gv.UpdateUIDealer();

    }

    void OnRequestPlayerCard(TrickPlayer player)
    {
        if(RequestPlayerCard != null)
        {
            RequestPlayerCard.OnRegisterPlayer -= OnRequestPlayerCard;
        }
        player.onCardPlayed += OnCardPlayed;

        if (player == LocalPlayer)
        {
            RequiredInput(TrickPlayer.InputType.PLAY_CARD, RequiredPlayCard);
        }
    }

    void RequiredPlayCard()
    {
        playerView.BeginPlayCard();
    }

    void OnCardPlayed(TrickPlayer player, Card card)
    {
        player.onCardPlayed -= OnCardPlayed;

        playCardAnim.PlayCard(Game, player, card);
        // The state ends only when the animation reports completion, not at the moment the card is
        // played.
        playCardAnim.onPlayCardComplete = delegate
        {
            FinishState();
        };
    }

}
