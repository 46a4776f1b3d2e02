/*
 * Stores rate-prompt settings: recent game places, game and session counts, store URL.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
[Manifest, DontSave] public class RateMeConfig : IGlobalData {
	public List<int>lastGamePlace;
	public int totalGamePlayed;
	public int totalSession;
	public string storeUrl;
}
