using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start and the frame loop. Start creates the singletons and the main menu. Each frame the
/// pointer is handled, due timers run, then the scene's toUpdate; each fixed step runs the
/// scene's toFixedUpdate, then every fixed updatable, such as the popups' open and close
/// animations.
/// </summary>
public class UpdateController : MonoBehaviour {
	public static UpdateController instance;
	public static Actions.VoidFloat toUpdate;
	public static Actions.VoidFloat toFixedUpdate;
	// Seconds since the current scene was loaded.
	public static float timeSinceLevelLoad;

	public GameObject starsParticles;

	float time;
	List<KeyValuePair<float, Actions.VoidVoid>> timers = new List<KeyValuePair<float, Actions.VoidVoid>>();
	Dictionary<string, Actions.VoidFloat> fixedUpdatables = new Dictionary<string, Actions.VoidFloat>();

	public void Start() {
		instance = this;

		new ScenePassageController();
		new AudioController();
		new FacebookController();
		new BackendController();
		new AdsControllerNew();
		new AnalyticsController();
		new IAPController();
		starsParticles = new GameObject("StarsParticles");

		new MainMenuController();
	}

	public void Update() {
		time += Time.deltaTime;
		timeSinceLevelLoad += Time.deltaTime;

		GUIController.instance.Update();

		// Only timers due before this frame run, so one set during it, by a click or by another
		// timer, waits for the next frame.
		List<KeyValuePair<float, Actions.VoidVoid>> due = timers.FindAll(timer => timer.Key < time);
		timers.RemoveAll(timer => timer.Key < time);
		foreach (KeyValuePair<float, Actions.VoidVoid> timer in due) {
			timer.Value();
		}

		if (toUpdate != null)
			toUpdate(Time.deltaTime);
	}

	public void FixedUpdate() {
		if (toFixedUpdate != null)
			toFixedUpdate(Time.fixedDeltaTime);

		// The pass runs over a copy, so one added during it starts with the next pass and one
		// removed during it still runs in this one.
		foreach (Actions.VoidFloat updatable in new List<Actions.VoidFloat>(fixedUpdatables.Values)) {
			updatable(Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Runs f once after the given seconds of game time; 0 runs it on the next frame.
	/// </summary>
	public static void Timer(float seconds, Actions.VoidVoid f) {
		instance.timers.Add(new KeyValuePair<float, Actions.VoidVoid>(instance.time + seconds, f));
	}

	public static void AddFixedUpdatable(string name, Actions.VoidFloat f) {
		instance.fixedUpdatables[name] = f;
	}

	public static void RemoveFixedUpdatable(string name) {
		instance.fixedUpdatables.Remove(name);
	}

	/// <summary>
	/// Closes every open popup and says whether there was any.
	/// </summary>
	public static bool RemoveMenus() {
		bool removed = false;
		if (OptionsMenu.instance != null) { OptionsMenu.instance.Destroy(); removed = true; }
		if (LevelInfoMenu.instance != null) { LevelInfoMenu.instance.Destroy(); removed = true; }
		if (MessagePopupMenu.instance != null) { MessagePopupMenu.instance.Destroy(); removed = true; }
		if (InventoryMenu.instance != null) { InventoryMenu.instance.Destroy(); removed = true; }
		if (OutOfMovesMenu.instance != null) { OutOfMovesMenu.instance.Destroy(); removed = true; }
		if (BankMenu.instance != null) { BankMenu.instance.Destroy(); removed = true; }
		if (RateMenu.instance != null) { RateMenu.instance.Destroy(); removed = true; }
		return removed;
	}
}
