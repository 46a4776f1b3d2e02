/*
 * Global list of opponent characters; Find returns the first whose id matches, or default when
 * none does.
 */
using System.Collections.Generic;
using LanvaTia.App.Core.Data;

namespace Hearts {
	[Manifest, DontSave]
	public class OpponentCharacterSet : IGlobalData {
		public List<OpponentCharacter> opponentCharacters;

		public OpponentCharacter Find(string id) {
			return opponentCharacters.Find(c => c.id.Equals(id));
		}	
	}
}
