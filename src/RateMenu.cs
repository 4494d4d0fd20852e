/*
 * Shows a rate popup that grows from the camera centre over a fading backdrop and shrinks away
 * when closed. The constructor registers a "RateMenu" step that scales the objects up. Destroy
 * swaps it for "RateMenuDestroying", which scales them down through the shared allSize and
 * destroys them at zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup asking the player to rate the game, built like LevelInfoMenu: positions are stored
/// relative to the camera, Scale adds cameraPosition back, and the backdrop is kept out of
/// objects, so it is never scaled. Rate is remembered under "DidRateGame", so the map asks no
/// more.
/// </summary>
public class RateMenu {
	public static RateMenu instance;

	List<GUIObject> objects;
	List<Vector2> sizes;
	List<Vector2> positions;
	Actions.VoidVoid onEnd;
	GUIObject black;
	/// <summary>
	/// A field rather than a local, so Destroy can start the shrink from the size the growth
	/// reached.
	/// </summary>
	float allSize;
	public RateMenu(Actions.VoidVoid _onEnd = null, float deltaLayer = 0) {
		objects = new List<GUIObject>();
		sizes = new List<Vector2>();
		positions = new List<Vector2>();
		instance = this;
		onEnd = _onEnd;

		new SlideController(0,0,SlideController.Mode.ReadOnly,3);

		// Centred on the camera at full size from the start and clickable, it blocks presses on
		// whatever lies below.
		black = new GUIImageAlpha("Textures/Black", -1.1f - deltaLayer,new Vector2(0,0) + CameraController.cameraPosition,new Vector2(CameraController.widthInMeters,CameraController.heightInMeters));
		black.color = new Color(1,1,1,0);
		black.isClickable = true;

		// Layers are base values minus deltaLayer, so a larger deltaLayer puts the popup further
		// back.
		objects.Add(new GUIImage("Textures/Interface/Options/Window", -1f - deltaLayer,new Vector2(0,0),new Vector2(-1,-1)));
		objects.Add(new GUIText("Rate us",-0.4f - deltaLayer,new Vector2(0,8.5f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter));
		GUIText questionText = new GUIText("Do you enjoy the game?\nPlease rate it!",-0.4f - deltaLayer,new Vector2(0,1),new Vector2(0.2f,0.2f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		questionText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(questionText);

		GUIText rateText = new GUIText("Rate",-0.4f - deltaLayer,new Vector2(0,-7f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		rateText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(rateText);

		GUIButton rate = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f - deltaLayer,new Vector2(0,-7.5f),new Vector2(-1,-1));
		rate.OnButtonDown = delegate {
			rateText.positionInMeters += new Vector2(0,-0.2f);
			rate.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
		};
		rate.OnButtonUp = delegate {
			rateText.positionInMeters = new Vector2(0,-7f) + CameraController.cameraPosition;
			rate.textureName = "Textures/Interface/Buttons/GreenButton";
		};
		rate.OnClick = delegate {
			PlayerPrefs.SetInt("DidRateGame", 1);
			PlayerPrefs.Save();
			Application.OpenURL("market://details?id=" + Application.identifier);
			Destroy();
		};

		GUIButton back = new GUIButton("Textures/Interface/Buttons/exitButton", -0.7f - deltaLayer,new Vector2(8,7), new Vector2(2.5f,2.5f));
		back.OnButtonDown = delegate {
			back.textureName = "Textures/Interface/Buttons/exitButtonPushed";
		};
		back.OnButtonUp = delegate {
			back.textureName = "Textures/Interface/Buttons/exitButton";
		};
		back.OnClick = delegate {
			Destroy();
		};

		objects.Add(rate);
		objects.Add(back);

		foreach(GUIObject obj in objects) {
			sizes.Add(obj.sizeInMeters);
			positions.Add(obj.positionInMeters);
		}
		allSize = 0;
		bool isScaled = false;
		Scale(0);

		UpdateController.AddFixedUpdatable("RateMenu",delegate(float f) {
			allSize+=f*2;
			if (!isScaled) {
				if (allSize > 1) {
					allSize = 1;
					isScaled = true;
				}
				Scale(allSize);
			}
			// Alpha is allSize times 0.7, capped at 0.7, so it reaches 0.7 with full size at half
			// a second.
			black.color = new Color(1,1,1,Mathf.Min((allSize *0.7f),0.7f));
		});
	}
	void Scale(float allSizes) {
		for (int i = 0; i < objects.Count; i++) {
			objects[i].sizeInMeters = sizes[i]*allSizes;
			objects[i].positionInMeters = positions[i]*allSizes + CameraController.cameraPosition;
		}
	}
	/// <summary>
	/// Rate and the exit button both close here; onEnd runs at the start of the shrink.
	/// </summary>
	public void Destroy() {
		// allSize keeps rising after the growth ends, about 6 after three seconds; capping it at 1
		// makes the shrink take half a second however long the popup was open.
		allSize = Mathf.Min(allSize,1);
		Scale(allSize);
		// Cleared before onEnd runs, so onEnd sees RateMenu.instance as null.
		instance = null;
		if (onEnd != null) {
			onEnd();
		}
		// The growth step must go first: both changing allSize by 2f a frame would cancel out, and
		// the popup would never close.
		UpdateController.RemoveFixedUpdatable("RateMenu");
		UpdateController.AddFixedUpdatable("RateMenuDestroying",delegate(float f) {
			// From 1 at 0.02 s frames this reaches zero after about 25 frames; then everything,
			// backdrop included, is destroyed and the step removes itself.
			allSize-=f*2;
			if (allSize <= 0) {
				foreach(GUIObject obj in objects) {
					obj.Destroy();
				}
				black.Destroy();
				UpdateController.RemoveFixedUpdatable("RateMenuDestroying");
			} else {
				Scale(allSize);
				black.color = new Color(1,1,1,allSize*0.7f);
			}
		});
	}
}
