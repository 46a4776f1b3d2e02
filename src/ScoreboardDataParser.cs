/*
 * Builds scoreboard data from a game: one entry per player index, with a localized name, a copy of
 * the team's per-round scores, and the team total and rank. It sorts the entries by index, then
 * passes them with rule text to the scoreboard layer on the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaTia.TrickBasedCardGame;
using System.Linq;
using LanvaTia.App.Localization;
using LanvaTia.App.Core.Data;
using Hearts;
using Hearts.Config;
using System;

[RequireComponent(typeof(ScoreboardBaseLayer))]
public class ScoreboardDataParser : MonoBehaviour
{
    [Zenject.Inject]
    private GameData _gameData;

    [Zenject.Inject]
    private LocalizationManager _localization;

    #region public methods

    public void InitData(CardGameManager game)
    {
        List<ScoreboardViewPlayerData> playerViewData = new List<ScoreboardViewPlayerData>();
        foreach (TrickPlayer p in game.Players)
        {
            // An entry already made for this index is kept, so a repeated index adds nothing.
            ScoreboardViewPlayerData data = playerViewData.FirstOrDefault(v => v.playerId == p.GetIndex());
            if (data == null)
            {
                string playerName = string.Empty;
                // Players with an enemy id get the matching opponent character's localized name;
                // others get a fixed localized string. Both are upper-cased.
                if (!string.IsNullOrEmpty(p.EnemyID))
                {
                    OpponentCharacterSet characterSet = _gameData.GetGlobalData<OpponentCharacterSet>();
                    OpponentCharacter oppInfo = characterSet.opponentCharacters.FirstOrDefault(o => o.id == p.EnemyID);
                    playerName = _localization.GetString(oppInfo.localizeGroup, oppInfo.localizeKey).ToUpper();
                }
                else
                {
                    playerName = _localization.GetString(-1955869579).ToUpper();
                }
                // Teammates get identical scores, total and rank, because all three are read per
                // team.
                data = new ScoreboardViewPlayerData() { playerId = p.GetIndex(), playerName=playerName, scores = new List<int>(game.RoundScore.GetScores(p.Team)), totalScore=game.RoundScore.GetTotalScore(p.Team), rank=game.RoundScore.GetRank(p.Team)};
                playerViewData.Add(data);
            }
        }
        playerViewData.Sort((ScoreboardViewPlayerData x, ScoreboardViewPlayerData y) => { return x.playerId.CompareTo(y.playerId); });

		var ai = false;
		var currentRule = string.Empty;
		var ruleExplanation = string.Empty;
		// The rule title and explanation are filled only for the Classic game type.
		if (game.GameTypeId == "Classic") {
			currentRule = (_localization.GetString(327786424));
			ruleExplanation = (_localization.GetString(-679775403));
		}
        
		var end = game.EndOfGame;
        var greeting = string.Empty;
        GetComponent<ScoreboardBaseLayer>().InitLayer(playerViewData, string.Format("{0}\n\n{1}\n\n{2}", greeting, currentRule, ruleExplanation));
        
    }
    #endregion
}
