using System.Collections.Generic;

namespace GameBattle {
	/// <summary>
	/// 結果待機: waits until every unit of an action has played out its status up and down effects.
	/// </summary>
	public class ResultUpdate {
		private List<CharacterUnit> units;

		public ResultUpdate(IEnumerable<CharacterUnit> units) {
			this.units = new List<CharacterUnit>(units);
		}

		public bool Update() {
			foreach (CharacterUnit unit in units) {
				if (unit && (!unit.IsFinishedStatusUp() || !unit.IsFinishedStatusDown())) {
					return false;
				}
			}
			return true;
		}
	}
}
