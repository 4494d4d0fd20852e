/*
 * Builds a coin shop popup over the current view and animates it open on the fixed update. The
 * constructor creates the objects, records each one's full-size size and position, and collapses
 * them with Scale(0). It then registers a step under "BankMenu" that grows them back while fading
 * in the backdrop. A paid purchase adds coins to the saved money and refreshes both labels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coin shop popup, built like InventoryMenu. Everything in objects grows from the centre of the
/// view together, using the full-size sizes and positions recorded once the layout is built.
/// Purchases go through the store; a paid one adds its coins.
/// </summary>
public class BankMenu {
	public static BankMenu instance;

	/// <summary>
	/// Index-aligned: entry i of sizes and positions belongs to objects[i].
	/// </summary>
	List<GUIObject> objects;
	List<Vector2> sizes;
	List<Vector2> positions;
	Actions.VoidVoid onEnd;
	GUIText moneyText;
	public BankMenu(Actions.VoidVoid onMoneyChange = null, Actions.VoidVoid _onEnd = null, float deltaLayer = 1) {
		objects = new List<GUIObject>();
		sizes = new List<Vector2>();
		positions = new List<Vector2>();
		onEnd = _onEnd;
		instance = this;

		// As the newest slide controller, and a ReadOnly one, it keeps the camera from scrolling
		// under the popup.
		new SlideController(0,0,SlideController.Mode.ReadOnly,3);

		// Full-screen and clickable, the backdrop takes every press that misses a front object, so
		// taps beside the window reach nothing below; it starts transparent.
		GUIImageAlpha black = new GUIImageAlpha("Textures/Black", -1.2f + deltaLayer, new Vector2(0,0), new Vector2(CameraController.widthInMeters,CameraController.heightInMeters));
		black.color = new Color(1,1,1,0);
		black.isClickable = true;
		objects.Add(black);
		objects.Add(new GUIImage("Textures/Interface/Inventory/Window",-1.1f + deltaLayer,new Vector2(0,0),new Vector2(-1,-1)));
		GUIText title = new GUIText("Bank",-0.4f + deltaLayer,new Vector2(0,12.5f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		objects.Add(title);
		GUIButton back = new GUIButton("Textures/Interface/Buttons/exitButton", -1f + deltaLayer,new Vector2(8,11), new Vector2(2.5f,2.5f));
		back.OnButtonDown = delegate {
			back.textureName = "Textures/Interface/Buttons/exitButtonPushed";
		};
		back.OnButtonUp = delegate {
			back.textureName = "Textures/Interface/Buttons/exitButton";
		};
		back.OnClick = delegate {
			Destroy();
		};
		objects.Add(back);
		moneyText = new GUIText(Settings.money.ToString(),-0.5f + deltaLayer, new Vector2(0,-11),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,true,TextAnchor.MiddleCenter);
		moneyText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.6f + deltaLayer,new Vector2(0,-11.03f),new Vector2(-1,-1)));
		objects.Add(moneyText);
		objects.Add(new GUIImage("Textures/Interface/Achievments/Coin",-0.4f + deltaLayer,new Vector2(-3.5f,-11),new Vector2(2.25f,2.25f)));

		// One row a coin pack: the coins it gives and its price in the store.
		CreateLine(onMoneyChange,0,1000,"$0.99",deltaLayer);
		CreateLine(onMoneyChange,1,5000,"$3.99",deltaLayer);
		CreateLine(onMoneyChange,2,12000,"$7.99",deltaLayer);
		// These are read through the getters, so a (-1, -1) size is stored as the texture's
		// resolved size in meters; positions are offsets that Scale adds to the camera position.
		foreach(GUIObject obj in objects) {
			sizes.Add(obj.sizeInMeters);
			positions.Add(obj.positionInMeters);
		}
		float allSize = 0;
		bool isScaled = false;
		Scale(0);
		// allSize grows by twice the step, so 0.02 s frames add 0.04 each and full size comes
		// after about 25 frames, half a second.
		UpdateController.AddFixedUpdatable("BankMenu",delegate(float f) {
			allSize+=f*2;
			if (!isScaled) {
				if (allSize > 1) {
					allSize = 1;
					isScaled = true;
				}
				Scale(allSize);
			}
			// The backdrop is objects[0]: it keeps its full-screen size and only its alpha animates.
			black.sizeInMeters = sizes[0];
			black.color = new Color(1,1,1,Mathf.Min(allSize,0.7f));
		});
	}
	/// <summary>
	/// At 0 every object is a point at the camera centre, at 1 the full layout; at 0.5 the exit
	/// button recorded at (8, 11) sits at (4, 5.5) from the centre.
	/// </summary>
	void Scale(float allSizes) {
		for (int i = 0; i < objects.Count; i++) {
			objects[i].sizeInMeters = sizes[i]*allSizes;
			objects[i].positionInMeters = positions[i]*allSizes + CameraController.cameraPosition;
		}
	}
	/// <summary>
	/// Rows step 4.92 units down from deltaY = 7, as in InventoryMenu.
	/// </summary>
	void CreateLine(Actions.VoidVoid onMoneyChange,int number,int coins,string price, float deltaLayer) {
		// Rows 0, 1 and 2 get deltaY 7, 2.08 and -2.84.
		float deltaY = 7 - number * 4.92f;
		objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.7f + deltaLayer,new Vector2(0,-2.18f+ deltaY),new Vector2(16,5.2f)));
		objects.Add(new GUIImage("Textures/Interface/Achievments/Coin",-0.5f + deltaLayer,new Vector2(-5.7f,-2.02f + deltaY),new Vector2(2f,2f)));
		GUIText coinsText = new GUIText(coins.ToString(),-0.5f + deltaLayer, new Vector2(-4.35f,-2f + deltaY),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,true,TextAnchor.MiddleLeft);
		coinsText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(coinsText);
		GUIText priceText = new GUIText(price,-0.4f + deltaLayer,new Vector2(4.2f,-2.06f + deltaY),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		priceText.textColor = new Color(0.19f,0.21f,0.21f,1);
		GUIButton buy = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f + deltaLayer,new Vector2(4.2f, -2.18f + deltaY), new Vector2(5.7f,3.5f));
		buy.OnClick = delegate {
			// The product id is "coins" plus the pack's coin count, such as coins1000.
			IAPController.instance.BuyProduct("coins" + coins, delegate(bool paid) {
				if (!paid) {
					new MessagePopupMenu("Error", "Purchase failed.", null, 1f + deltaLayer);
					return;
				}
				// The setter saves the new total at once.
				Settings.money += coins;
				moneyText.text = Settings.money.ToString();
				if (onMoneyChange != null) {
					onMoneyChange();
				}
			});
		};
		buy.OnButtonDown = delegate {
			priceText.positionInMeters += new Vector2(0,-0.2f);
			buy.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
		};
		buy.OnButtonUp = delegate {
			// The label is reset to its absolute spot rather than by undoing the shift, so
			// repeated presses cannot make it drift.
			priceText.positionInMeters = new Vector2(4.2f,-2.06f + deltaY) + CameraController.cameraPosition;
			buy.textureName = "Textures/Interface/Buttons/GreenButton";
		};
		objects.Add(buy);
		objects.Add(priceText);
	}
	/// <summary>
	/// Closes at once, as InventoryMenu does. onEnd runs before the update is unregistered.
	/// </summary>
	public void Destroy() {
		// objects holds the backdrop too, so the whole shop goes at once.
		foreach(GUIObject obj in objects) {
			obj.Destroy();
		}
		if (onEnd != null) {
			onEnd();
		}
		UpdateController.RemoveFixedUpdatable("BankMenu");
		instance = null;
	}
}
