using System;
using System.Collections.Generic;
using LanvaTia.TrickBasedCardGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bid dialog: one button per trick count and rank, and pass. Only bids above the current one
/// can be made, and the dealer cannot pass when nobody has bid.
/// </summary>
public class WhistBidLayer : UIWindowAnimation
{
    [Serializable]
    public class BidButton
    {
        public int numberOfTricks;
        public Bid.Rank rank;
        public Button button;
    }

    public Transform posUpTown;
    public Transform posDownTown;
    public Transform posNoTrump;

    public List<BidButton> bidButtons;
    public Button btnPass;

    public Action OnPass;
    public Action<int, Bid.Rank> OnBid;

    /// <summary>
    /// A bid beats the current one with more tricks, or with as many in no trump over a suit bid.
    /// </summary>
    public void UpdateListBid(Bid chosenBid, int numberOfBids)
    {
        foreach (BidButton b in bidButtons)
        {
            b.button.interactable = chosenBid == null || b.numberOfTricks > chosenBid.numberOfTricks
                || b.numberOfTricks == chosenBid.numberOfTricks && b.rank == Bid.Rank.NO_TRUMP && chosenBid.rankBid != Bid.Rank.NO_TRUMP;
        }
        // The last of the four bidders is the dealer, who must bid if the others passed.
        btnPass.interactable = chosenBid != null || numberOfBids < 3;
    }

    /// <summary>
    /// Takes the index of the button in bidButtons.
    /// </summary>
    public void OnClickBid(int index)
    {
        Close();
        if (OnBid != null)
        {
            OnBid(bidButtons[index].numberOfTricks, bidButtons[index].rank);
        }
    }

    public void OnClickPass()
    {
        Close();
        if (OnPass != null)
        {
            OnPass();
        }
    }
}
