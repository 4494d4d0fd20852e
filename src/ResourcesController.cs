using UnityEngine;

/// <summary>
/// Loads assets from the Resources folders. Load reports a missing asset; LoadIgnore does not.
/// </summary>
public class ResourcesController {
	public static Object Load(string path) {
		return Load(path, false);
	}

	public static Object Load(string path, bool option) {
		Object asset = Resources.Load(path);
		if (asset == null)
			Debug.Log("Missing resource: " + path);
		return asset;
	}

	public static Object LoadIgnore(string path) {
		return Resources.Load(path);
	}
}
