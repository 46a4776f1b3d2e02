/*
 * Holds AI tuning per difficulty. AIConfig lists a LevelConfig for each player seat, and listAI
 * holds DifficultyModel entries.
 */
using System.Collections.Generic;
using Hearts.AI;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;

namespace LanvaTia.App.Core.Data.V1
{
    [Manifest]
    [DontSave]
    public class AIData : IGlobalData
    {
        public Dictionary<CardGameAI.BaseDifficulty, List<LevelConfig>> AIConfig = new Dictionary<CardGameAI.BaseDifficulty, List<LevelConfig>>();

        public List<DifficultyModel> listAI = new List<DifficultyModel>();


        /// <summary>
        /// Linear search that returns the first model with a matching difficulty, or null.
        /// </summary>
        public DifficultyModel GetAI(CardGameAI.BaseDifficulty difficulty){
			foreach(var level in this.listAI){
				if(level.baseDifficulty == difficulty)
					return level;
			}
			return null;
        }

		/// <summary>
		/// The dictionary indexer throws when the difficulty is absent. Find returns null when no
		/// config has that player index.
		/// </summary>
		public LevelConfig Level(CardGameAI.BaseDifficulty gameDiff,int playerIndex ){
			return AIConfig[gameDiff].Find( p=> p.playerIndex == playerIndex);

		}

    }

}
