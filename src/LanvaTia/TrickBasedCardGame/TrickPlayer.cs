/*
 * Wraps a CardPlayer with a seat index, a team, the options for the current decision and the cards
 * won. Each Request method stores the allowed choices and then raises onInputRequired with the
 * kind of input needed. The handler reads those choices through the matching getter and answers
 * through SetBid, SetTrump, SetRank, PassCards or PlayCardFromHand, which forward the answer to
 * their delegates. Won cards are kept three ways: a cumulative pile, a per-trick history, and a
 * just-earned list that each AddEarnedPileCard call replaces.
 */
namespace LanvaTia.TrickBasedCardGame
{
    using System;
    using System.Collections.Generic;
    using LanvaTia.CardEngine;
    using JetBrains.Annotations;

    public class TrickPlayer
    {
        public enum InputType
        {
            PLAY_CARD,
            BID,
            PASS_CARDS,
            SELECT_TRUMP,
            SELECT_RANK,
            ADD_LAST_CARD,
        }

        public delegate void PlayerInputDelegate(InputType inputType);


        public PlayerInputDelegate onInputRequired;
        
        public delegate void PlayCardDelegate(TrickPlayer player, Card card);
        public delegate void PassCardsDelegate(TrickPlayer player, List<Card> cards);
        public delegate void BidSetDelegate(TrickPlayer player, Bid bid);
        public delegate void BidLoadDelegate(TrickPlayer player, Bid bid);
        public delegate void TrickWonDelegate(TrickPlayer player);
        public delegate void TrumpSetDelegate(TrickPlayer player, Suit suit);
        public delegate void RankSetDelegate(TrickPlayer player, Bid.Rank rank);
        public delegate void ShowBubbleDelegate(TrickPlayer player, string content);
        public delegate void AddLastCardDelegate(TrickPlayer player, Card lastCard);
        public delegate void TalkDelegate(TrickPlayer player, string content);
        public delegate void PlayerAssignTeamDelegate(TrickPlayer player);
        public delegate void ResetPartnerBidDelegate(TrickPlayer curPlayer);
        public delegate void ShootTheMoonDelegate(TrickPlayer player);

        public PlayCardDelegate onCardPlayed;
        public PassCardsDelegate onCardsPassed;
        public BidSetDelegate onBidSet;
        public BidLoadDelegate onBidLoad;
        public TrickWonDelegate onTrickWon;
        public TrumpSetDelegate onTrumpSet;
        public RankSetDelegate onRankSet;
        public ShowBubbleDelegate onShowBubbleDelegate;
        public AddLastCardDelegate onAddLastCardDelegate;
        public TalkDelegate onTalkDelegate;
        /// <summary>
        /// Holds the last bid passed to SetBid or LoadBid, and is null until one of them runs.
        /// </summary>
        Bid _choseBid;
        public Bid ChoseBid{get{return _choseBid;}}

        public PlayerAssignTeamDelegate onPlayerAssignTeam;

        CardPlayer m_Player;
        int m_PlayerIndex;
        List<Card> m_CurrentlyPlayableCards;
        List<Bid> m_ViableBids;
        List<Suit> m_ViableSuit;
        List<Bid.Rank> m_ViableRank;

        int m_NumberOfCardsToPass;

        public IPlayCardDelegate OnCardPlaydDelegate;


        Team m_Team;
        

        string m_enemyId;

        Pile m_WonTricksPile = new Pile();

        /// <summary>
        /// Holds the cards of the latest earned trick, which card-based round scoring reads;
        /// AddEarnedPileCard replaces its contents instead of adding to them.
        /// </summary>
        List<Card> m_JustEarnedPile = new List<Card>();
        /// <summary>
        /// One pile per won trick, in the order added; ClearTrick empties this history but leaves
        /// the cumulative pile.
        /// </summary>
        List<Pile> m_TrickHistory = new List<Pile>();

        public string EnemyID{get{return m_enemyId;}set{m_enemyId = value;}}

        bool m_Active = true;
        public bool Active{get{return m_Active;}set{m_Active = value;}}

        public CardPlayer cardPlayer
        {
            get{return m_Player;}
        }

        public Team Team
        {
            get{return m_Team;}
            set
            {
                // Joining adds this player to the team's list, and raises onPlayerAssignTeam, only
                // when it is not already a member, so setting the same team again just stores it.
                // Setting a new team does not remove the player from the old team's list.
                m_Team = value;
                
                // value == null is a hack to renew certain properties 
                // on the team player after reseting the team.
                if(m_Team != null 
                && !m_Team.GetPlayers().Contains(this))
                {
                    m_Team.AddMember(this);

                    if(onPlayerAssignTeam != null)
                    {
                        onPlayerAssignTeam(this);
                    }
                }
            }
        }

        /// <summary>
        /// The index is what GetIndex returns and what team save data records.
        /// </summary>
        public TrickPlayer(int playerIndex, CardPlayer cardPlayer)
        {
            m_PlayerIndex = playerIndex;
            m_Player = cardPlayer;
        }

        /// <summary>
        /// Each Request method stores its argument before raising onInputRequired, so a handler
        /// that acts at once can already read it. The list is kept by reference, not copied, and
        /// with no handler the request only stores the value.
        /// </summary>
        public void RequestPassedCards(int numberToPass)
        {
            m_NumberOfCardsToPass = numberToPass;

            if(onInputRequired != null)
            {
                onInputRequired(InputType.PASS_CARDS);
            }
        }

        public void RequestCard(List<Card> playableCards)
        {
            m_CurrentlyPlayableCards = playableCards;

            if(onInputRequired != null)
            {
                onInputRequired(InputType.PLAY_CARD);
            }
        }

        public void RequestBid(List<Bid> viableBids)
        {
            m_ViableBids = viableBids;

            if(onInputRequired != null)
            {
                onInputRequired(InputType.BID);
            }
        }

        public void RequestSelectTrump(List<Suit> viableSuit)
        {
            m_ViableSuit = viableSuit;

            if(onInputRequired != null)
            {
                onInputRequired(InputType.SELECT_TRUMP);
            }
        }

        public void RequestSelectRank(List<Bid.Rank> viableRank)
        {
            m_ViableRank = viableRank;

            if(onInputRequired != null)
            {
                onInputRequired(InputType.SELECT_RANK);
            }
        }

        public void Talk(string content)
        {
            if(onTalkDelegate != null)
            {
                onTalkDelegate(this, content);
            }
        }

        public Hand GetHand()
        {
            return m_Player.GetHand();
        }

        /// <summary>
        /// Each getter returns whatever the last matching request stored, or null (0 for the pass
        /// count) if no such request was made.
        /// </summary>
        public List<Card> GetPlayableCards()
        {
            return m_CurrentlyPlayableCards;
        }

        public List<Bid> GetViableBids()
        {
            return m_ViableBids;
        }

        public List<Suit> GetViableSuit()
        {
            return m_ViableSuit;
        }

        public List<Bid.Rank> GetViableRank()
        {
            return m_ViableRank;
        }

        public int GetNumberOfCardsToPass()
        {
            return m_NumberOfCardsToPass;
        }

        public int GetIndex()
        {
            return m_PlayerIndex;
        }

        public void AddLastCard(Card card)
        {
            if(onAddLastCardDelegate != null)
            {
                onAddLastCardDelegate(this, card);
            }
        }

        /// <summary>
        /// SetBid and LoadBid both store the bid for ChoseBid and differ only in which delegate
        /// they raise.
        /// </summary>
        public void SetBid(Bid bid)
        {
            _choseBid = bid;

            if(onBidSet != null)
            {
                onBidSet(this, bid);
            }

        }

        public void SetRank(Bid.Rank rank)
        {
            if(onRankSet != null)
            {
                onRankSet(this, rank);
            }
        }

        public void SetTrump(Suit suit)
        {
            if(onTrumpSet != null)
            {
                onTrumpSet(this, suit);
            }
        }

        public void ShowBubbleChat(string text)
        {
            if(onShowBubbleDelegate != null)
            {
                onShowBubbleDelegate(this, text);
            }
        }

        public void LoadBid(Bid bid)
        {
            _choseBid = bid;

            if(onBidLoad != null)
            {
                onBidLoad(this, bid);
            }
        }

        /// <summary>
        /// The card goes to onCardPlayed first and then to OnCardPlaydDelegate; this method does
        /// not touch the hand itself.
        /// </summary>
        public void PlayCardFromHand(Card card)
        {
            if(onCardPlayed != null)
            {
                onCardPlayed(this, card);
            }
        
            if(OnCardPlaydDelegate != null)
            {
                OnCardPlaydDelegate.PlayCard(this, card);
            }
        }

        public void PassCards(List<Card> cards)
        {
            if(onCardsPassed != null)
            {
                onCardsPassed(this, cards);
            }
        }

        /// <summary>
        /// Each card goes both into the cumulative pile and into a new pile for this trick, which
        /// is appended to the history. With null cards neither changes, but onTrickWon is still
        /// raised.
        /// </summary>
        public void AddCardsToWonTricksPile(List<Card> cards)
        {
            if(cards != null)
            {
                Pile pile = new Pile();
                for(int i=0; i< cards.Count; i++)
                {
                    m_WonTricksPile.AddCard(cards[i], m_Player);
                    pile.AddCard(cards[i], m_Player);
                }

                m_TrickHistory.Add(pile);
            }

            if(onTrickWon != null)
            {
                onTrickWon(this);
            }
        }

        public void AddEarnedPileCard(List<Card> cards)
        {
            m_JustEarnedPile.Clear();
            m_JustEarnedPile.AddRange(cards);
        }

        public Pile GetWonTricksPile()
        {
            return m_WonTricksPile;
        }

        public List<Pile> GeTrickHistory()
        {
            return m_TrickHistory;
        }

        public List<Card> GetEarnedTrickPile()
        {
            return m_JustEarnedPile;
        }

        /// <summary>
        /// Once the just-earned list is empty, card-based scoring finds nothing new for this
        /// player.
        /// </summary>
        public void CleanEarnedTrickPike()
        {
            m_JustEarnedPile.Clear();
        }

        /// <summary>
        /// A player without a team scores 0; otherwise this is the team total, which is the same
        /// for every member.
        /// </summary>
        public int GetScore()
        {
            if(Team == null)
            {
                return 0;
            }

            return Team.GetScore();
        }

        /// <summary>
        /// Empties only the history and then raises onTrickWon, just as AddCardsToWonTricksPile
        /// does.
        /// </summary>
        public void ClearTrick()
        {
            m_TrickHistory.Clear();

            if(onTrickWon != null)
            {
                onTrickWon(this);
            }
        }
    }
}
