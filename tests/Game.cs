using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on cleared PlayerPrefs, and drives it with the engine
/// stand-in's input: points are screen pixels from the top-left corner, as the host takes them.
/// </summary>
public class Game {
	UpdateController updateController;
	Vector3 pointer;

	public Game() {
		PlayerPrefs.DeleteAll();
		Application.quitCalled = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		OptionsMenu.instance = null;
		LevelInfoMenu.instance = null;
		MessagePopupMenu.instance = null;
		InventoryMenu.instance = null;
		OutOfMovesMenu.instance = null;
		BankMenu.instance = null;
		RateMenu.instance = null;
		MainMenuController.instance = null;
		SelectLocationController.instance = null;
		SelectLevelController.instance = null;
		GameController.instance = null;
		updateController = new GameObject("Game").AddComponent<UpdateController>();
		updateController.Start();
		Frame(false);
	}

	public void Frame(bool button, KeyCode key = KeyCode.None) {
		Input.Feed(button, pointer, key);
		updateController.Update();
		updateController.FixedUpdate();
	}

	public void Wait(float seconds) {
		for (float t = 0; t < seconds - 0.01f; t += 0.02f)
			Frame(false);
	}

	public void Click(float x, float y) {
		pointer = new Vector3(x, Screen.height - y);
		Frame(true);
		Frame(false);
	}

	public void Drag(float x1, float y1, float x2, float y2) {
		for (int i = 0; i <= 10; i++) {
			pointer = new Vector3(x1 + (x2 - x1) * i / 10, Screen.height - (y1 + (y2 - y1) * i / 10));
			Frame(true);
		}
		Frame(false);
	}

	/// <summary>Plays from the main menu to the map and, unless told not to, closes the first
	/// level's info that opens there by itself.</summary>
	public void ToMap(bool closeInfo = true) {
		Click("Play");
		Wait(1);
		if (closeInfo) {
			Click("exitButton");
			Wait(1);
		}
	}

	/// <summary>Records one star for the first levels of the first world (the level writes these).</summary>
	public static void Stars(int levels) {
		for (int i = 0; i < levels; i++)
			PlayerPrefs.SetInt("RecordStars0_" + i, 1);
	}

	public static float CameraY { get { return CameraController.cameraPosition.y; } }

	public void Key(KeyCode key) {
		Frame(false, key);
	}

	/// <summary>Clicks the centre of the front-most shown object with this text or texture.</summary>
	public void Click(string textOrTexture) {
		GUIObject obj = Find(textOrTexture);
		Assert.True(obj != null, textOrTexture + " is not shown");
		Vector2 centre = ScreenPoint(obj);
		Click(centre.x, centre.y);
	}

	public List<GUIObject> Shown() {
		List<GUIObject> shown = GUIController.instance.objects.FindAll(obj => !obj.isDestroyed);
		shown.Sort((a, b) => b.layer.CompareTo(a.layer));
		return shown;
	}

	public List<GUIObject> FindAll(string textOrTexture) {
		return Shown().FindAll(obj => obj is GUIText ? ((GUIText)obj).text == textOrTexture : obj.textureName == textOrTexture);
	}

	public GUIObject Find(string textOrTexture) {
		List<GUIObject> found = FindAll(textOrTexture);
		return found.Count > 0 ? found[0] : null;
	}

	/// <summary>The object's centre in screen pixels from the top-left corner.</summary>
	public static Vector2 ScreenPoint(GUIObject obj) {
		float pixelsPerMeter = Screen.width / CameraController.widthInMeters;
		Vector2 centre = (obj.positionInMeters - CameraController.cameraPosition) * pixelsPerMeter;
		return new Vector2(Screen.width / 2 + centre.x, Screen.height / 2 - centre.y);
	}
}
