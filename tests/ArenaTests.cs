/*
 * Loads the fight level and drives it through Scenes.Contact and input. The tests check the
 * altars' three stages and the win screen each altar leads to, the F1 reload, riding and throwing
 * the prop, and the floor's shadow settings.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/// <summary>
/// The altars, the pick-up prop and the floor's shadows.
/// </summary>
public class ArenaTests {

	[Theory]
	[InlineData("Altar_01", 4)]
	[InlineData("Altar_02", 3)]
	public void ThreeOfTheRivalsBodiesWinAfterTwoAndAHalfSeconds(string name, int winScreen) {
		Game.Load(2);
		Altar altar = Game.Find(name).GetComponent<Altar>();
		Animator anim = altar.GetComponent<Animator>();
		GameObject own = altar.isPlayer1 ? altar.Player_01_Dead : altar.Player_02_Dead;
		GameObject rival = altar.isPlayer1 ? altar.Player_02_Dead : altar.Player_01_Dead;
		own.SetActive(true);
		// A contact from the body of the altar's own side leaves that body active and the stage at
		// 0.
		Scenes.Contact(own.name, name, "OnTriggerEnter2D");
		Game.Run(1);
		Assert.True(own.activeSelf);
		Assert.Equal(0, anim.GetInteger("Stage"));
		for (int stage = 1; stage <= 3; stage++) {
			rival.SetActive(true);
			Scenes.Contact(rival.name, name, "OnTriggerEnter2D");
			Assert.False(rival.activeSelf);
			Game.Run(1);
			Assert.Equal(stage, anim.GetInteger("Stage"));
			Assert.Contains("sound: " + name + " stage" + stage, Game.Printed);
		}
		Assert.Equal(name == "Altar_02", GameObject.Find("FireBreath") != null);
		// 140 frames is about 2.33 s, and the fight is still loaded. After 20 more, about 2.67 s
		// in all, the win screen is loaded: 4 for Altar_01 and 3 for Altar_02, as Scenes.Build
		// numbers them.
		Game.Run(140);
		Assert.Equal(2, Application.loadedLevel);
		Game.Run(20);
		Assert.Equal(winScreen, Application.loadedLevel);
	}

	[Fact]
	public void F1ReloadsTheFight() {
		Game.Load(2);
		Game.Find("Player_01").position = new Vector2(0, 1);
		Input.Press(KeyCode.F1);
		Game.Run(1);
		// -5 is Player_01's starting x in the fight scene, so the level was rebuilt.
		Assert.Equal(-5, Game.Find("Player_01").position.x);
	}

	[Fact]
	public void PlayerTwoRidesThePropAndEThrowsItTheLastFullHorizontalWay() {
		Game.Load(2);
		Transform player = Game.Find("Player_02");
		Scenes.Contact("Player_02", "PickUp", "OnTriggerEnter2D");
		Game.Run(1);
		Assert.Equal(0, player.position.x);
		Assert.Equal(1.5f, player.position.y);
		Input.SetAxis("Horizontal", 1);
		Game.Run(1);
		Input.SetAxis("Horizontal", 0);
		Input.Press(KeyCode.E);
		Game.Run(1);
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void TheFloorReceivesAndCastsShadows() {
		Game.Load(2);
		Renderer floor = Game.Find("Floor").GetComponent<Renderer>();
		Assert.True(floor.receiveShadows);
		Assert.Equal(ShadowCastingMode.On, floor.shadowCastingMode);
	}
}
