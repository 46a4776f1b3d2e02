/*
 * Drives a computer seat. SetPlayer hooks the seat's TrickPlayer, and each onInputRequired request
 * starts its own Answer coroutine. An answer first waits a random delay from the current speed
 * config, using the bidding range for bids and the think range otherwise, then supplies the
 * choice. Bids, discards and the last card come from CardGameAI; trump and rank follow the bid
 * that AI last chose. The card to play comes back from the tree-search AI through a callback.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Zenject;
using Hearts.AI;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.AI;

/// <summary>
/// A computer seat. Each input its TrickPlayer requests is answered after the think time of the
/// game speed: bids, trump, rank and discards from CardGameAI with the seat's level config, the
/// card to play from the tree search.
/// </summary>
public class AIPlayerView : BasePlayerView
{
    [SerializeField]
    ISMCTSCardAI _cardAI;

    [Inject]
    GameData _gameData;

    /// <summary>
    /// Set by SetPlayer and null until then; every Answer reads these fields, not copies taken when
    /// the request came in.
    /// </summary>
    TrickPlayer _player;
    CardGameAI _ai;
    CardGameManager _game;

    public string GameType { get; set; }

    public TrickPlayer TrickPlayer
    {
        get { return _player; }
    }

    /// <summary>
    /// Looked up through the child PlayerUIDispatcher on each access rather than cached.
    /// </summary>
    public PlayerUIView uiView
    {
        get { return GetComponentInChildren<PlayerUIDispatcher>()._playerUIView; }
    }

    public void SetPlayer(TrickPlayer player, CardGameAI ai, CardGameManager game)
    {
        // A pending Answer reads _player when it resumes, so one left running would answer the new
        // player with the old request; stopping it prevents that.
        StopAllCoroutines();
        // Unhooks the previous player, so a reused view does not answer requests for two players.
        if (_player != null)
        {
            _player.onInputRequired -= OnInputRequired;
        }
        _player = player;
        _ai = ai;
        _game = game;
        _player.onInputRequired += OnInputRequired;
        GetComponentInChildren<PlayerUIDispatcher>().SetTrickPlayer(player);
    }

    void OnDestroy()
    {
        // The player can outlive this view; without this its event would keep calling into a
        // destroyed object.
        if (_player != null)
        {
            _player.onInputRequired -= OnInputRequired;
        }
    }

    void OnInputRequired(TrickPlayer.InputType inputType)
    {
        StartCoroutine(Answer(inputType));
    }

    /// <summary>
    /// The level config is read per request, for the difficulty the match was started with.
    /// </summary>
    IEnumerator Answer(TrickPlayer.InputType inputType)
    {
        SpeedConfig speed = _gameData.SpeedConfig();
        // The config is chosen by the match difficulty and by this seat's index, so seats of one
        // match can play differently.
        LevelConfig level = _gameData.GetGlobalData<AIData>().Level((CardGameAI.BaseDifficulty)_game.Difficult, _player.GetIndex());
        if (inputType == TrickPlayer.InputType.BID)
        {
            yield return new WaitForSeconds(speed.aiBiddingTime.time.Random());
        }
        else
        {
            yield return new WaitForSeconds(speed.aiThinkTime.time.Random());
        }

        switch (inputType)
        {
            case TrickPlayer.InputType.BID:
                CardEngineConfig cardEngine = _gameData.GetGlobalData<CardGameData>().cardEngine;
                // addMoreCard is drawn again for every bid, so the same hand can produce different
                // bids.
                Bid bid = _ai.DetermineBid(_game.GameTypeConfig, cardEngine, level.potentialCard, level.playerInsight, level.addMoreCard.Random(), _player.GetViableBids());
                uiView.ShowBubbleChatbox(bid);
                // The bid stays in the bubble for the animation time before it is committed.
                yield return new WaitForSeconds(speed.aiBubbleTime.timeAnim);
                _player.SetBid(bid);
                break;
            case TrickPlayer.InputType.SELECT_TRUMP:
                // The suit of the bid the AI valued; a no-trump valuation names no suit.
                Suit suit = _player.GetViableSuit().FirstOrDefault(s => s.name == _ai._chosenBid.SuitName.name) ?? _player.GetViableSuit()[0];
                _player.ShowBubbleChat(suit.name);
                yield return new WaitForSeconds(speed.aiBubbleTime.timeAnim);
                _player.SetTrump(suit);
                break;
            case TrickPlayer.InputType.SELECT_RANK:
                // The rank of the chosen bid is used only if it is still viable; otherwise the
                // first viable rank is taken.
                Bid.Rank rank = _player.GetViableRank().Contains(_ai._chosenBid.SubRank) ? _ai._chosenBid.SubRank : _player.GetViableRank()[0];
                _player.SetRank(rank);
                break;
            case TrickPlayer.InputType.PASS_CARDS:
                _player.PassCards(_ai.DetermineCardsToPass(_game.GameTypeConfig, _player.GetNumberOfCardsToPass(), level.kittyCard));
                break;
            case TrickPlayer.InputType.ADD_LAST_CARD:
                _player.AddLastCard(_ai.GetLastCard());
                break;
            case TrickPlayer.InputType.PLAY_CARD:
                // The play arrives through the callback, so this case ends at once and the card is
                // played whenever the search calls back.
                _cardAI.DeterminePlay(_player, level.minSimulation, node =>
                {
                    _player.PlayCardFromHand(level.Determine(node, _player, _game));
                });
                break;
        }
    }
}
