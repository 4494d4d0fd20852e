using UnityEngine;

/// <summary>
/// An image drawn with its colour's alpha, such as the popups' fading backdrops.
/// </summary>
public class GUIImageAlpha : GUIImage {
	public bool secondOption;

	public GUIImageAlpha(string textureName, float layer, Vector2 position, Vector2 size, bool option = false, bool secondOption = false) : base(textureName, layer, position, size, option) {
		this.secondOption = secondOption;
	}
}
