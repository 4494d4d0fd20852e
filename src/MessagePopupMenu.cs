/*
 * Shows a message popup with a title, body text and an Okay button, using the same pattern as the
 * level popup. Objects are copied, then scaled about the camera position from 0 to 1 by a
 * fixed-update callback while the backdrop fades to 0.7 alpha, and after Destroy a second callback
 * shrinks and destroys them. Okay is the only close action set up here, and closing always calls
 * onEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using MyExtensions;
using System.Linq;

public class MessagePopupMenu {
	public static MessagePopupMenu instance;

	List<GUIObject> objects;
	List<Vector2> sizes;
	List<Vector2> positions;
	Actions.VoidVoid onEnd;
	GUIObject black;
	float allSize;
	public MessagePopupMenu(string title, string text, Actions.VoidVoid _onEnd = null, float deltaLayer = 0) {
		objects = new List<GUIObject>();
		sizes = new List<Vector2>();
		positions = new List<Vector2>();
		instance = this;
		onEnd = _onEnd;

		// Layers below are a constant minus deltaLayer, so negating it makes a positive argument
		// raise them. For example, 2 puts the background at -1 + 2 = 1.
		deltaLayer*=-1;

		new SlideController(0,0,SlideController.Mode.ReadOnly,3);

		black = new GUIImageAlpha("Textures/Black", -1.1f - deltaLayer,new Vector2(0,0) + CameraController.cameraPosition,new Vector2(CameraController.widthInMeters,CameraController.heightInMeters));
		black.color = new Color(1,1,1,0);
		black.isClickable = true;

		objects.Add(new GUIImage("Textures/Interface/AchievmentMenu/Background", -1f - deltaLayer,new Vector2(0,0),new Vector2(-1,-1)));
		GUIText titleText = new GUIText(title,-0.4f - deltaLayer,new Vector2(0,10f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		objects.Add(titleText);

		Vector2 textPos = new Vector2(0,1);
		GUIText messageText = new GUIText(text,-0.4f - deltaLayer,textPos,new Vector2(0.2f,0.2f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		messageText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(messageText);


		// The button and its label share this centre, with the label 0.35 above it.
		Vector2 okayPos = new Vector2(0,-8);
		GUIText okayText = new GUIText("Okay",-0.4f - deltaLayer,okayPos + new Vector2(0,0.35f),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		okayText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(okayText);

		GUIButton okay = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f - deltaLayer,okayPos,new Vector2(8,4));
		okay.OnButtonDown = delegate {
			okayText.positionInMeters += new Vector2(0,-0.2f);
			okay.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
		};
		okay.OnButtonUp = delegate {
			// Restored as an absolute position including the camera offset, because Scale adds it
			// to every object.
			okayText.positionInMeters = okayPos + new Vector2(0,0.35f) + CameraController.cameraPosition;
			okay.textureName = "Textures/Interface/Buttons/GreenButton";
		};
		okay.OnClick = delegate {
			Destroy();
		};
		objects.Add(okay);




		foreach(GUIObject obj in objects) {
			sizes.Add(obj.sizeInMeters);
			positions.Add(obj.positionInMeters);
		}
		allSize = 0;
		bool isScaled = false;
		Scale(0);

		UpdateController.AddFixedUpdatable("MessagePopupMenu",delegate(float f) {
			allSize+=f*2;
			if (!isScaled) {
				if (allSize > 1) {
					allSize = 1;
					isScaled = true;
				}
				Scale(allSize);
			}
			// The alpha is capped at 0.7 because allSize keeps growing after the open animation
			// ends.
			black.color = new Color(1,1,1,Mathf.Min((allSize *0.7f),0.7f)); 
		});
	}
	void Scale(float allSizes) {
		for (int i = 0; i < objects.Count; i++) {
			objects[i].sizeInMeters = sizes[i]*allSizes;
			objects[i].positionInMeters = positions[i]*allSizes + CameraController.cameraPosition;
		}
	}

	public void Destroy() {
		// Clamps the overgrown allSize so the shrink starts from full size.
		allSize = Mathf.Min(allSize,1);
		Scale(allSize);
		instance = null;
		if (onEnd != null) {
			onEnd();
		}
		UpdateController.RemoveFixedUpdatable("MessagePopupMenu");
		UpdateController.AddFixedUpdatable("MessagePopupMenuDestroying",delegate(float f) {
			// With f = 0.25, two ticks take allSize from 1 through 0.5 to 0. At that point the
			// objects and backdrop are destroyed and this callback removes itself.
			allSize-=f*2;
			if (allSize <= 0) {
				foreach(GUIObject obj in objects) {
					obj.Destroy();
				}
				black.Destroy();
				UpdateController.RemoveFixedUpdatable("MessagePopupMenuDestroying");
			} else {
				Scale(allSize);
				black.color = new Color(1,1,1,allSize*0.7f);
			}
		});
	}
}
