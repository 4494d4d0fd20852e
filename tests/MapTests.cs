/*
 * Checks the world map: how record stars in PlayerPrefs unlock level icons, how the next level's
 * info opens and starts that level, how far the camera scrolls, and how the map's bank, options,
 * rate, achievements, free-coins and login controls behave. Each test builds a new Game, but the
 * tests share state through static Settings, PlayerPrefs and the controller singletons. Many
 * checks compare an instance before and after an action to tell whether the map was rebuilt. The
 * Game helper's Wait calls let menus finish opening or closing before the next click.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class MapTests {
	/// <summary>
	/// Ordered from the bottom of the map to the top, each background holding 25 level icons.
	/// </summary>
	static readonly string[] worlds = { "WinterWonderland", "SantasWorkshop", "PastryTheme", "ChristmasDay" };

	[Fact]
	public void IconsOpenUpToTheFirstLevelWithoutStarsAndShowTheRecordStars() {
		Game game = new Game();
		PlayerPrefs.SetInt("RecordStars0_0", 3);
		PlayerPrefs.SetInt("RecordStars0_1", 1);
		game.ToMap();
		foreach (string world in worlds) {
			GUIObject background = game.Find(world);
			// An icon counts for a world only when its position lies inside that world's
			// background.
			Assert.Equal(25, game.Shown().FindAll(obj => (obj.textureName ?? "").StartsWith("LevelIcon") && background.Contains(obj.positionInMeters)).Count);
		}
		// The two levels with stars plus the first level without stars give 3 open icons, and the
		// other 97 of the 100 are locked.
		Assert.Equal(3, game.FindAll("LevelIconUnlocked").Count);
		Assert.Equal(97, game.FindAll("LevelIconLocked").Count);
		Assert.NotNull(game.Find("3"));
		Assert.Null(game.Find("4"));

		// Level 1 has 3 record stars, so its info shows three stars.
		game.Click("1");
		game.Wait(1);
		Assert.Equal(3, game.FindAll("Star").Count);
	}

	[Fact]
	public void TheNextLevelsInfoOpensByItselfAndItsPlayStartsTheLevel() {
		Game game = new Game();
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a comma for decimals; the files use a dot
		Game.Stars(17);
		game.Click("Play");
		// The info for the next level opens by itself only after a short wait.
		Assert.Null(LevelInfoMenu.instance);
		game.Wait(0.2f);
		Assert.NotNull(game.Find("Level 18"));
		game.Wait(1);
		game.Click("Play");

		// Line 18 of Resources/1.txt: 4|0.15|1080&2160&3240|9&27&2|4_3&4_2|27&47&67|17&925&5
		Assert.NotNull(GameController.instance);
		Assert.Equal(Settings.Location.WinterWonderland, Settings.location);
		// The index is 17 for the label "Level 18".
		Assert.Equal(17, Settings.level);
		// Each assertion matches one field of the file line quoted above: targets, words on start,
		// empty chance, star points, blockers, hint cooldowns, then moves, cost and award.
		Assert.Equal(new[] { 9, 27, 2 }, RuleTests.Counts(Settings.levelTargets));
		Assert.Equal(4f, Settings.wordsToAddOnStart);
		Assert.Equal(0.15f, Settings.emptyChance);
		Assert.Equal(new Vector3(1080, 2160, 3240), Settings.pointsToStars);
		Assert.Equal(new List<Vector2> { new Vector2(4, 3), new Vector2(4, 2) }, Settings.blockers);
		Assert.Equal(new List<float> { 27, 47, 67 }, Settings.hintCooldowns);
		Assert.Equal(new[] { 17, 925, 5 }, new[] { Settings.moveLimit, Settings.buyMovesCost, Settings.buyMovesAward });

		// A profile update during play leaves the player in the level.
		FacebookController.instance.CallFBLogin();
		Assert.NotNull(game.Find("Move"));
	}

	[Fact]
	public void LevelInfoExitClosesItAndTheMapScrollsAgain() {
		Game game = new Game();
		game.ToMap(false);
		float y = Game.CameraY;
		// While the level info is open, a drag leaves the camera where it was.
		game.Drag(200, 600, 200, 1400);
		Assert.Equal(y, Game.CameraY);
		game.Click("exitButton");
		Assert.Null(LevelInfoMenu.instance);
		game.Wait(1);
		game.Drag(200, 600, 200, 1400);
		Assert.True(Game.CameraY > y + 5);
	}

	[Fact]
	public void BankAddsCoinsOnlyForAPaidPurchase() {
		Game game = new Game();
		Settings.money = 7;
		game.ToMap();
		game.Click("Bank");
		game.Wait(1);
		// The arrow has a lower layer value than the black overlay.
		Assert.True(game.Find("Arrow").layer < game.Find("Black").layer);
		IAPController.instance.testPays = true;
		game.Click("$0.99");
		// 7 plus the 1000 bought gives 1007, and the new total shows in two places.
		Assert.Equal(1007, Settings.money);
		Assert.Equal(2, game.FindAll("1007").Count);

		IAPController.instance.testPays = false;
		game.Click("$0.99");
		Assert.Equal(1007, Settings.money);
		Assert.NotNull(game.Find("Purchase failed."));
	}

	[Fact]
	public void OptionsMuteTheMusicSwitchSoundsAndOpenAboutAbove() {
		Game game = new Game();
		game.ToMap();
		game.Click("Options");
		game.Wait(1);
		AudioSource theme = MainMenuController.instance.themeMusic.GetComponent<AudioSource>();
		Assert.False(theme.mute);
		game.Click("MusicOn");
		Assert.True(theme.mute);
		// A value of 0 is stored, where 1 is the default when the key is missing.
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		game.Click("SoundOn");
		Assert.False(Settings.sounds);

		game.Click("About");
		game.Wait(1);
		Assert.NotNull(game.Find(Settings.GetText("About")));
		game.Click("MusicOn"); // lies under the about popup
		Assert.True(theme.mute);
	}

	[Fact]
	public void OptionsLoginTurnsToLogoutAndBack() {
		Game game = new Game();
		game.ToMap();
		game.Click("Options");
		game.Wait(1);
		game.Click("Login");
		Assert.True(FacebookController.instance.IsLoggedIn());
		// The login rebuilds the map, and the options close with the old one.
		Assert.Null(OptionsMenu.instance);

		game.Wait(1);
		game.Click("exitButton");
		game.Wait(1);
		game.Click("Options");
		game.Wait(1);
		game.Click("Logout");
		Assert.False(FacebookController.instance.IsLoggedIn());
		Assert.Null(game.Find("Logout"));
		Assert.Equal(2, game.FindAll("Login").Count); // the options' and the map's
	}

	[Fact]
	public void AchievementsShowInDevelopmentThenTheMapAfterTwoSeconds() {
		Game game = new Game();
		game.ToMap();
		SelectLocationController map = SelectLocationController.instance;
		game.Click("GoldButton");
		Assert.NotNull(game.Find(Settings.GetText("InDevelopment")));
		// At 1.9 seconds the old map is already gone and the new one is not built yet, and by 2.1
		// seconds it is.
		game.Wait(1.9f);
		Assert.Null(game.Find("WinterWonderland"));
		game.Wait(0.2f);
		Assert.NotSame(map, SelectLocationController.instance);
		Assert.NotNull(game.Find("WinterWonderland"));
	}

	[Fact]
	public void FreeCoinsAddTheVideoRewardAndTheButtonGoes() {
		Game game = new Game();
		game.ToMap();
		game.Click("AdButton");
		// A new game starts with no coins, so the balance equals the reward.
		Assert.Equal(AdsControllerNew.coinsVideoReward, Settings.money);
		Assert.NotNull(game.Find(AdsControllerNew.coinsVideoReward.ToString()));
		Assert.Null(game.Find("AdButton"));
		Assert.Null(game.Find("Free Coins"));
	}

	[Fact]
	public void LoginOnTheMapRebuildsIt() {
		Game game = new Game();
		game.ToMap();
		SelectLocationController map = SelectLocationController.instance;
		game.Click("Login");
		Assert.NotSame(map, SelectLocationController.instance);
		Assert.NotNull(game.Find("Invite"));
	}

	[Fact]
	public void RatePromptShowsOnceAFifthLevelAndNeverAfterRate() {
		Game game = new Game();
		// Five stars bring up the rate prompt instead of the level info, which opens only once the
		// prompt is closed.
		Game.Stars(5);
		game.ToMap(false);
		Assert.NotNull(RateMenu.instance);
		Assert.Null(LevelInfoMenu.instance);
		game.Click("exitButton");
		Assert.NotNull(LevelInfoMenu.instance);

		// Two Escapes and a Wait close the open menus before the map is built again.
		void Rebuild() {
			game.Wait(1);
			game.Key(KeyCode.Escape);
			game.Wait(1);
			game.Key(KeyCode.Escape);
			game.ToMap(false);
		}
		Rebuild();
		// The same five stars do not bring the prompt back, but ten stars do.
		Assert.Null(RateMenu.instance);
		Game.Stars(10);
		Rebuild();
		Assert.NotNull(RateMenu.instance);
		game.Click("Rate");
		Assert.Equal(1, PlayerPrefs.GetInt("DidRateGame", 0));
		// After Rate, fifteen stars show the level info and no prompt.
		Game.Stars(15);
		Rebuild();
		Assert.Null(RateMenu.instance);
		Assert.NotNull(LevelInfoMenu.instance);
	}

	[Fact]
	public void MessageOkayClosesItAndTheMapScrollsAgain() {
		Game game = new Game();
		game.ToMap();
		// With no network, Login shows a message popup instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		game.Click("Login");
		game.Wait(1);
		game.Click("Okay");
		Assert.Null(MessagePopupMenu.instance);
		game.Wait(1);
		Assert.Null(game.Find("Internet connection\nunavailable."));
		float y = Game.CameraY;
		game.Drag(200, 600, 200, 1400);
		Assert.True(Game.CameraY > y + 5);
	}

	[Fact]
	public void ADragScrollsTheMapUpToItsEnds() {
		Game game = new Game();
		game.ToMap();
		GUIObject bottom = game.Find("WinterWonderland");
		// halfMap is the distance from the map centre to its bottom edge, and lowest puts the
		// view's bottom edge on that edge. For example, a background 20 high at y -8 gives halfMap
		// 18, and a camera 10 high gives lowest -13.
		float halfMap = bottom.sizeInMeters.y / 2 - bottom.positionInMeters.y;
		float lowest = -halfMap + CameraController.heightInMeters / 2;
		Assert.Equal(lowest, Game.CameraY, 3);
		for (int i = 0; i < 4; i++) {
			game.Drag(540, 300, 540, 1800);
			game.Wait(1);
		}
		// Four drags reach the top, which mirrors the bottom limit at -lowest.
		Assert.Equal(-lowest, Game.CameraY, 3);
		for (int i = 0; i < 4; i++) {
			game.Drag(540, 1800, 540, 300);
			game.Wait(1);
		}
		Assert.Equal(lowest, Game.CameraY, 3);
	}
}
