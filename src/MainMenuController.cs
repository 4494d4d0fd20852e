/*
 * Builds the main menu scene. The constructor replaces any earlier menu instance, registers Update
 * as the per-frame callback, sets up the shared controllers and camera, and then calls Create to
 * lay out the background, the Facebook button and the Play button. The Facebook button stays
 * hidden while the player is logged in, and login events bring it back when they are not. Pressing
 * Play unsubscribes from login events and tears down the pull controller before the location
 * selection scene loads.
 */
using UnityEngine;

public class MainMenuController
{
	#region Variables

	public static MainMenuController instance;

    public static bool isPreordered = false;

    public GameObject themeMusic;

	GUIButton facebookButton;
	GUIText facebookText;
	bool facebookHidden = false;

	GUIButton start;
	GUIText startText;

	#endregion

	public MainMenuController():this(true){}

	public MainMenuController(bool preorder) //How MainMenu works
	{
        // The flag only ever turns on. The parameterless constructor passes true, which leaves it
        // unchanged, and passing false sets it to true for good.
        isPreordered = isPreordered || !preorder;
		// Destroying the earlier menu removes its theme music and clears its Facebook references
		// before this instance takes the static slot.
		if(instance != null) instance.Destroy();
		instance = this;

		UpdateController.toUpdate = Update;
		UpdateController.toFixedUpdate = null; 

		Settings.scene = Settings.Scene.Menu;

		AnimationBox.LoadAnimations();
		AnimationController.Create();
		new GamePullController();
		new GUIController();
		new SlideController(38.4f, 21.6f, SlideController.Mode.ReadOnly, 3);
		CameraController.ResizeCamera(21.6f); //Create all controllers

		Create(); //Creates the level
		AdsControllerNew.instance.HideBanner();
	}

	#region Facebook

	void OnFacebookLogin(bool success, string token)
	{
		UpdateFacebookButton();
	}

	/// <summary>
	/// Hides the button by moving it and its text 1000 meters on each axis, far outside the 38.4 by
	/// 21.6 slide area. facebookHidden records which state is applied, so the offset is added or
	/// removed only once per change.
	/// </summary>
	void UpdateFacebookButton()
	{
		var isLoggedIn = FacebookController.instance.IsLoggedIn();
		if(facebookText != null)
			facebookText.text = FacebookController.instance.IsLoggedIn() ? string.Empty : "Login";

		if (!isLoggedIn && facebookHidden)
		{
			if(facebookButton != null)
				facebookButton.positionInMeters -= new Vector2(1000, 1000);
			if(facebookText != null)
				facebookText.positionInMeters -= new Vector2(1000, 1000);
			facebookHidden = false;
		}
		else if (isLoggedIn && !facebookHidden)
		{
			if(facebookButton != null)
				facebookButton.positionInMeters += new Vector2(1000, 1000);
			if(facebookText != null)
				facebookText.positionInMeters += new Vector2(1000, 1000);
			facebookHidden = true;
		}
	}

	#endregion

	void Create()
	{
		Debug.Log(Settings.language);

		GUIImage back = new GUIImage(true);
		back.layer = -4;
		back.texture = ResourcesController.Load("Textures/Interface/Start/Back") as Texture;
		back.positionInMeters = new Vector2(0, 0);
		back.sizeInMeters = new Vector2(-1f, -1f);
		back.isStatic = true; //Background image

		float fbButtonPosY = -11.18f;

		// Create subscribes here, and the Play handler unsubscribes, so each menu instance stays
		// subscribed only while it is shown.
		FacebookController.instance.LoginEvent += OnFacebookLogin;

		// The null checks keep Create from making a second button or text while references from an
		// earlier Create still exist.
		if(facebookText == null)
			facebookText = new GUIText(FacebookController.instance.IsLoggedIn() ? string.Empty : "Login", -2.9f, new Vector2(1f, fbButtonPosY + 0.18f), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5); //Facebook text

		if(facebookButton == null)
        {
			facebookButton = new GUIButton("Textures/Interface/Buttons/FBButton", -3, new Vector2(0f, fbButtonPosY), new Vector2(-1f, -1f), true);
			facebookButton.OnButtonDown = delegate //Facebook down
			{
				facebookText.positionInMeters += new Vector2(0.03f, -0.3f);
				facebookButton.textureName = "Textures/Interface/Buttons/FBButtonPushed";
			};
			facebookButton.OnButtonUp = delegate //Facebook up
			{
				// Resetting to a fixed position, instead of subtracting the press offset, keeps
				// repeated presses from moving the text further each time.
				facebookText.positionInMeters = new Vector2(1f, fbButtonPosY + 0.18f);
				facebookButton.textureName = "Textures/Interface/Buttons/FBButton";
			};
			facebookButton.OnClick = delegate //Facebook click
			{
				if (!BackendController.HasInternet())
				{
					new MessagePopupMenu("Error", "Internet connection\nunavailable.", null, 10f);
					return;
				}
				if (!FacebookController.instance.IsLoggedIn())
				{
					FacebookController.instance.CallFBLogin();
				}
            };
		}
		UpdateFacebookButton();

		startText = new GUIText("Play", -2.9f, new Vector2(0f, -15.5f), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5); //Start text
		startText.textColor = new Color(0.19f, 0.21f, 0.21f, 1.0f);

		start = new GUIButton(true);
		start.layer = -3;
		start.texture = ResourcesController.Load("Textures/Interface/Buttons/GreenButton") as Texture;
		start.positionInMeters = new Vector2(0, -16f);
		start.sizeInMeters = new Vector2(-1f, -1f);
		start.OnButtonDown = delegate //Start down
		{
			start.positionInMeters = new Vector2(0, -16f);
			start.texture = ResourcesController.Load("Textures/Interface/Buttons/GreenButtonPushed") as Texture;
			start.sizeInMeters = new Vector2(-1f, -1f);
			startText.positionInMeters = new Vector2(0.03f, -15.7f);
		};
		start.OnButtonUp = delegate //Start up
		{
			start.positionInMeters = new Vector2(0, -16f);
			start.texture = ResourcesController.Load("Textures/Interface/Buttons/GreenButton") as Texture;
			start.sizeInMeters = new Vector2(-1f, -1f);
			startText.positionInMeters = new Vector2(0, -15.5f);
		};
		start.OnClick = delegate //Start click
		{
			ScenePassageController.instance.LoadScene<SelectLocationController>(delegate(Actions.VoidVoid sendMeNext)
			{
				// Runs during the scene change, before sendMeNext continues it. Dropping the
				// references and the login handler stops a later login from updating this menu's
				// button.
				facebookText = null;
				facebookButton = null;
				FacebookController.instance.LoginEvent -= OnFacebookLogin;

				GamePullController.Destroy();

				sendMeNext();
			});
		};
	}

	public void Destroy()
	{
		AudioController.instance.RemoveAudio(themeMusic); //Destroy music from MainMenu

		facebookText = null;
		facebookButton = null;
	}

	void Update(float deltaTime) 
	{
		// The music is created on the first frame and created again if the reference is ever null,
		// for example after Destroy.
		if(themeMusic == null)
		{
			themeMusic = AudioController.instance.CreateAudio("them", true, true);
			themeMusic.GetComponent<AudioSource>().volume = 0.7f;
		}

		// Escape first asks UpdateController to close open menus, and the app quits only when
		// RemoveMenus returns false.
		if (Input.GetKeyDown(KeyCode.Escape) && BackendController.keyboardAllowed)
		if(!UpdateController.RemoveMenus())
		{
			Debug.Log("QUIT");
			Application.Quit();
		}

		AnimationController.Update(deltaTime);
		// Meters per screen pixel. For example, a camera 38.4 meters wide on a 1920-pixel screen
		// gives 0.02.
		SlideController.frictionDelta = CameraController.widthInMeters / Screen.width;
		SlideController.instance.Update(deltaTime);
	}

}
