/*
 * Shows a placeholder "in development" message with no per-frame updates. After two seconds it
 * tears down the pull controller and moves on to the location selection scene.
 */
using UnityEngine;

public class NotImplementedController 
{
	#region Variables

	public static NotImplementedController instance;

	#endregion

	public NotImplementedController() //How NotImplemented works
	{
		instance = this;

		// No per-frame callback is needed because the scene only waits for the timer.
		UpdateController.toUpdate = null;
		UpdateController.toFixedUpdate = null; 

		Settings.scene = Settings.Scene.Menu;

		new GamePullController();
		new GUIController();
		new SlideController(0, 0, SlideController.Mode.ReadOnly, 3); //Create all controllers

		Create();
	}

	void Create()
	{
		GUIText inDevelopmentText = new GUIText(Settings.GetText("InDevelopment"), 0.0f, new Vector2(0f, 0f), new Vector2(0.2f, 0.2f), GUIText.FontName.Font5, true, TextAnchor.MiddleCenter, false); //Create InDev text

		// The timer runs once, so after two seconds the scene always moves on, with no input from
		// the player.
		UpdateController.Timer(2.0f, delegate //After 2 seconds go to location selection
		{
			ScenePassageController.instance.LoadScene<SelectLocationController>(delegate(Actions.VoidVoid sendMeNext) 
			{
				GamePullController.Destroy();

				sendMeNext();
			});
		});
	}

}
