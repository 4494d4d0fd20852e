/*
 * Shows a level popup before play. It contains a window, the level title, play and close buttons,
 * and three empty star outlines, with filled stars on top for as many as the stars argument. It
 * also shows a high-score panel when there is a record, or a picture when there is none. Objects
 * are copied into sizes and positions and scaled about the camera position by allSize, which a
 * fixed-update callback raises from 0 to 1 while the backdrop fades up to 0.7 alpha. Destroy
 * reverses this with a second callback that shrinks allSize and destroys everything once it
 * reaches 0. Play calls onFirstAction and closes without onEnd; the close button closes with
 * onEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using MyExtensions;
using System.Linq;

public class LevelInfoMenu {
	public static LevelInfoMenu instance;

	List<GUIObject> objects;
	List<Vector2> sizes;
	List<Vector2> positions;
	Actions.VoidVoid onEnd;
	GUIObject black;
	float allSize;
	public LevelInfoMenu(int level, GameController.LevelTargets targets, int record,int stars, Actions.VoidVoid onFirstAction = null, Actions.VoidVoid _onEnd = null, float deltaLayer = 0) {
		// Every layer below is a constant minus deltaLayer, so this decrement moves them all up by
		// one. With the default 0, the window lands on -1 - (-1) = 0.
		deltaLayer--;
		objects = new List<GUIObject>();
		sizes = new List<Vector2>();
		positions = new List<Vector2>();
		instance = this;
		onEnd = _onEnd;

		new SlideController(0,0,SlideController.Mode.ReadOnly,3);

		// The backdrop is kept out of objects, so Scale never resizes or moves it. It is placed at
		// the camera position directly and destroyed separately.
		black = new GUIImageAlpha("Textures/Black", -1.1f - deltaLayer,new Vector2(0,0) + CameraController.cameraPosition,new Vector2(CameraController.widthInMeters,CameraController.heightInMeters));
		black.color = new Color(1,1,1,0);
		black.isClickable = true;


		objects.Add(new GUIImage("Textures/Interface/Options/Window", -1f - deltaLayer,new Vector2(0,0),new Vector2(-1,-1)));
		GUIText playText = new GUIText("Play",-0.4f - deltaLayer,new Vector2(0,-7f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		playText.textColor = new Color(0.19f,0.21f,0.21f,1);
		GUIText levelText = new GUIText("Level " + (level+1).ToString(),-0.4f - deltaLayer,new Vector2(0,8.5f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		objects.Add(playText);
		objects.Add(levelText);

		GUIButton play = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f - deltaLayer,new Vector2(0,-7.5f),new Vector2(-1,-1));
		play.OnButtonDown = delegate {
			// Release sets an absolute position that includes the camera offset, because Scale
			// adds the camera position to every object.
			playText.positionInMeters += new Vector2(0,-0.2f);
			play.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
		};
		play.OnButtonUp = delegate {
			playText.positionInMeters = new Vector2(0,-7f) + CameraController.cameraPosition;
			play.textureName = "Textures/Interface/Buttons/GreenButton";
		};
		// Closing through play passes false, so onEnd is skipped.
		play.OnClick = delegate {
			if (onFirstAction != null)
				onFirstAction();
			Destroy(false);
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

		objects.Add(play);
		objects.Add(back);

		// The filled stars below reuse these positions and rotations so that each one covers its
		// empty outline.
		GUIImage star1 = new GUIImage("Textures/Interface/AfterWinMenu/StarEmpty", -0.99f - deltaLayer,new Vector2(-4,3),new Vector2(4,4),false);
		objects.Add(star1);
		star1.rotation = -333.22f;


		GUIImage star2 = new GUIImage("Textures/Interface/AfterWinMenu/StarEmpty", -0.99f - deltaLayer,new Vector2(0,4.25f),new Vector2(4,4),false);
		objects.Add(star2);


		GUIImage star3 = new GUIImage("Textures/Interface/AfterWinMenu/StarEmpty", -0.99f - deltaLayer,new Vector2(4,3),new Vector2(4,4),false);
		objects.Add(star3);
		star3.rotation = -26.61f;





		Vector2 deltaPosPopup = new Vector2(0,0);
		// With the default deltaLayer, which is -1 after the decrement, this is -5, so the filled
		// stars get layer -3 - (-5) = 2 and the record text gets 2.
		float popupPanelLayer = deltaLayer - 4;
		// Adds the panel, label and number only for a positive record; otherwise the picture takes
		// that space.
		if (record > 0) {
			objects.Add(new GUIImageAlpha("Textures/Interface/Options/Panel", -0.9f - deltaLayer, new Vector2(0,-3), new Vector2(10.5f,4),true,false));
			GUIText highScore = new GUIText("High Score ",-0.5f - deltaLayer, new Vector2(0,0),new Vector2(0.3f,0.3f), GUIText.FontName.Font5,false, TextAnchor.MiddleCenter);
			highScore.textColor = new Color(0.19f, 0.21f, 0.21f, 1);
			objects.Add(highScore);
			GUIText recordText = new GUIText("" + record,-3f - popupPanelLayer,deltaPosPopup + new Vector2(0,-3),new Vector2(0.26f,0.26f), GUIText.FontName.Font5,true, TextAnchor.MiddleCenter);
			recordText.textColor = new Color(0.19f, 0.21f, 0.21f, 1);
			objects.Add(recordText);
		}
		else {
			GUIImage deer = new GUIImage();
			deer.layer = -4.4f - popupPanelLayer;
			deer.texture = ResourcesController.Load("Textures/Interface/Map/CuteDeer") as Texture;
			deer.sizeInMeters = new Vector2(8.5f,8.5f);
			deer.positionInMeters = deltaPosPopup + new Vector2(0,-1.85f);
			deer.isStatic = true;
			deer.isClickable = false;
			objects.Add(deer);
		}
		// One filled star per threshold passed: stars = 2 adds the first two, and stars of 3 or
		// more adds all three.
		if (stars > 0) {
			GUIImage star1x = new GUIImage();
			star1x.layer = -3f - popupPanelLayer;
			star1x.texture = ResourcesController.Load("Textures/Interface/AfterWinMenu/Star") as Texture;
			star1x.sizeInMeters = new Vector2(4,4);
			star1x.positionInMeters = deltaPosPopup + new Vector2(-4,3);
			star1x.rotation = -333.22f;
			star1x.isStatic = true;
			star1x.isClickable = false;
			objects.Add(star1x);
		}
		if (stars > 1) {
			GUIImage star2x = new GUIImage();
			star2x.layer = -3f - popupPanelLayer;
			star2x.texture = ResourcesController.Load("Textures/Interface/AfterWinMenu/Star") as Texture;
			star2x.sizeInMeters = new Vector2(4,4);
			star2x.positionInMeters = deltaPosPopup + new Vector2(0,4.25f);
			star2x.isStatic = true;
			star2x.isClickable = false;
			objects.Add(star2x);
		}
		if (stars > 2) {
			GUIImage star3x = new GUIImage();
			star3x.layer = -3f - popupPanelLayer;
			star3x.texture = ResourcesController.Load("Textures/Interface/AfterWinMenu/Star") as Texture;
			star3x.sizeInMeters = new Vector2(4,4);
			star3x.positionInMeters = deltaPosPopup + new Vector2(4,3);
			star3x.rotation = -26.61f;
			star3x.isStatic = true;
			star3x.isClickable = false;
			objects.Add(star3x);
		}
		// Runs after the conditional objects, so the number of copied entries changes with record
		// and stars.
		foreach(GUIObject obj in objects) {
			sizes.Add(obj.sizeInMeters);
			positions.Add(obj.positionInMeters);
		}
		allSize = 0;
		bool isScaled = false;
		Scale(0);

		UpdateController.AddFixedUpdatable("LevelInfoMenu",delegate(float f) {
			allSize+=f*2;
			if (!isScaled) {
				if (allSize > 1) {
					allSize = 1;
					isScaled = true;
				}
				Scale(allSize);
			}
			// The backdrop alpha follows the scale factor but is capped at 0.7, even though
			// allSize keeps growing after scaling ends.
			black.color = new Color(1,1,1,Mathf.Min((allSize *0.7f),0.7f)); 
		});
	}
	void Scale(float allSizes) {
		for (int i = 0; i < objects.Count; i++) {
			objects[i].sizeInMeters = sizes[i]*allSizes;
			// Adding the camera position centres the popup on wherever the camera currently is.
			objects[i].positionInMeters = positions[i]*allSizes + CameraController.cameraPosition;
		}
	}
	public void Destroy(bool wasBack = true) {
		// allSize can exceed 1 after the open animation, so it is clamped and the menu is first
		// shown at full size.
		allSize = Mathf.Min(allSize,1);
		Scale(allSize);
		// instance is cleared and onEnd runs at once, while the objects stay on screen until the
		// shrink finishes.
		instance = null;
		if (onEnd != null) {
			if (wasBack)
				onEnd();
		}
		UpdateController.RemoveFixedUpdatable("LevelInfoMenu");
		UpdateController.AddFixedUpdatable("LevelInfoMenuDestroying",delegate(float f) {
			// Example with f = 0.25: allSize goes from 1 to 0.5 (half size, alpha 0.35) and then
			// to 0, when every object and the backdrop are destroyed and this callback removes
			// itself.
			allSize-=f*2;
			if (allSize <= 0) {
				foreach(GUIObject obj in objects) {
					obj.Destroy();
				}
				black.Destroy();
				UpdateController.RemoveFixedUpdatable("LevelInfoMenuDestroying");
			} else {
				Scale(allSize);
				black.color = new Color(1,1,1,allSize*0.7f);
			}
		});
	}
}
