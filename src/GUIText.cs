using UnityEngine;

/// <summary>
/// A line of text. Its size is the character size, and its position is the point the anchor
/// names. Placed in pixels, the character size is given in pixels too.
/// </summary>
public class GUIText : GUIObject {
	public enum FontName { Font5 }

	public string text;
	public Color textColor = new Color(1, 1, 1, 1);
	public FontName font;
	public TextAnchor anchor;
	public bool option;
	public bool secondOption;

	public GUIText(string text, float layer, Vector2 position, Vector2 size, FontName font, bool option = false, TextAnchor anchor = TextAnchor.MiddleCenter, bool secondOption = false) {
		this.text = text;
		this.layer = layer;
		positionInMeters = position;
		sizeInMeters = size;
		this.font = font;
		this.option = option;
		this.anchor = anchor;
		this.secondOption = secondOption;
	}

	public GUIText(string text, float? left, float? top, float? right, float? bottom, Vector2 size, FontName font, float layer, TextAnchor anchor = TextAnchor.MiddleCenter, bool option = false, bool secondOption = false) {
		this.text = text;
		this.layer = layer;
		PlaceInPixels(left, top, right, bottom, size);
		this.font = font;
		this.anchor = anchor;
		this.option = option;
		this.secondOption = secondOption;
	}
}
