// The host: does Unity's part for the game and no more. It adds UpdateController to a GameObject,
// calls its Start, then runs frames of 0.02 s, fed from one command a line:
//   click X Y             press and release at screen pixel (X, Y), origin top-left
//   drag X1 Y1 X2 Y2      press at the first point, move to the second, release
//   key Escape            press Escape for one frame
//   wait S                run S seconds of frames
//   screen                print what is on screen, front to back
//   offline / online      set the network state
// End of input or Application.Quit ends it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

class Program {
	const float frame = 0.02f;
	static UpdateController game;
	static Vector3 pointer;

	static void Main() {
		game = new GameObject("Game").AddComponent<UpdateController>();
		game.Start();
		Frame(false);
		string line;
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words[0]) {
				case "click":
					pointer = At(words[1], words[2]);
					Frame(true);
					Frame(false);
					break;
				case "drag":
					Vector3 from = At(words[1], words[2]), to = At(words[3], words[4]);
					for (int i = 0; i <= 10; i++) {
						pointer = new Vector3(from.x + (to.x - from.x) * i / 10, from.y + (to.y - from.y) * i / 10);
						Frame(true);
					}
					Frame(false);
					break;
				case "key":
					Frame(false, (KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					break;
				case "wait":
					for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture) - frame / 2; t += frame)
						Frame(false);
					break;
				case "screen":
					PrintScreen();
					break;
				case "offline":
				case "online":
					Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		PlayerPrefs.Save();
	}

	static Vector3 At(string x, string y) {
		return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), Screen.height - float.Parse(y, CultureInfo.InvariantCulture));
	}

	static void Frame(bool button, KeyCode key = KeyCode.None) {
		Input.Feed(button, pointer, key);
		game.Update();
		game.FixedUpdate();
	}

	// Each object on screen: layer, kind, texture or text, centre (and size for images) in screen
	// pixels from the top-left corner.
	static void PrintScreen() {
		float pixelsPerMeter = Screen.width / CameraController.widthInMeters;
		List<GUIObject> shown = GUIController.instance.objects.FindAll(obj => !obj.isDestroyed);
		shown.Sort((a, b) => b.layer.CompareTo(a.layer));
		Console.WriteLine("--- screen");
		foreach (GUIObject obj in shown) {
			Vector2 centre = (obj.positionInMeters - CameraController.cameraPosition) * pixelsPerMeter;
			Vector2 size = obj.sizeInMeters * pixelsPerMeter;
			float x = Screen.width / 2 + centre.x, y = Screen.height / 2 - centre.y;
			if (x + size.x / 2 < 0 || x - size.x / 2 > Screen.width || y + size.y / 2 < 0 || y - size.y / 2 > Screen.height)
				continue;
			GUIText text = obj as GUIText;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.##} {1,-13} {2,-28} at {3:0},{4:0}{5}", obj.layer, obj.GetType().Name,
				text != null ? "\"" + text.text.Replace("\n", "\\n") + "\"" : obj.textureName, x, y,
				text != null ? string.Empty : string.Format(CultureInfo.InvariantCulture, " size {0:0}x{1:0}", size.x, size.y)));
		}
		GameObject music = MainMenuController.instance.themeMusic;
		if (music != null)
			Console.WriteLine("music: " + (music.GetComponent<AudioSource>().mute ? "muted" : "playing"));
		Console.WriteLine("coins: " + Settings.money);
	}
}
