/// <summary>
/// The pool of the current scene's objects. Each scene makes one; Destroy removes every object
/// that scene made, before the next scene is built.
/// </summary>
public class GamePullController {
	public static GamePullController instance;

	public GamePullController() {
		instance = this;
	}

	public static void Destroy() {
		foreach (GUIObject obj in GUIController.instance.objects) {
			obj.Destroy();
		}
	}
}
