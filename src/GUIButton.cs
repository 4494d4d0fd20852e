using UnityEngine;

/// <summary>
/// A clickable image. A press on it calls OnButtonDown; the release calls OnButtonUp, then
/// OnClick if the pointer is still on it and did not drag.
/// </summary>
public class GUIButton : GUIImage {
	public Actions.VoidVoid OnClick;
	public Actions.VoidVoid OnButtonDown;
	public Actions.VoidVoid OnButtonUp;

	public GUIButton(bool option = false) : base(option) {
		isClickable = true;
	}

	public GUIButton(string textureName, float layer, Vector2 position, Vector2 size, bool option = false) : base(textureName, layer, position, size, option) {
		isClickable = true;
	}

	public GUIButton(string textureName, float? left, float? top, float? right, float? bottom, float width, float height, float layer, bool option = false) : base(textureName, left, top, right, bottom, width, height, layer, option) {
		isClickable = true;
	}
}
