/// <summary>
/// The delegate types the game hands around, named by what they return and take.
/// </summary>
public class Actions {
	public delegate void VoidVoid();
	public delegate void VoidInt(int value);
	public delegate void VoidFloat(float value);
	public delegate void VoidBool(bool value);
	// A scene's cleanup: it gets the step that builds the next scene and must call it last.
	public delegate void VoidVoidVoid(VoidVoid next);
	public delegate void VoidBoolString(bool success, string token);
}
