/*
 * Groups card game definitions: the engine config, game types keyed by name, end-of-game rule
 * list, and dealer templates keyed by string, each starting empty.
 */
using System.Collections.Generic;
using Hearts.Config;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.CardEngine;

namespace LanvaTia.App.Core.Data.V1
{
    [Manifest]
    [DontSave]
    public class CardGameData : IGlobalData {
        public CardEngineConfig cardEngine = new CardEngineConfig();
        public Dictionary<string, GameTypeConfig> gameTypes = new Dictionary<string, GameTypeConfig>();
        public List<LanvaTia.TrickBasedCardGame.EndOfGameConfig> endOfGameConfigs = new List<LanvaTia.TrickBasedCardGame.EndOfGameConfig>();
        public Dictionary<string, List<CardDealerTemplate>> cardDealerTemplate = new Dictionary<string, List<CardDealerTemplate>>();
    }
}
