using Xunit;

public class MainMenuTests {
	[Fact]
	public void PlayOpensTheMap() {
		Game game = new Game();
		game.Click("Play");
		Assert.NotNull(SelectLocationController.instance);
		Assert.NotNull(game.Find("WinterWonderland"));
	}
}
