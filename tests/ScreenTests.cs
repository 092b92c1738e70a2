/*
 * Each test loads a level with Game, presses Start or Cancel, and runs frames of 1/60 s, then
 * checks the loaded level, the printed sound, MenuMusic or Application.quitRequested.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The title menu, its music, the story and the win screens.
/// </summary>
public class ScreenTests {

	[Fact]
	public void MenuStartPlaysTheCameraSoundAndLoadsTheStoryOnlyAfterTwoSeconds() {
		Game.Load(0);
		Game.Press("Start");
		Assert.Contains("sound: Main_Camera menu_start", Game.Printed);
		// Load and Press run one frame each, so 115 more frames make 117 frames (1.95 s) and the
		// menu stays; 10 more make 127 (about 2.1 s).
		Game.Run(115);
		Assert.Equal(0, Application.loadedLevel);
		Game.Run(10);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuMusicLastsIntoTheStoryAndGoesOnceAGameManagerIsLoaded() {
		Game.Load(0);
		SceneManager.LoadScene(1);
		Game.Run(1);
		Assert.NotNull(GameObject.Find("MenuMusic"));
		SceneManager.LoadScene(2);
		Game.Run(1);
		Assert.Null(GameObject.Find("MenuMusic"));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void StartOnTheStoryOrAWinScreenLoadsTheFight(int level) {
		Game.Load(level);
		Game.Press("Start");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	[InlineData(3)]
	public void CancelQuits(int level) {
		Game.Load(level);
		Game.Press("Cancel");
		Assert.True(Application.quitRequested);
	}
}
