using UnityEngine;

/// <summary>
/// Something shown on screen: a centre and a size in meters, and a layer (higher is in front).
/// A negative size component means that many times the texture's native size (its pixels / 50),
/// so (-1, -1) shows it at its own size; the getter gives the resolved size.
/// Objects placed in screen pixels keep their centre relative to the camera, so they stay in their
/// place on screen while the camera moves. Every object joins the scene's GUIController.
/// </summary>
public class GUIObject {
	public GameObject gameObject;
	public Texture texture;
	public float layer;
	public float rotation;
	public Color color = new Color(1, 1, 1, 1);
	public bool isStatic;
	public bool isClickable;
	public bool isDestroyed;

	bool placedOnScreen;
	Vector2 position;
	Vector2 size;

	public GUIObject() {
		gameObject = new GameObject(GetType().Name);
		GUIController.instance.objects.Add(this);
	}

	public Vector2 positionInMeters {
		get { return placedOnScreen ? position + CameraController.cameraPosition : position; }
		set { position = placedOnScreen ? value - CameraController.cameraPosition : value; }
	}

	public Vector2 sizeInMeters {
		get { return new Vector2(Resolve(size.x, texture == null ? 0 : texture.width), Resolve(size.y, texture == null ? 0 : texture.height)); }
		set { size = value; }
	}

	public string textureName {
		get { return texture == null ? null : texture.name; }
		set { texture = ResourcesController.Load(value) as Texture; }
	}

	static float Resolve(float size, int nativePixels) {
		return size < 0 ? -size * nativePixels / 50f : size;
	}

	/// <summary>
	/// The non-null one of left and right, and of top and bottom, is the centre's distance in
	/// pixels from that edge of the 1080 px wide reference screen.
	/// </summary>
	protected void PlaceInPixels(float? left, float? top, float? right, float? bottom, Vector2 sizeInPixels) {
		float metersPerPixel = CameraController.widthInMeters / 1080f;
		float halfWidth = CameraController.widthInMeters / 2;
		float halfHeight = CameraController.heightInMeters / 2;
		placedOnScreen = true;
		position = new Vector2(left != null ? left.Value * metersPerPixel - halfWidth : halfWidth - right.Value * metersPerPixel,
			top != null ? halfHeight - top.Value * metersPerPixel : bottom.Value * metersPerPixel - halfHeight);
		size = sizeInPixels * metersPerPixel;
	}

	public bool Contains(Vector2 point) {
		Vector2 delta = point - positionInMeters;
		return Mathf.Abs(delta.x) < sizeInMeters.x / 2 && Mathf.Abs(delta.y) < sizeInMeters.y / 2;
	}

	public void Destroy() {
		isDestroyed = true;
		Object.Destroy(gameObject);
	}
}
