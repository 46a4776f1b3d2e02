/*
 * Holds the player's game settings with defaults: music and sound on, Normal speed, "Classic" game
 * type, the first end-of-game config index, plus three stored URL strings.
 */
using UnityEngine;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using Hearts.AI;
using Hearts.InGame;
using LanvaTia.CardEngine;

[Manifest]
public class GameSettingData : IGlobalData
{ 
    public CardGameAI.BaseDifficulty gameDifficult;
    public int endOfGameConfigIndex = 0;
    public bool musicEnable = true;
    public bool soundEnable = true;
    public GameSpeed gameSpeed = GameSpeed.Normal;
    public string gameType = "Classic";
    public string urlTermsOfService;
    public string urlPrivacyPolicy;
    public string urlMoreFun;
}
