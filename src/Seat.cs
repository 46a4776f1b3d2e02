/*
 * Maps each TrickPlayer to a table seat with its transforms and a card view instantiated from a
 * prefab. Setup assigns players by index, then creates each seat's card at its seat position and
 * hides it. GetSeat finds a player's seat by reference.
 */
using System.Linq;
using LanvaTia.TrickBasedCardGame;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Seat : MonoBehaviour {
    [System.Serializable]
    public class PlayerSeat
    {
        public TrickPlayer player;
        public AttachPrefab prefabCard;

        public Transform pile;
        public Transform seat;
        public Transform pos;
        public float rot = 180;
        public CardView CardView
        {
            get
            {
                return prefabCard.Get<CardView>();
            }
        }
    }

	public List<PlayerSeat> players;
	public void Setup(CardGameManager game)
	{
		// The players list needs at least as many entries as game.Players, or indexing throws.
		// Extra seats keep whatever player they already hold.
		for (int i = 0; i < game.Players.Count; i++)
		{
			players[i].player = game.GetPlayerAtIndex(i);
		}
        foreach (var seat in players)
        {
            seat.prefabCard.Create();
            seat.CardView.transform.position = seat.seat.position;
            seat.CardView.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Performs the same creation as Setup, but waits one frame first and then builds one seat per
    /// frame.
    /// </summary>
    IEnumerator CreateLazy()
    {
        yield return null;
        foreach (var seat in players)
        {
            seat.prefabCard.Create();
            seat.CardView.transform.position = seat.seat.position;
            seat.CardView.gameObject.SetActive(false);
            yield return null;
        }
    }

	public PlayerSeat GetSeat(TrickPlayer player)
	{
        foreach (var s in players)
        {
            if(s.player == player)
            {
                return s;
            }
        }
		// Repeats the same search, so it returns null when no seat matches.
		return players.FirstOrDefault(p => p.player == player);
	}
}
