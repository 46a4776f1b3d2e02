/*
 * Holds the state of a bidding round: the bids still on offer, the bid chosen so far with the
 * index of the player who made it, and fixed lists of four suits and two ranks. CreateDefaultBid
 * resets the round and builds the list of bids, and ChoseBid accepts a bid only while an equal one
 * is still offered, then drops every bid up to it. PrepareToSave and Loaded copy all of this state
 * to or from another instance.
 */
using System.Collections.Generic;
using LanvaTia;
using LanvaTia.CardEngine;


namespace LanvaTia.TrickBasedCardGame {
public class WhistBidManager {
    private const int START_NUMBER = 9;
    private const int END_NUMBER = 13;

    public Bid chosenBid;
    public int playerIndex = -1;
    public Bid.Rank subRank = Bid.Rank.NONE;

    public List<Bid> listAvailableBid = new List<Bid>();
    public List<Suit> listAvailableSuit = new List<Suit>();
    public List<Bid.Rank> listAvailableRank = new List<Bid.Rank>();

    public WhistBidManager() {
        CreateListAvailableSuit();
        CreateListAvailableRank();
    }

    //** Save & Load
    public void PrepareToSave(WhistBidManager bidManager) {
        // The target's lists are emptied first so that the copies replace its entries instead of
        // being added after them.
        bidManager.listAvailableBid.Clear();
        bidManager.listAvailableSuit.Clear();
        bidManager.listAvailableRank.Clear();
        bidManager.listAvailableBid.AddRange(listAvailableBid);
        bidManager.chosenBid = chosenBid;
        bidManager.playerIndex = playerIndex;
        bidManager.subRank = subRank;
        bidManager.listAvailableSuit.AddRange(listAvailableSuit);
        bidManager.listAvailableRank.AddRange(listAvailableRank);
    }

    public void Loaded(WhistBidManager bidManager) {
        // The constructor has already filled the suits and ranks, so the lists are emptied first.
        listAvailableBid.Clear();
        listAvailableSuit.Clear();
        listAvailableRank.Clear();
        listAvailableBid.AddRange(bidManager.listAvailableBid);
        listAvailableSuit.AddRange(bidManager.listAvailableSuit);
        listAvailableRank.AddRange(bidManager.listAvailableRank);

        chosenBid = bidManager.chosenBid;
        playerIndex = bidManager.playerIndex;
        subRank = bidManager.subRank;
    }
    //** Save & Load end
    //** Creation 
    private void CreateListAvailableRank() {
        listAvailableRank.Add(Bid.Rank.UP_TOWN);
        listAvailableRank.Add(Bid.Rank.DOWN_TOWN);
    }

    private void CreateListAvailableSuit() {
        listAvailableSuit.Add(new Suit("hearts"));
        listAvailableSuit.Add(new Suit("clubs"));
        listAvailableSuit.Add(new Suit("diamonds"));
        listAvailableSuit.Add(new Suit("spades"));
    }
    //** Creation end


    public void CreateDefaultBid() {
        // A playerIndex of -1 marks that no bid has been chosen yet.
        chosenBid = null;
        playerIndex = -1;
        listAvailableBid.Clear();
        // Trick counts 9 to 13 each get the ranks cast from 0, 1 and 2, in that order, giving 15
        // bids.
        for(int bidNumber = START_NUMBER; bidNumber <= END_NUMBER; bidNumber++) {
            for(int rank = 0; rank < 3; rank++) {
                listAvailableBid.Add(Bid.WhistBid((Bid.Rank)rank, bidNumber));
            }
        }
    }

    public void ChoseBid(Bid bid, int index) {
        // The match is by rank and trick count, not by reference. If nothing matches, the state is
        // left unchanged.
        int findingIndex = listAvailableBid.FindIndex((Bid x) => x.rankBid == bid.rankBid && x.numberOfTricks == bid.numberOfTricks);
        if(findingIndex >= 0) {
            chosenBid = bid;
            playerIndex = index;

            int offsetNumber = bid.rankBid == Bid.Rank.UP_TOWN ? 2 : 1;
            // Example: a match at index 3 removes indices 0 to 4 for UP_TOWN, and indices 0 to 3
            // for any other rank.
            listAvailableBid.RemoveRange(0, findingIndex + offsetNumber);
            // A successful bid resets subRank to NONE.
            subRank = Bid.Rank.NONE;
        }
    }

}}
