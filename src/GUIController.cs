using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The registry of the scene's shown objects, and the pointer's way to them. A press goes to the
/// front-most clickable object under the pointer; a clickable image takes it and does nothing, so
/// nothing below it is reached.
/// </summary>
public class GUIController {
	public static GUIController instance;

	// A pointer that moves farther than this many screen pixels from the press is a drag.
	const float dragPixels = 20;

	public List<GUIObject> objects = new List<GUIObject>();
	GUIObject pressed;
	Vector2 pressPosition;
	bool dragged;

	public GUIController() {
		instance = this;
	}

	public void Update() {
		objects.RemoveAll(obj => obj.isDestroyed);
		Vector2 pointer = Input.mousePosition;
		Vector2 move = pointer - pressPosition;
		if (Input.GetMouseButtonDown(0)) {
			pressed = ObjectAt(PointerInMeters());
			pressPosition = pointer;
			dragged = false;
			GUIButton button = pressed as GUIButton;
			if (button != null && button.OnButtonDown != null)
				button.OnButtonDown();
			return;
		}
		if (move.x * move.x + move.y * move.y > dragPixels * dragPixels)
			dragged = true;
		if (Input.GetMouseButtonUp(0)) {
			GUIButton button = pressed as GUIButton;
			pressed = null;
			if (button == null)
				return;
			if (button.OnButtonUp != null)
				button.OnButtonUp();
			if (!dragged && !button.isDestroyed && button.Contains(PointerInMeters()) && button.OnClick != null)
				button.OnClick();
		}
	}

	GUIObject ObjectAt(Vector2 point) {
		GUIObject front = null;
		foreach (GUIObject obj in objects) {
			if (obj.isClickable && obj.Contains(point) && (front == null || obj.layer >= front.layer))
				front = obj;
		}
		return front;
	}

	static Vector2 PointerInMeters() {
		return CameraController.cameraPosition + new Vector2((Input.mousePosition.x / Screen.width - 0.5f) * CameraController.widthInMeters,
			(Input.mousePosition.y / Screen.height - 0.5f) * CameraController.heightInMeters);
	}
}
