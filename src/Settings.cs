using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's settings and the player's data. Money, music, sounds, boosters and records are kept
/// in PlayerPrefs and written when set; the level fields are set by the menus for the level.
/// </summary>
public static class Settings {
	public enum Scene { Menu }
	public enum Language { English }
	// The worlds, in the order of the map's backgrounds.
	public enum Location { WinterWonderland, SantasWorkshop, PastryTheme, ChristmasDay }

	public static Scene scene;
	public static Language language = Language.English;
	public static Location location;

	public static int level;
	public static GameController.LevelTargets levelTargets;
	public static float wordsToAddOnStart;
	public static float emptyChance;
	public static Vector3 pointsToStars;
	public static List<Vector2> blockers;
	public static List<float> hintCooldowns;
	public static int moveLimit;
	public static int buyMovesCost;
	public static int buyMovesAward;
	public static Actions.VoidVoid replayLevel;
	public static Actions.VoidVoid nextLevel;

	static Dictionary<string, string> texts;

	/// <summary>
	/// The text for key from the language's texts file ("key|text" lines); an unknown key gives
	/// the key.
	/// </summary>
	public static string GetText(string key) {
		if (texts == null) {
			texts = new Dictionary<string, string>();
			TextAsset file = ResourcesController.Load("Texts/" + language) as TextAsset;
			foreach (string line in file.text.Split('\n')) {
				string[] parts = line.Split('|');
				if (parts.Length == 2)
					texts[parts[0]] = parts[1];
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	public static string GetLocationName(Location location) {
		return GetText(location.ToString());
	}

	public static int GetNumLevelsPerWorld() {
		return 25;
	}

	public static int money {
		get { return PlayerPrefs.GetInt("Money", 0); }
		set { Write("Money", value); }
	}

	public static bool music {
		get { return PlayerPrefs.GetInt("Music", 1) == 1; }
		set {
			Write("Music", value ? 1 : 0);
			AudioController.instance.UpdateMute();
		}
	}

	public static bool sounds {
		get { return PlayerPrefs.GetInt("Sounds", 1) == 1; }
		set {
			Write("Sounds", value ? 1 : 0);
			AudioController.instance.UpdateMute();
		}
	}

	public static int GetSkillCount(string skill) {
		return PlayerPrefs.GetInt(skill, 0);
	}

	public static void AddSkillCount(string skill, int count) {
		Write(skill, GetSkillCount(skill) + count);
	}

	// The records are written by the level, under "Record" + kind + location + "_" + level.
	public static int GetRecordPoints(Location location, int level) {
		return PlayerPrefs.GetInt("RecordPoints" + (int)location + "_" + level, 0);
	}

	public static int GetRecordWords(Location location, int level) {
		return PlayerPrefs.GetInt("RecordWords" + (int)location + "_" + level, 0);
	}

	public static int GetRecordStars(Location location, int level) {
		return PlayerPrefs.GetInt("RecordStars" + (int)location + "_" + level, 0);
	}

	static void Write(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}
