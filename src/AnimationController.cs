/// <summary>
/// The scenes create and update the animation system through this, but no menu screen plays an
/// animation, so there is nothing to create or advance.
/// </summary>
public class AnimationController {
	public static void Create() {
	}

	public static void Update(float deltaTime) {
	}
}
