// Stand-in for the Facebook sign-in service, which cannot be had here. A login always succeeds
// with a new token; LoginEvent tells who listens.
using UnityEngine;

public class FacebookController {
	public static FacebookController instance;

	public event Actions.VoidBoolString LoginEvent;

	string token;

	public FacebookController() {
		instance = this;
	}

	public bool IsLoggedIn() {
		return token != null;
	}

	public void CallFBLogin() {
		token = System.Guid.NewGuid().ToString();
		Debug.Log("Facebook: logged in");
		if (LoginEvent != null)
			LoginEvent(true, token);
	}

	public void CallFBLogout() {
		token = null;
		Debug.Log("Facebook: logged out");
		if (LoginEvent != null)
			LoginEvent(false, null);
	}

	public void Invite(Actions.VoidBool callback) {
		Debug.Log("Facebook: invite sent");
		callback(true);
	}
}
