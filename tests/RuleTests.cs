/*
 * Checks rules that cross the game: how a level line fills Settings, how LevelTargets parses,
 * which object a press reaches, what RemoveMenus reports, and when timers and fixed updatables
 * run. All but one test start a fresh Game. Counts reads a LevelTargets as words, letters,
 * blockers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Target = GameController.LevelTargets.LevelTarget;

public class RuleTests {
	public static int[] Counts(GameController.LevelTargets targets) {
		return new[] { targets.targets[Target.Words], targets.targets[Target.Letters], targets.targets[Target.Blockers] };
	}

	[Fact]
	public void LevelLinesGiveBlockersCooldownsAndMovesOrTheirFallback() {
		Game game = new Game();
		Game.Stars(4);
		game.ToMap();
		game.Click("WinterWonderland");

		// Line 5 of Resources/1.txt: 3|0.1|560&1120&1680|6&0&0||
		LevelTests.ClickLine(game, 4);
		Assert.Equal(4, Settings.level);
		Assert.Empty(Settings.blockers);
		Assert.Empty(Settings.hintCooldowns);
		Assert.Equal(new[] { 2, 2000, 2 }, new[] { Settings.moveLimit, Settings.buyMovesCost, Settings.buyMovesAward });

		// Line 6: 4|0.15|600&1200&1800|6&15&2|0_3&0_4|25&45&65|17&625&5
		game.Click("Next");
		Assert.Equal(5, Settings.level);
		Assert.Equal(new[] { 6, 15, 2 }, Counts(Settings.levelTargets));
		Assert.Equal(new List<Vector2> { new Vector2(0, 3), new Vector2(0, 4) }, Settings.blockers);
		Assert.Equal(new List<float> { 25, 45, 65 }, Settings.hintCooldowns);
		Assert.Equal(new[] { 17, 625, 5 }, new[] { Settings.moveLimit, Settings.buyMovesCost, Settings.buyMovesAward });
	}

	[Fact]
	public void LevelTargetsHoldAllThreeKindsWithZeroWhereAbsent() {
		Assert.Equal(new[] { 5, 11, 3 }, Counts(new GameController.LevelTargets("5&11&3")));
		// An empty field counts as 0, and so do fields missing at the end: "5" gives 5, 0, 0.
		Assert.Equal(new[] { 0, 7, 0 }, Counts(new GameController.LevelTargets("&7&")));
		Assert.Equal(new[] { 5, 0, 0 }, Counts(new GameController.LevelTargets("5")));
	}

	[Fact]
	public void APressGoesToTheFrontMostClickableAndADragIsNoClick() {
		Game game = new Game();
		game.ToMap(false);
		// The level info that opened by itself still covers the bank button, so its backdrop takes
		// this press and no bank opens.
		game.Click("Bank"); // under the level info's backdrop
		Assert.Null(BankMenu.instance);
		game.Click("exitButton");
		game.Wait(1);
		// The press moves 80 pixels over 11 held frames before release, so the bank button takes
		// it as a drag, not a click.
		game.Drag(360, 60, 440, 60); // on the bank button
		Assert.Null(BankMenu.instance);
		game.Click("Achievements"); // a label on the gold button
		Assert.NotNull(game.Find(Settings.GetText("InDevelopment")));
	}

	[Fact]
	public void RemoveMenusClosesEveryOpenPopupAndSaysWhetherItDid() {
		Game game = new Game();
		Assert.False(UpdateController.RemoveMenus());
		game.ToMap();
		game.Click("Options");
		game.Wait(1);
		game.Click("About");
		Assert.True(UpdateController.RemoveMenus());
		Assert.Null(OptionsMenu.instance);
		Assert.Null(MessagePopupMenu.instance);
		Assert.False(UpdateController.RemoveMenus());
	}

	[Fact]
	public void ATimerOfZeroRunsOnTheNextFrame() {
		Game game = new Game();
		int runs = 0;
		Actions.VoidVoid set = () => UpdateController.Timer(0, () => runs++);
		UpdateController.Timer(0, set); // set while the timers run
		// The outer timer runs in this frame and sets the inner one. The inner one was not in this
		// frame's due list, so runs stays 0.
		game.Frame(false);
		Assert.Equal(0, runs);
		game.Frame(false);
		Assert.Equal(1, runs);

		GUIButton button = new GUIButton("Textures/Interface/Buttons/Bank", 540, 960, null, null, 100, 100, 5);
		button.OnClick = set; // set by a click, before the frame's timers
		// The click fires on the release frame and sets a timer due at that frame's time. The due
		// check is strictly earlier than time, so it runs one frame later.
		game.Click(540, 960);
		Assert.Equal(1, runs);
		game.Frame(false);
		Assert.Equal(2, runs);
	}

	[Fact]
	public void FixedUpdatablesChangedInAPassTakeEffectAfterIt() {
		Game game = new Game();
		int a = 0, b = 0, c = 0;
		UpdateController.AddFixedUpdatable("a", f => { a++; UpdateController.RemoveFixedUpdatable("b"); UpdateController.AddFixedUpdatable("c", g => c++); });
		UpdateController.AddFixedUpdatable("b", f => { b++; UpdateController.RemoveFixedUpdatable("a"); });
		// Both a and b run, because the pass goes over a copy taken before a removes b and b
		// removes a. c was added during the pass, so it waits.
		game.Frame(false);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { a, b, c });
		game.Frame(false);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { a, b, c });
	}
}
