// Stand-in for the game's server, which cannot be had here. The network state is the engine's;
// once a login completes, the player's profile counts as updated.
using UnityEngine;

public class BackendController {
	public static BackendController instance;
	public static bool keyboardAllowed = true;

	public event Actions.VoidVoid ProfileUpdatedEvent;

	public BackendController() {
		instance = this;
		FacebookController.instance.LoginEvent += delegate(bool success, string token) {
			if (success && ProfileUpdatedEvent != null)
				ProfileUpdatedEvent();
		};
	}

	public static bool HasInternet() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
