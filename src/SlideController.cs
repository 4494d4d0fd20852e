using UnityEngine;

/// <summary>
/// Scrolls the camera by dragging. The newest one is in charge. ReadOnly never moves the camera.
/// Slide moves it with the pointer, lets a released slide slow to a stop, and keeps the view
/// inside the extents: an extent (a, b) keeps the view between -a and b, and centres a view that
/// is larger than that.
/// </summary>
public class SlideController {
	public enum Mode { ReadOnly, Slide }

	public static SlideController instance;
	// Meters the camera moves for each screen pixel the pointer moves.
	public static float frictionDelta;

	// The part of its speed a released slide keeps after one second.
	const float slowDown = 0.02f;

	Vector2 xExtent;
	Vector2 yExtent;
	Mode mode;
	public int option;
	Vector2 lastPointer;
	Vector2 velocity;

	public SlideController(float height, float width, Mode mode, int option = 3) : this(new Vector2(width / 2, width / 2), new Vector2(height / 2, height / 2), mode, option) {
	}

	public SlideController(Vector2 xExtent, Vector2 yExtent, Mode mode, int option) {
		instance = this;
		this.xExtent = xExtent;
		this.yExtent = yExtent;
		this.mode = mode;
		this.option = option;
	}

	public void Update(float deltaTime) {
		if (mode == Mode.ReadOnly)
			return;
		Vector2 pointer = Input.mousePosition;
		Vector2 position = CameraController.cameraPosition;
		if (Input.GetMouseButton(0)) {
			if (!Input.GetMouseButtonDown(0)) {
				Vector2 move = (lastPointer - pointer) * frictionDelta;
				position += move;
				velocity = move / deltaTime;
			} else {
				velocity = new Vector2(0, 0);
			}
			lastPointer = pointer;
		} else {
			position += velocity * deltaTime;
			velocity = velocity * Mathf.Pow(slowDown, deltaTime);
		}
		CameraController.cameraPosition = new Vector2(Clamp(position.x, xExtent, CameraController.widthInMeters), Clamp(position.y, yExtent, CameraController.heightInMeters));
	}

	static float Clamp(float centre, Vector2 extent, float view) {
		float min = -extent.x + view / 2;
		float max = extent.y - view / 2;
		return min > max ? (min + max) / 2 : Mathf.Clamp(centre, min, max);
	}
}
