using System.Collections.Generic;

public partial class GameController {
	/// <summary>
	/// A level's targets, from the level line's field 3: the counts of words, letters and blockers
	/// joined by '&'. Every kind is present; an absent or empty count is 0.
	/// </summary>
	public class LevelTargets {
		public enum LevelTarget { Words, Letters, Blockers }

		public Dictionary<LevelTarget, int> targets = new Dictionary<LevelTarget, int>();

		public LevelTargets(string counts) {
			string[] parts = counts.Split('&');
			for (int i = 0; i < 3; i++) {
				targets[(LevelTarget)i] = i < parts.Length && parts[i] != string.Empty ? int.Parse(parts[i]) : 0;
			}
		}
	}
}
