/*
 * Runs one player character each frame. It reads keyboard or gamepad input and applies gravity,
 * smoothed horizontal movement and jumps, then passes the frame's displacement to
 * Controller2D.Move. The collisionInfo flags that Move leaves behind drive the next frame's
 * grounding, wall-jump and animation decisions. Attack, dodge, pick-up and throw are small
 * timer-driven states that share lockDir to freeze facing while they run. A trigger tagged
 * AttackCollider_02 sets isDead, which zeroes speed and jump until Respawn's countdown sends the
 * character back to its start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent (typeof (Controller2D))]
public class Player_01 : MonoBehaviour {
	
	public float jumpHeight = 0.4f;
	public float timeToJumpApex = 0.4f;
	float wallJumpCounterRight = 1;
	float wallJumpCounterLeft = 1;
	public float accerlerationTimeAirborne = 0.1f;
	public float accerlerationTimeGrounded = 0.05f;
	public float moveSpeed = 6;
	
	private Controller2D controller;
	private Vector3 velocity;
	private Renderer renderer;
	private Animator anim;
	private Vector2 input;
	

	bool P1ControllerInUse;

	float gravity;
	float jumpVelocity;

	bool canDoubleJump;
	bool canWallJump;
	float velocityXSmoothing;
	
	bool facingRight;
	bool lockDir = false;
	
	//Dodging
	bool dodging;
	bool axisInUse = false;
	float dodgingTimer;
	float dodgingCooldown;
	public float dodgeSpeed;
    public float dodgeDistance;
	float dodgeXSmoothing;
	
	//Attack
	bool attacking;
	float attackTimer;
	float attackCooldown;
	float attackDampen;
	
	//Death
	bool isDead;
	float respawnTimer = 2.0f;
	Vector2 startingPos;
	float startingMoveSpeed;
	bool isHurt;
	
	//Picking up/Throwing
	bool canPickUp;
	bool pickedUp;
	public GameObject player_01_Dead;
	public GameObject player_02_Dead;
	bool canThrow;
	float throwTimer;

	
	public AudioClip attackSound;
	public AudioClip jumpSound;
	public AudioClip deathSound;
	public AudioClip pickUpSound;
	public AudioClip throwSound;
	public GameObject Cam;
	
	bool deathOneShot = false;
	float throwDelay = 0.2f;

	
	void Start(){
		controller = GetComponent<Controller2D> ();
		anim = GetComponent<Animator>();
		
		// Kinematic jump: with jumpHeight 0.4 and timeToJumpApex 0.4, gravity = -0.8 / 0.16 = -5
		// units/s². jumpVelocity = 5 * 0.4 = 2 units/s, which reaches the apex in exactly
		// timeToJumpApex.
		gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex,2);
		jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		
		renderer = GetComponent<Renderer>();
		renderer.receiveShadows = true;
		
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		// Captured once so Respawn can return here. startingMoveSpeed lets Update restore
		// moveSpeed after death has zeroed it.
		startingPos = new Vector2(transform.position.x, transform.position.y);
		startingMoveSpeed = moveSpeed;

	}
	
	void Update(){
	

		// These run before this frame's ground check and Move, so they see the collision flags
		// from the previous Move.
		if(!isDead) {
			DoubleJump();
			WallJump();
			Attack();
		}
		
		// Touching a ceiling or floor clears vertical speed, so gravity does not build up while
		// the character stands or bumps its head.
		if (controller.collisionInfo.above || controller.collisionInfo.below) {
			velocity.y = 0;
		}
		if (controller.collisionInfo.below){
			canDoubleJump = false;
		}
		
		// A ground jump arms canDoubleJump, so DoubleJump on a later frame can grant one air jump.
		if (Input.GetButtonDown ("Jump_01") && controller.collisionInfo.below) {
			velocity.y = jumpVelocity;
			canDoubleJump = true;
		} 
		
		// A grounded attack divides target speed by 3. With moveSpeed 6 and full input, the target
		// drops from 6 to 2 units/s.
		if(attacking && controller.collisionInfo.below){
			attackDampen = 3.0f;
		} else {
			attackDampen = 1f;
		}
		
		DetermineInput();

		
		float targetVelocityX = input.x * moveSpeed/attackDampen;
		// SmoothDamp eases velocity.x toward the target, taking roughly 0.05 s on the ground and
		// 0.1 s in the air.
		velocity.x = Mathf.SmoothDamp (velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisionInfo.below)?accerlerationTimeGrounded:accerlerationTimeAirborne);
		velocity.y += gravity * Time.deltaTime;
		controller.Move(velocity * Time.deltaTime);




		// While dead, speed and jump are zeroed; leaving death restores the starting move speed and
		// the derived jump velocity and resets the respawn countdown to 2 seconds.
		if(isDead) {
			Respawn();
			moveSpeed = 0;
			jumpVelocity = 0;
		} else {
			// Dodge gets a copy of velocity and drives the Rigidbody2D velocity rather than this
			// field.
			Dodge(velocity);
			AnimationTransitions(targetVelocityX);
			respawnTimer = 2.0f;
			moveSpeed = startingMoveSpeed;
			jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		}
		
	
		
		// PickUp runs even while dead, and its throw check releases a carried body when isDead is
		// set.
		PickUp(velocity);
		Death();
		
	}
	
	/// <summary>
	/// Reads the currently selected device first, then updates the choice for the next frame. Any
	/// stick axis past 0.2 selects the gamepad, and a keyboard axis press switches back.
	/// </summary>
	void DetermineInput(){
		
		if(P1ControllerInUse == true){
			input = new Vector2(Input.GetAxisRaw("LS_Horizontal_01"), Input.GetAxisRaw("LS_Vertical_01"));
		} else {
			input = new Vector2(Input.GetAxisRaw("KB_Horizontal_01"), Input.GetAxisRaw("KB_Vertical_01"));
		}
		
		if(Mathf.Abs(Input.GetAxis("LS_Horizontal_01")) > 0.2f || Mathf.Abs(Input.GetAxis("LS_Vertical_01")) > 0.2f){
			P1ControllerInUse = true;
		}
		if(Input.GetButtonDown("KB_Horizontal_01")){
			P1ControllerInUse = false;
		}
		
		if(Input.GetButtonDown("KB_Vertical_01")){
			P1ControllerInUse = false;
		}
	}
	
	void AnimationTransitions(float targetVelocityX){
		bool grounded = controller.collisionInfo.below;
		float yVelSign = Mathf.Sign(velocity.y);
		
		// lockDir is held by attacks and dodges, so facing cannot flip mid-action.
		if(targetVelocityX > 0 && lockDir == false){
			facingRight = true;	
		}
		if(targetVelocityX < 0 && lockDir == false){
			facingRight = false;	
		}
		
		if(facingRight == true){
			transform.localScale = new Vector3(1f,1,1);
		} 
		
		if(facingRight == false) {
			transform.localScale = new Vector3(-1f,1,1);	
		}
		
		
		if(targetVelocityX == 0 && grounded == true ){
			anim.SetBool ("isIdle", true);	
		} else {
			anim.SetBool ("isIdle", false);	
		}
		
		
		if(targetVelocityX != 0 && grounded == true){
			anim.SetBool ("isRunning", true);	
		} else {
			anim.SetBool ("isRunning", false);	
		}
		
		
		if(grounded == false){
			anim.SetBool ("isJumping", true);
		} else {
			anim.SetBool ("isJumping", false);	
		}
		
		
		// Mathf.Sign returns 1 for zero, so isFalling needs strictly negative vertical velocity.
		if(yVelSign == -1 && grounded == false){
			anim.SetBool ("isFalling", true);	
		} else {
			anim.SetBool ("isFalling", false);	
		}
	}
	
	void DoubleJump(){
		// The air jump is weaker: 2 / 1.2 ≈ 1.67 units/s with the defaults. It is suppressed while
		// a wall jump is available.
		if (Input.GetButtonDown ("Jump_01") & canDoubleJump == true & canWallJump != true) {
			velocity.y = jumpVelocity / 1.2f;
			canDoubleJump = false;	
		}
	}
	
	void Dodge(Vector2 velocity){
        int facing = facingRight ? 1 : -1;

        // Fires on the dodge axis or the keyboard dodge button once the cooldown reaches zero.
        // axisInUse requires the axis to return to zero before another dodge can fire.
        if(Input.GetAxisRaw("Dodge_01") != 0 && dodgingCooldown == 0 || Input.GetButtonDown ("KB_Dodge_01") && dodgingCooldown == 0)
        {
            if(axisInUse == false)
            {
                dodging = true;
                lockDir = true;
                dodgingTimer = 0.15f;
                axisInUse = true;
                // The dodge lasts 0.15 s, and the cooldown of 0.75 s is counted from its start.
                dodgingCooldown = dodgingTimer + 0.6f;
            }
        }

        if(Input.GetAxisRaw("Dodge_01") == 0 && !Input.GetButtonDown("KB_Dodge_01"))
        {
            axisInUse = false;
        }

        dodgingCooldown -= Time.deltaTime;
        if(dodgingCooldown <= 0) { dodgingCooldown = 0; }
        if(dodging == true) { GetComponent<Rigidbody2D>().velocity = new Vector2(facing * 10f, velocity.y); dodgingTimer -= Time.deltaTime; }
        // When the dodge timer runs out, direction is unlocked and the rigidbody is stopped.
        if(dodgingTimer < 0) { dodging = false; lockDir = false; dodgingTimer = 0; GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0); }
    }
	
	public void WallJump(){
		bool wallLeft = false;
		bool wallRight = false;
		
		// If both sides touch, the right wall wins.
		if (controller.collisionInfo.left == true) {
			wallLeft = true;
			wallRight = false;
		}
		if (controller.collisionInfo.right == true) {
			wallRight = true;
			wallLeft = false;
		}
		
		if(canWallJump == true & Input.GetButtonDown("Jump_01")) {

			// Counters alternate walls. Jumping off the left wall pushes +15 in x and re-arms only
			// the right wall, so the same wall cannot be used twice until landing.
			if(wallLeft == true && wallJumpCounterLeft == 1){
				velocity.y = (jumpVelocity / 1.2f);
				velocity.x = velocity.x + 15f;
				wallJumpCounterLeft = 0;
				wallJumpCounterRight = 1;
			}
			
			if(wallRight == true && wallJumpCounterRight == 1){
				velocity.y = (jumpVelocity / 1.2f);
				velocity.x = velocity.x -15f;
				wallJumpCounterRight = 0;
				wallJumpCounterLeft = 1;
			}
		}
		
		
		// canWallJump is set after the jump check, so a newly touched wall becomes usable from the
		// next frame. Landing clears it and re-arms both walls.
		if (controller.collisionInfo.left == true || controller.collisionInfo.right == true){
			if(controller.collisionInfo.below != true){
				canWallJump = true;
			}
		}

		if (controller.collisionInfo.below == true){
			canWallJump = false;
			wallJumpCounterRight = 1;
			wallJumpCounterLeft = 1;
		}
	}
	
	void Death(){
		
		Debug.Log("OneShotDeath: " + deathOneShot);
		
		
		if(isDead == true) {
			anim.SetBool("isDead", true);

		} else {
			anim.SetBool("isDead", false);	
		}
	}
	
	void Respawn() {
		
		// Update resets respawnTimer to 2 s on every live frame, so the countdown always starts
		// fresh at death.
		respawnTimer -= Time.deltaTime;

		if(respawnTimer < 0){
			respawnTimer = 0;
			isDead = false;
			anim.SetBool("isDead", false);
			// The body object appears where the character died, then the character is teleported
			// to startingPos.
			player_01_Dead.SetActive(true);
			player_01_Dead.transform.position = transform.position;
			transform.position = startingPos;
		}
	}
	
	void Attack(){
		
		// Attacks only when not holding down (stick ≥ -0.8, keyboard vertical ≥ 0), which keeps it
		// apart from PickUp's gesture, and not while a throw is armed. The attack lasts 0.5 s with
		// a 0.8 s cooldown from its start.
		if(Input.GetButtonDown("Attack_01") && attackCooldown == 0 && Input.GetAxis("LS_Vertical_01") >= -0.8f && Input.GetAxis("KB_Vertical_01") >= 0f && canThrow == false){
			attacking = true;
			attackTimer = 0.5f;
			attackCooldown = attackTimer + 0.3f;
			AudioSource.PlayClipAtPoint(attackSound, Cam.transform.position, 0.1f);
		}
		
		attackCooldown -= Time.deltaTime;
		if (attackCooldown <= 0) { attackCooldown = 0; }
		
		if(attacking == true){
			anim.SetBool("isAttacking", true);	
			attackTimer -= Time.deltaTime;
			lockDir = true;
		} else {
			anim.SetBool("isAttacking", false);	
		}
		
		
		// attackTimer only drops below zero at the end of an attack, which releases lockDir.
		if(attackTimer < 0){
			attacking = false;
			attackTimer = 0;
			lockDir = false;

		}
	}
	
	void PickUp(Vector2 velocity){
		
		if(canPickUp == true){
			// Keyboard down or the stick below -0.8 with Attack picks up, unless already carrying.
			if((Input.GetAxis("KB_Vertical_01") < 0 && Input.GetButtonDown("Attack_01") || Input.GetAxis("LS_Vertical_01") < -0.8f && Input.GetButtonDown("Attack_01")) && pickedUp == false){
				AudioSource.PlayClipAtPoint(pickUpSound, Cam.transform.position, 0.3f);
				pickedUp = true;
			}
		}
		
		int facing = (facingRight) ? 1 : -1;
		
		if(pickedUp == true){
			// The carried body is held 1.5 units above the character every frame.
			player_02_Dead.transform.position = new Vector2(transform.position.x, transform.position.y + 1.5f);
			anim.SetBool ("isLifting", true);
		} else {
			anim.SetBool ("isLifting", false);	
		}
		
		
		// The first Attack press while carrying arms the throw and starts a 0.5 s delay. The same
		// press cannot also throw, because the delay has barely started.
		if(Input.GetButtonDown("Attack_01")){
			if(pickedUp == true && canThrow == false){
				canThrow = true;
				throwDelay = 0.5f;
			}
		}

			Debug.Log("Death: " + deathOneShot);
				if(canThrow) { throwDelay -= Time.deltaTime; }
				// After the delay, a second press throws with 500 force in the facing direction.
				// Death releases the body with no force.
				if (isDead == true || throwDelay <= 0 && Input.GetButtonDown ("Attack_01")) {
					
					
					
					if(canThrow & isDead != true){
						player_02_Dead.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (facing * 500f));
						player_02_Dead.GetComponent<BoxCollider2D>().enabled = true;
						
					}
					canPickUp = false;
					anim.SetBool ("isThrowing", true);
					canThrow = false;
					pickedUp = false;
					throwDelay = 0.5f;
					anim.SetBool("isThrowing", false);
				}
	}

	
	void OnTriggerEnter2D(Collider2D other){
		// OnTriggerExit2D matches on object name, while this check matches on tag.
		if(other.gameObject.tag == "Player_02_Dead"){
			canPickUp = true;
		}
		
		// Any other trigger clears deathOneShot.
		if(other.gameObject.tag == "AttackCollider_02"){
			isDead = true;
			AudioSource.PlayClipAtPoint(deathSound, Cam.transform.position, 0.05f);
			deathOneShot = true;
		} else {
			deathOneShot = false;
			}
	}
	
	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.name == "Player_02_Dead"){
			canPickUp = false;
		}
	}
	
}
