using UnityEngine;

/// <summary>
/// The camera: its centre and the part of the world it shows, in meters. The height follows the
/// screen's aspect, so 21.6 m wide on a 1080x1920 screen is 38.4 m high.
/// </summary>
public class CameraController {
	public static float widthInMeters;
	public static float heightInMeters;
	public static Vector2 cameraPosition;

	public static void ResizeCamera(float width) {
		widthInMeters = width;
		heightInMeters = width * Screen.height / Screen.width;
	}
}
