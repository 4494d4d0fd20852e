/// <summary>
/// The about text in a message popup. deltaLayer counts like OptionsMenu's (layers x - deltaLayer)
/// and MessagePopupMenu negates its own, so it is handed on negated to open above the options.
/// </summary>
public class AboutMenu : MessagePopupMenu {
	public AboutMenu(Actions.VoidVoid _onEnd = null, float deltaLayer = 0) : base("About", Settings.GetText("About"), _onEnd, -deltaLayer) {
	}
}
