/*
 * Loads the fight level and drives the two fighters by axes, button presses and Scenes.Contact.
 * The tests then check positions, velocities, facing (localScale.x), animator parameters and
 * printed sound lines. Rise measures one frame's climb, and Lift puts the rival's body in
 * Player_01's hands.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Controller2D and PlayerLogic on the fight's two fighters.
/// </summary>
public class FighterTests {

	[Fact]
	public void Controller2DLandsOnTheFloorAndStopsShortOfAWall() {
		Game.Load(2);
		Controller2D controller = Game.Find("Player_01").GetComponent<Controller2D>();
		controller.transform.position = new Vector2(0, 3);
		// Moving 5 down from y 3 is cut short by the floor's top at y 0, which leaves the centre
		// at y 1. Moving 30 right stops at 9.5, half a width short of the wall face at x 10.
		controller.Move(new Vector3(0, -5, 0));
		Assert.True(controller.collisionInfo.below);
		Assert.Equal(1, controller.transform.position.y, 3);
		controller.Move(new Vector3(30, 0, 0));
		Assert.True(controller.collisionInfo.right);
		Assert.Equal(9.5, controller.transform.position.x, 3);
	}

	[Fact]
	public void HeldKeyboardAxisRunsTheFighterFacingItsWayUntilAWallAndAStickTakesOver() {
		Game.Load(2);
		Transform one = Game.Find("Player_01"), two = Game.Find("Player_02");
		// Starts in the air at y 4, so after a second of running it has also landed at y 1.
		one.position = new Vector2(-5, 4);
		Input.SetAxis("KB_Horizontal_01", 1);
		Input.SetAxis("KB_Horizontal_02", 1);
		Game.Run(60);
		Assert.Equal(1, one.position.y, 3);
		Assert.True(one.position.x > -1);
		Assert.Equal(1, one.localScale.x);
		Assert.Equal(-1, two.localScale.x);
		Game.Run(120);
		Assert.Equal(9.5, one.position.x, 3);
		// The keyboard axis still reads 1, yet the fighter turns and heads left, so the stick axis
		// overrides it.
		Input.SetAxis("LS_Horizontal_01", -1);
		Game.Run(30);
		Assert.True(one.position.x < 8);
		Assert.Equal(-1, one.localScale.x);
	}

	[Fact]
	public void JumpFromTheGroundThenALowerOneInTheAir() {
		Game.Load(2);
		Transform one = Game.Find("Player_01");
		float ground = Rise(one, "Jump_01");
		// 17 frames after the ground jump, the second jump must rise at least 0.1 but less than
		// the first.
		Game.Run(17);
		float air = Rise(one, "Jump_01");
		Assert.InRange(air, 0.1, ground - 0.01);
	}

	[Fact]
	public void WallJumpPushesOffAndOnlyAlternateWallsGiveAnother() {
		Game.Load(2);
		Transform one = Game.Find("Player_01");
		one.position = new Vector2(9.5f, 6);
		Input.SetAxis("KB_Horizontal_01", 1);
		Game.Run(3);
		Assert.True(Rise(one, "Jump_01") > 0.15);
		Assert.True(one.position.x < 9.5);
		Game.Run(10);
		Assert.Equal(9.5, one.position.x, 3);
		// Rise with no button gives the climb without a jump. A second press at the same wall must
		// do worse than that, so a wall jump there is refused.
		float before = Rise(one, null);
		Assert.True(Rise(one, "Jump_01") < before);
		one.position = new Vector2(-9.5f, one.position.y);
		Input.SetAxis("KB_Horizontal_01", -1);
		Game.Run(8);
		Assert.True(Rise(one, "Jump_01") > 0.15);
		Assert.True(one.position.x > -9.5);
	}

	[Fact]
	public void DodgeGoesTenUnitsASecondTheFacingWayForAShortTimeThenWaitsOutItsCooldown() {
		Game.Load(2);
		Rigidbody2D one = Game.Find("Player_01").GetComponent<Rigidbody2D>();
		Rigidbody2D two = Game.Find("Player_02").GetComponent<Rigidbody2D>();
		Input.SetAxis("KB_Horizontal_01", 1);
		Input.SetAxis("KB_Horizontal_02", -1);
		// One held frame sets each fighter's facing; the axes are then cleared so the dodge
		// follows facing alone.
		Game.Run(1);
		Input.SetAxis("KB_Horizontal_01", 0);
		Input.SetAxis("KB_Horizontal_02", 0);
		Input.Press("KB_Dodge_02");
		Game.Press("KB_Dodge_01");
		Assert.Equal(10, one.velocity.x);
		Assert.Equal(-10, two.velocity.x);
		// The velocity is still 10 after 7 more frames and 0 after 3 more. A press right away is
		// then refused, while one 40 frames later dodges again.
		Game.Run(7);
		Assert.Equal(10, one.velocity.x);
		Game.Run(3);
		Assert.Equal(0, one.velocity.x);
		Game.Press("KB_Dodge_01");
		Assert.Equal(0, one.velocity.x);
		Game.Run(40);
		Game.Press("KB_Dodge_01");
		Assert.Equal(10, one.velocity.x);
		Game.Run(50);
		// Holding the Dodge_01 axis at 1 gives no new dodge; dropping it to 0 for a frame and
		// raising it again does.
		Input.SetAxis("Dodge_01", 1);
		Game.Run(50);
		Assert.Equal(0, one.velocity.x);
		Input.SetAxis("Dodge_01", 0);
		Game.Run(1);
		Input.SetAxis("Dodge_01", 1);
		Game.Run(1);
		Assert.Equal(10, one.velocity.x);
	}

	[Fact]
	public void AttackLastsHalfASecondWithItsSoundSlowsTheGroundedRunAndWaitsOutItsCooldown() {
		Game.Load(2);
		Transform one = Game.Find("Player_01");
		Animator anim = one.GetComponent<Animator>();
		Input.SetAxis("KB_Horizontal_01", 1);
		Game.Run(30);
		float start = one.position.x;
		Game.Press("Attack_01");
		Assert.Contains("sound: attack", Game.Printed);
		Game.Run(27);
		Assert.True(anim.GetBool("isAttacking"));
		Assert.InRange(one.position.x - start, 0.8, 1.2);
		Game.Run(4);
		Assert.False(anim.GetBool("isAttacking"));
		Game.Press("Attack_01");
		Assert.False(anim.GetBool("isAttacking"));
		Game.Run(30);
		// With down held, attack does not start an attack; that combination is the lift that Lift
		// performs.
		Input.SetAxis("KB_Vertical_01", -1);
		Game.Press("Attack_01");
		Assert.False(anim.GetBool("isAttacking"));
		Input.SetAxis("KB_Vertical_01", 0);
		Game.Press("Attack_01");
		Assert.True(anim.GetBool("isAttacking"));
	}

	[Fact]
	public void TheRivalsAttackKillsAndTwoSecondsLaterTheBodyStaysWhereTheFighterFell() {
		Game.Load(2);
		Transform two = Game.Find("Player_02"), cam = Game.Find("Main_Camera");
		Animator anim = two.GetComponent<Animator>();
		GameObject body = two.GetComponent<PlayerLogic>().player_02_Dead;
		// Moved to x 2 so that the blood copy and the body can be checked against where it fell.
		two.position = new Vector2(2, 1);
		Scenes.Contact("Player_02", "AttackCollider_01", "OnTriggerEnter2D");
		Game.Run(1);
		Assert.True(anim.GetBool("isDead"));
		Assert.Contains("sound: Player_02 death\n", Game.Printed);
		Assert.Contains("sound: Player_02 death2\n", Game.Printed);
		Assert.Equal(2, Game.Find("BloodSplatter(Clone)").position.x);
		Assert.NotEqual(0, cam.position.x);
		// About 2.1 s after the death, the body is shown at x 2 and the fighter is back at its
		// start, x 5.
		Game.Run(110);
		Assert.False(body.activeSelf);
		Game.Run(15);
		Assert.False(anim.GetBool("isDead"));
		Assert.True(body.activeSelf);
		Assert.Equal(2, body.transform.position.x, 3);
		Assert.Equal(5, two.position.x);
		Game.Run(40);
		Assert.Equal(0, cam.position.x);
		Assert.Equal(2, cam.position.y);
		// The blood copy is still there about 14.4 s after the death and is gone by about 15.1 s.
		Game.Run(700);
		Assert.NotNull(GameObject.Find("BloodSplatter(Clone)"));
		Game.Run(40);
		Assert.Null(GameObject.Find("BloodSplatter(Clone)"));
	}

	[Fact]
	public void DownWithAttackLiftsTheRivalsBodyAndAttackAfterHalfASecondThrowsItTheFacingWay() {
		Game.Load(2);
		Transform one = Game.Find("Player_01");
		GameObject body = Lift(one);
		Assert.Equal(one.position.x, body.transform.position.x);
		Assert.Equal(one.position.y + 1.5f, body.transform.position.y);
		Assert.True(one.GetComponent<Animator>().GetBool("isLifting"));
		body.GetComponent<BoxCollider2D>().enabled = false;
		Game.Run(20);
		// After 20 frames, about 0.33 s, attack does not throw; after 10 more, it throws leftward,
		// the way Lift turned the fighter.
		Game.Press("Attack_01");
		Assert.Equal(0, body.GetComponent<Rigidbody2D>().velocity.x);
		Game.Run(10);
		Game.Press("Attack_01");
		Assert.True(body.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(body.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void DyingWhileCarryingDropsTheBodyWithoutAThrow() {
		Game.Load(2);
		Transform one = Game.Find("Player_01");
		GameObject body = Lift(one);
		Scenes.Contact("Player_01", "AttackCollider_02", "OnTriggerEnter2D");
		Game.Run(2);
		Assert.False(one.GetComponent<Animator>().GetBool("isLifting"));
		Assert.Equal(0, body.GetComponent<Rigidbody2D>().velocity.x);
	}

	/// <summary>
	/// Turns Player_01 left, toward its altar, and lifts Player_02's body from beside it.
	/// </summary>
	static GameObject Lift(Transform one) {
		// The body is activated first because Scenes.Contact finds objects by name only when they
		// are active.
		GameObject body = one.GetComponent<PlayerLogic>().player_02_Dead;
		body.SetActive(true);
		Input.SetAxis("KB_Horizontal_01", -1);
		Game.Run(1);
		Input.SetAxis("KB_Horizontal_01", 0);
		Scenes.Contact("Player_01", "Player_02_Dead", "OnTriggerEnter2D");
		Input.SetAxis("KB_Vertical_01", -1);
		Game.Press("Attack_01");
		Input.SetAxis("KB_Vertical_01", 0);
		return body;
	}

	/// <summary>
	/// How far the fighter rises in one frame with the button pressed, or with none.
	/// </summary>
	static float Rise(Transform fighter, string button) {
		float before = fighter.position.y;
		if (button != null) {
			Input.Press(button);
		}
		Game.Run(1);
		return fighter.position.y - before;
	}
}
