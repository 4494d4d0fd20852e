/*
 * Tests the main menu through the Game harness. Each test starts a fresh game, clicks by shown
 * text or texture, then checks the controllers' static instances and what is shown. Network state
 * is set after the Game is built, because its constructor puts reachability back to reachable.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests {
	[Fact]
	public void PlayOpensTheMap() {
		Game game = new Game();
		game.Click("Play");
		Assert.NotNull(SelectLocationController.instance);
		Assert.NotNull(game.Find("WinterWonderland"));
	}

	[Fact]
	public void LoginLogsInAndTheLabelGoes() {
		Game game = new Game();
		game.Click("Login");
		Assert.True(FacebookController.instance.IsLoggedIn());
		Assert.Null(game.Find("Login"));
	}

	[Fact]
	public void LoginOfflineShowsAPopupAndLogsNobodyIn() {
		Game game = new Game();
		Application.internetReachability = NetworkReachability.NotReachable;
		game.Click("Login");
		game.Wait(1);
		Assert.NotNull(game.Find("Internet connection\nunavailable."));
		Assert.False(FacebookController.instance.IsLoggedIn());
	}

	[Fact]
	public void EscapeClosesMenusThenLeavesTheMapThenQuits() {
		Game game = new Game();
		game.ToMap(false);
		// ToMap(false) left the first level's info open, so this first Escape only closes that
		// popup and the map stays.
		game.Key(KeyCode.Escape);
		Assert.Null(LevelInfoMenu.instance);
		Assert.NotNull(game.Find("WinterWonderland"));
		game.Wait(1);
		game.Key(KeyCode.Escape);
		Assert.Null(game.Find("WinterWonderland"));
		Assert.NotNull(game.Find("Back"));

		// On the main menu too an open popup goes first.
		Application.internetReachability = NetworkReachability.NotReachable;
		game.Click("Login");
		game.Wait(1);
		game.Key(KeyCode.Escape);
		Assert.Null(MessagePopupMenu.instance);
		Assert.False(Application.quitCalled);
		game.Key(KeyCode.Escape);
		Assert.True(Application.quitCalled);
	}
}
