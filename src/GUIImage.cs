/*
 * Gives each image a mesh renderer and sets its texture, layer and placement, in world meters or
 * in reference-screen pixels.
 */
using UnityEngine;

/// <summary>
/// A textured quad, drawn by its renderer.
/// </summary>
public class GUIImage : GUIObject {
	public bool option;

	public GUIImage(bool option = false) {
		this.option = option;
		gameObject.AddComponent<MeshRenderer>();
	}

	public GUIImage(string textureName, float layer, Vector2 position, Vector2 size, bool option = false) : this(option) {
		this.textureName = textureName;
		this.layer = layer;
		positionInMeters = position;
		sizeInMeters = size;
	}

	/// <summary>
	/// A null left needs a right, and a null top a bottom, since PlaceInPixels reads the other's
	/// Value.
	/// </summary>
	public GUIImage(string textureName, float? left, float? top, float? right, float? bottom, float width, float height, float layer, bool option = false) : this(option) {
		this.textureName = textureName;
		this.layer = layer;
		PlaceInPixels(left, top, right, bottom, new Vector2(width, height));
	}
}
