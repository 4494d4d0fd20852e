/// <summary>
/// The scenes load their animations through this, but no menu screen plays one, so there is
/// nothing to load.
/// </summary>
public class AnimationBox {
	public static void LoadAnimations() {
	}
}
