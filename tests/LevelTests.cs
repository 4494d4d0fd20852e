/*
 * Drives the level list, the booster shop and the out-of-moves menu with simulated clicks, then
 * checks the static Settings values and the controller singletons they leave behind. Every test
 * builds its own Game, and ClickLine turns a line index into screen pixels for the level list.
 */
using System.Globalization;
using Xunit;

public class LevelTests {
	// Level list lines, from the top: the centre of line n in screen pixels.
	internal static void ClickLine(Game game, int n) {
		game.Click(590, 460 + 245 * n);
	}

	[Fact]
	public void LevelListStartsOpenLinesAndLeavesForTheMapAfterTheTwentieth() {
		Game game = new Game();
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a comma for decimals; the files use a dot
		game.ToMap();
		for (int i = 0; i < 4; i++)
			game.Drag(540, 300, 540, 1800); // up to the last world
		game.Wait(1);
		game.Click("ChristmasDay");
		Assert.NotNull(SelectLevelController.instance);
		Assert.Equal(Settings.Location.ChristmasDay, Settings.location);
		Assert.NotNull(game.Find(Settings.GetLocationName(Settings.Location.ChristmasDay)));
		// The second line is still closed at the start, so no GameController appears until the
		// first line is clicked.
		ClickLine(game, 1);
		Assert.Null(GameController.instance);
		ClickLine(game, 0);
		Assert.NotNull(GameController.instance);
		Assert.NotNull(game.Find("Level 1"));
		// The value parses as 0.25 even with the German culture set above.
		Assert.Equal(0.25f, Settings.emptyChance); // 6|0.25|...

		SelectLocationController map = SelectLocationController.instance;
		// Settings.level counts from zero while the label counts from one, so 19 presses of Next
		// from index 0 reach index 19, shown as "Level 20".
		for (int i = 0; i < 19; i++)
			game.Click("Next");
		Assert.Equal(19, Settings.level);
		Assert.NotNull(game.Find("Level 20"));
		game.Click("Next");
		Assert.NotSame(map, SelectLocationController.instance);
		Assert.NotNull(game.Find("ChristmasDay"));
	}

	[Fact]
	public void BoostersAreBoughtOnlyWithEnoughCoins() {
		Game game = new Game();
		Settings.money = 100;
		game.ToMap(false);
		game.Click("Play");
		game.Click("Boosters");
		game.Wait(1);
		// 100 coins minus the 90 price leaves 10, so the second purchase fails and changes neither
		// coins nor skill count.
		game.Click("90");
		Assert.Equal(10, Settings.money);
		Assert.Equal(1, Settings.GetSkillCount("Skill1"));
		Assert.NotNull(game.Find("Coins: 10"));
		game.Click("90");
		Assert.Equal(10, Settings.money);
		Assert.Equal(1, Settings.GetSkillCount("Skill1"));
	}

	[Fact]
	public void OutOfMovesBuysMovesOrOpensTheBankOrGrantsThemForAVideoOrLeaves() {
		Game game = new Game();
		Settings.money = 1000;
		game.ToMap(false);
		game.Click("Play"); // the first level: 2 moves, 2 more for 2000 coins
		void RunOut() {
			game.Wait(1);
			game.Click("Move");
			game.Click("Move");
			game.Wait(1);
			Assert.NotNull(OutOfMovesMenu.instance);
		}
		RunOut();
		// With 1000 coins, the 2000 price opens the bank instead of charging.
		game.Click("2000");
		Assert.NotNull(BankMenu.instance);
		Assert.Equal(1000, Settings.money);
		game.Wait(1);
		game.Click("exitButton"); // the bank's
		game.Click("OrangeButton");
		Assert.Null(OutOfMovesMenu.instance);
		Assert.NotNull(game.Find("Moves: 2"));
		game.Wait(0.1f); // closing, each piece keeps its own shape
		Assert.Equal(game.Find("Bank").sizeInMeters.x, game.Find("Bank").sizeInMeters.y);

		// Now 2500 minus 2000 leaves 500, and the moves are granted at once.
		Settings.money = 2500;
		RunOut();
		game.Click("2000");
		Assert.Equal(500, Settings.money);
		Assert.NotNull(game.Find("Moves: 2"));

		// 500 minus 30 leaves 470, and the menu closes even though nothing receives the moves.
		new OutOfMovesMenu(30); // with no callback for the moves
		game.Wait(1);
		game.Click("30");
		Assert.Equal(470, Settings.money);
		Assert.Null(OutOfMovesMenu.instance);

		RunOut();
		game.Click("exitButton");
		Assert.NotNull(game.Find("WinterWonderland"));
	}
}
