/*
 * Builds a booster shop screen out of GUI objects: a dimming backdrop, a window, a title, close
 * and bank buttons, a money readout, and three purchase rows made by CreateLine. Each object goes
 * into objects, and its starting size and position are then copied into sizes and positions at the
 * same index, so Scale can multiply them all by one factor. A fixed-update callback under the key
 * "BankMenu" raises that factor from 0 to 1 and fades the backdrop in. Destroy destroys every
 * object at once, calls onEnd and removes the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using MyExtensions;

public class InventoryMenu {
	/// <summary>
	/// Each constructor overwrites this with the new menu, and Destroy sets it back to null.
	/// </summary>
	public static InventoryMenu instance;

	/// <summary>
	/// These three lists are parallel: sizes[i] and positions[i] hold the unscaled values of
	/// objects[i]. They are filled only after every object has been added, so any object added to
	/// objects later has no entry for Scale to read.
	/// </summary>
	List<GUIObject> objects;
	List<Vector2> sizes;
	List<Vector2> positions;
	/// <summary>
	/// One entry per CreateLine call, in call order, so the index equals that call's number
	/// argument, which the buy handler uses to find its text.
	/// </summary>
	List<GUIText> skillCountTexts;
	Actions.VoidVoid onEnd;
	GUIText moneyText;
	public InventoryMenu(Actions.VoidVoid onMoneyChange = null, Actions.VoidVoid _onEnd = null, float deltaLayer = 0) {
		objects = new List<GUIObject>();
		sizes = new List<Vector2>();
		positions = new List<Vector2>();
		skillCountTexts = new List<GUIText>();
		onEnd = _onEnd;
		instance = this;
		GUIImageAlpha black = new GUIImageAlpha("Textures/Black", -1.2f + deltaLayer, new Vector2(0,0), new Vector2(CameraController.widthInMeters,CameraController.heightInMeters));
		// The backdrop starts fully transparent; the update callback sets its alpha to the current
		// scale factor.
		black.color = new Color(1,1,1,0);
		black.isClickable = true;
		objects.Add(black);
		objects.Add(new GUIImage("Textures/Interface/Inventory/Window",-1.1f + deltaLayer,new Vector2(0,0),new Vector2(-1,-1)));
		objects.Add(new GUIImage("Textures/Interface/Gameplay/Skill1",-0.6f + deltaLayer,new Vector2(-4.2f,4.7f),new Vector2(6.5f,3.25f)));
		objects.Add(new GUIImage("Textures/Interface/Gameplay/Skill2",-0.6f + deltaLayer,new Vector2(-4.2f,-0.3f),new Vector2(6.5f,3.25f)));
		objects.Add(new GUIImage("Textures/Interface/Gameplay/Skill3",-0.6f + deltaLayer,new Vector2(-4.2f,-5.2f),new Vector2(6.5f,3.25f)));
		// This layer subtracts deltaLayer while most siblings add it, so a nonzero deltaLayer
		// moves the title the opposite way; the coin and bank button below do the same.
		GUIText title = new GUIText("Boosters",-0.4f - deltaLayer,new Vector2(0,12.5f),new Vector2(0.4f,0.4f),GUIText.FontName.Font5,false,TextAnchor.MiddleCenter);
		objects.Add(title);
		GUIButton back = new GUIButton("Textures/Interface/Buttons/exitButton", -1f + deltaLayer,new Vector2(8,11), new Vector2(2.5f,2.5f));
		// The pressed texture is shown between button down and up, and the normal one is restored
		// on release.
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
		// Starts from the stored money; the buy handlers and the bank menu's callback rewrite it
		// when money changes.
		moneyText = new GUIText(Settings.money.ToString(),-0.5f + deltaLayer, new Vector2(0,-11),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,true,TextAnchor.MiddleCenter);
		moneyText.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.6f + deltaLayer,new Vector2(0,-11.03f),new Vector2(-1,-1)));
		objects.Add(moneyText);
		GUIImage coin = new GUIImage("Textures/Interface/Achievments/Coin",-0.4f - deltaLayer,new Vector2(-3.5f,-11),new Vector2(2.25f,2.25f));
		objects.Add(coin);
		GUIButton bank = new GUIButton("Textures/Interface/Buttons/Bank", -0.5f - deltaLayer,new Vector2(3.5f,-11), new Vector2(2.5f,2.5f));
		bank.OnClick = delegate {
			// Opens a bank menu on a higher layer; its callback refreshes this menu's money text
			// after the bank changes the money.
			new BankMenu(delegate {
				moneyText.text = Settings.money.ToString();
			}, null, 10f - deltaLayer);
		};
		bank.OnButtonDown = delegate {
			bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/BankPushed") as Texture;
		};
		bank.OnButtonUp =  delegate {
			bank.texture = ResourcesController.LoadIgnore("Textures/Interface/Buttons/Bank") as Texture;
		};
		objects.Add(bank);

		// Rows 0, 1 and 2 cost 90, 50 and 140 and map to skill keys Skill1 to Skill3.
		CreateLine(onMoneyChange,0,Settings.GetText("Skill1BuyDescription"),90," x1",deltaLayer);
		CreateLine(onMoneyChange,1,Settings.GetText("Skill2BuyDescription"),50," x1",deltaLayer);
		CreateLine(onMoneyChange,2,Settings.GetText("Skill3BuyDescription"),140," x1",deltaLayer);
		// Runs after the rows are built, so the purchase rows are scaled along with everything
		// else.
		foreach(GUIObject obj in objects) {
			sizes.Add(obj.sizeInMeters);
			positions.Add(obj.positionInMeters);
		}
		float allSize = 0;
		bool isScaled = false;
		// Collapses every object to zero size at the origin before the first update.
		Scale(0);
		UpdateController.AddFixedUpdatable("BankMenu",delegate(float f) {
			// Example with f = 0.3: allSize becomes 0.6, then 1.2, which is clamped to 1 and ends
			// scaling. After that allSize keeps growing, but Scale is no longer called.
			allSize+=f*2;
			if (!isScaled) {
				if (allSize > 1) {
					allSize = 1;
					isScaled = true;
				}
				Scale(allSize);
			}
			// Puts the backdrop back to its unscaled size on every tick, so only its alpha follows
			// the scale factor.
			black.sizeInMeters = sizes[0];
			black.color = new Color(1,1,1,allSize);
		});
	}
	/// <summary>
	/// Multiplies each stored size and position by the factor. Positions scale about the origin, so
	/// objects spread out from the centre as the factor grows.
	/// </summary>
	void Scale(float allSizes) {
		for (int i = 0; i < objects.Count; i++) {
			objects[i].sizeInMeters = sizes[i]*allSizes;
			objects[i].positionInMeters = positions[i]*allSizes;
		}
	}
	void CreateLine(Actions.VoidVoid onMoneyChange,int number,string description,int moneyToSpend,string currency, float deltaLayer) {
		// Row offsets work out to 7, 2.08 and -2.84 for numbers 0, 1 and 2.
		float deltaY = 7 - number * 4.92f;
		objects.Add(new GUIImage("Textures/Interface/Options/Panel", -0.7f + deltaLayer,new Vector2(0,-2.18f+ deltaY),new Vector2(16,5.2f)));
		GUIText skillCount = new GUIText(Settings.GetText("x")+ Settings.GetSkillCount("Skill" + (number+1).ToString()).ToString(),-0.5f + deltaLayer, new Vector2(-1.35f,-2f + deltaY),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,true,TextAnchor.MiddleLeft);
		skillCount.textColor = new Color(0.19f,0.21f,0.21f,1);
		skillCountTexts.Add(skillCount);
		objects.Add(skillCount);
		GUIText toSpend =new GUIText(moneyToSpend.ToString(),-0.5f + deltaLayer,new Vector2(4.6f,-2.06f + deltaY),new Vector2(0.3f,0.3f),GUIText.FontName.Font5,false,TextAnchor.MiddleRight);
		toSpend.textColor = new Color(0.19f,0.21f,0.21f,1);
		objects.Add(toSpend);
		GUIImage coin = new GUIImage("Textures/Interface/Achievments/Coin",-0.4f + deltaLayer,new Vector2(5.7f,-2.02f + deltaY),new Vector2(2f,2f));
		GUIButton buy = new GUIButton("Textures/Interface/Buttons/GreenButton", -0.6f + deltaLayer,new Vector2(4.2f, -2.18f + deltaY), new Vector2(5.7f,3.5f));
		buy.OnClick = delegate {
			// A purchase happens only when money covers the price. For example, with 100 coins and
			// price 90, money drops to 10 and the skill count rises by one. With less money, the
			// click does nothing.
			if (Settings.money >= moneyToSpend) {
				Settings.money-=moneyToSpend;
				moneyText.text = Settings.money.ToString();
				Settings.AddSkillCount("Skill" + (number+1).ToString(),1);
				skillCountTexts[number].text = Settings.GetText("x")+ Settings.GetSkillCount("Skill" + (number+1).ToString()).ToString();
				if (onMoneyChange != null) {
					onMoneyChange();
				}
				// Maps the row to the item name logged for the transaction.
				string skillName = "Skill" + (number+1);
				if (number == 0) {
					skillName = "Hint";
				} else if (number == 1) {
					skillName = "Shuffle";
				} else if (number == 2) {
					skillName = "Bomb";
				}
				AnalyticsController.instance.LogTransaction(moneyToSpend, skillName,"Booster",1);
			}
		};
		buy.OnButtonDown = delegate {
			// While pressed, the price and coin drop slightly with the button, and release
			// restores them.
			toSpend.positionInMeters = new Vector2(4.6f,-2.14f + deltaY);
			coin.positionInMeters = new Vector2(5.7f,-2.14f + deltaY);
			buy.textureName = "Textures/Interface/Buttons/GreenButtonPushed";
		};
		buy.OnButtonUp = delegate {
			toSpend.positionInMeters = new Vector2(4.6f,-2.06f + deltaY);
			coin.positionInMeters = new Vector2(5.7f,-2.02f + deltaY);
			buy.textureName = "Textures/Interface/Buttons/GreenButton";
		};
		objects.Add(buy);
		objects.Add(coin);
	}
	/// <summary>
	/// Teardown is immediate here, with no shrink animation, and onEnd runs before the update
	/// callback is removed.
	/// </summary>
	public void Destroy() {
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
