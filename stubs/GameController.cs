// Stand-in for the level's play (the word board), which is not in this code. It is set up like the
// other scenes and shows what the menus put into Settings: the world, the level, its targets, the
// moves left and the coins. "Boosters" opens the booster shop, "Move" spends a move as the board
// would and offers more at none left, "Next" does what the level does after a win. Its objects
// lie below layer -1.2, so the popups cover them.
using UnityEngine;

public partial class GameController {
	public static GameController instance;

	int moves;
	GUIText movesText;
	GUIText moneyText;

	public GameController() {
		instance = this;

		UpdateController.toUpdate = Update;
		UpdateController.toFixedUpdate = null;

		new GamePullController();
		new GUIController();
		new SlideController(0, 0, SlideController.Mode.ReadOnly, 3);
		CameraController.ResizeCamera(21.6f);

		moves = Settings.moveLimit;

		new GUIText(Settings.GetLocationName(Settings.location), -2f, new Vector2(0, 16), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5);
		new GUIText("Level " + (Settings.level + 1), -2f, new Vector2(0, 13), new Vector2(0.4f, 0.4f), GUIText.FontName.Font5);

		float x = -6;
		for (int i = 0; i < 3; i++) {
			int count = Settings.levelTargets.targets[(LevelTargets.LevelTarget)i];
			if (count == 0)
				continue;
			new GUIImage("Textures/Interface/" + (LevelTargets.LevelTarget)i, -2f, new Vector2(x, 9), new Vector2(-1, -1));
			new GUIText(count.ToString(), -2f, new Vector2(x + 2, 9), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5);
			x += 6;
		}

		movesText = new GUIText(string.Empty, -2f, new Vector2(0, 5), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5);
		moneyText = new GUIText(string.Empty, -2f, new Vector2(0, 3), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5);
		ShowCounts();

		CreateButton("Boosters", -2, delegate { new InventoryMenu(ShowCounts, null, 0); });
		CreateButton("Move", -7, Move);
		CreateButton("Next", -12, delegate { Settings.nextLevel(); });
	}

	void CreateButton(string label, float y, Actions.VoidVoid onClick) {
		new GUIText(label, -1.5f, new Vector2(0, y + 0.35f), new Vector2(0.3f, 0.3f), GUIText.FontName.Font5);
		GUIButton button = new GUIButton("Textures/Interface/Buttons/GreenButton", -2f, new Vector2(0, y), new Vector2(8, 4));
		button.OnClick = onClick;
	}

	void ShowCounts() {
		movesText.text = "Moves: " + moves;
		moneyText.text = "Coins: " + Settings.money;
	}

	void Move() {
		moves--;
		ShowCounts();
		if (moves > 0)
			return;
		new OutOfMovesMenu(Settings.buyMovesCost, delegate {
			moves += Settings.buyMovesAward;
			ShowCounts();
		}, BackToMap);
	}

	void BackToMap() {
		ScenePassageController.instance.LoadScene<SelectLocationController>(delegate(Actions.VoidVoid next) {
			GamePullController.Destroy();
			next();
		});
	}

	void Update(float deltaTime) {
		if (Input.GetKeyDown(KeyCode.Escape) && BackendController.keyboardAllowed) {
			if (!UpdateController.RemoveMenus())
				BackToMap();
		}
	}
}
