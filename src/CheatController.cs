public class CheatController {
	// With this set, the map builds every level icon as an open button.
	public static bool unlockAllLevels = false;
}
