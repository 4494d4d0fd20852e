using UnityEngine;

/// <summary>
/// Passes from one scene to the next. The old scene's cleanup runs first and calls the step that
/// resets the camera and the scene clock and builds the new scene.
/// </summary>
public class ScenePassageController {
	public static ScenePassageController instance;

	public ScenePassageController() {
		instance = this;
	}

	public void LoadScene<T>(Actions.VoidVoidVoid cleanup) where T : new() {
		cleanup(delegate {
			CameraController.cameraPosition = new Vector2(0, 0);
			UpdateController.timeSinceLevelLoad = 0;
			new T();
		});
	}
}
