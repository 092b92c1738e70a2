/*
 * Same movement, attack, dodge, wall-jump, death and carry-and-throw logic as Player_01, using the
 * _02 inputs and reading the gamepad stick only. facingRight is inverted relative to movement:
 * moving right sets it false. Dodge and throw use !facingRight to act in the direction of travel.
 * Death comes from a trigger tagged AttackCollider_01. Death, the jumps, Attack and PickUp run
 * before movement, and PickUp is skipped while dead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[RequireComponent (typeof (Controller2D))]
public class Player_02 : MonoBehaviour {
	
	public float jumpHeight = 0.4f;
	public float timeToJumpApex = 0.4f;
	float wallJumpCounterRight = 1;
	float wallJumpCounterLeft = 1;
	public float accerlerationTimeAirborne = 0.1f;
	public float accerlerationTimeGrounded = 0.05f;
	public float moveSpeed = 6;
	
	private Controller2D controller;
	private Vector3 velocity;
	
	new private Renderer renderer;
	private Animator anim;
	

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
	float throwDelay = 0.2f;
	float throwTimer;
	
	float dir = -1f;

	
	void Start(){
		controller = GetComponent<Controller2D> ();
		anim = GetComponent<Animator>();
		
		// Same kinematic derivation as Player_01: defaults give gravity -5 and jumpVelocity 2.
		gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex,2);
		jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		
		renderer = GetComponent<Renderer>();
		renderer.receiveShadows = true;
		
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		startingPos = new Vector2(transform.position.x, transform.position.y);
		startingMoveSpeed = moveSpeed;
		
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "Player_01_Dead"){
			canPickUp = true;
		}
		
		if(other.gameObject.tag == "AttackCollider_01"){
			isDead = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.name == "Player_01_Dead"){
			canPickUp = false;
		}
	}
	
	void Update(){
		
		// Runs first so the animator reflects an isDead set by a trigger since the last frame.
		Death();
		
		if(!isDead) {
			DoubleJump();
			WallJump();
			Attack();
			// While dead, a carried body is neither moved nor thrown until respawn.
			PickUp();
		}
		
		
		if (controller.collisionInfo.above || controller.collisionInfo.below) {
			velocity.y = 0;
		}
		if (controller.collisionInfo.below){
			canDoubleJump = false;
		}
		
		if (Input.GetButtonDown ("Jump_02") && controller.collisionInfo.below) {
			velocity.y = jumpVelocity;
			canDoubleJump = true;
			
		} 
		
		if(attacking && controller.collisionInfo.below){
			attackDampen = 3.0f;
		} else {
			attackDampen = 1f;
		}
		
		// There is no keyboard fallback; only the stick axes move this player.
		Vector2 input = new Vector2(Input.GetAxisRaw("LS_Horizontal_02"),Input.GetAxisRaw("LS_Vertical_02"));
		float targetVelocityX = input.x * moveSpeed/attackDampen;
		velocity.x = Mathf.SmoothDamp (velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisionInfo.below)?accerlerationTimeGrounded:accerlerationTimeAirborne);
		velocity.y += gravity * Time.deltaTime;
		controller.Move(velocity * Time.deltaTime);
		


		if(isDead) {
			Respawn();
			moveSpeed = 0;
			jumpVelocity = 0;
		} else {
			Dodge(velocity);
			AnimationTransitions(targetVelocityX);
			respawnTimer = 2.0f;
			moveSpeed = startingMoveSpeed;
			jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		}
		
	}
	
	void AnimationTransitions(float targetVelocityX){
		
		bool grounded = controller.collisionInfo.below;
		float yVelSign = Mathf.Sign(velocity.y);
		
		// Inverted compared with Player_01: positive target velocity clears facingRight, so scale
		// x becomes -1.
		if(targetVelocityX > 0 && lockDir == false){
			facingRight = false;	
		}
		if(targetVelocityX < 0 && lockDir == false){
			facingRight = true;	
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
		
		
		if(yVelSign == -1 && grounded == false){
			anim.SetBool ("isFalling", true);	
		} else {
			anim.SetBool ("isFalling", false);	
		}
	}
	
	void DoubleJump(){
		if (Input.GetButtonDown ("Jump_02") & canDoubleJump == true & canWallJump != true) {
			velocity.y = jumpVelocity / 1.2f;
			canDoubleJump = false;	
		}
	}
	
	void Dodge(Vector2 velocity){
		// Because facingRight is inverted, !facingRight gives +1 when the character last moved
		// right.
		int facing = (!facingRight) ? 1 : -1;
		
		// Only the dodge axis triggers a dodge. axisInUse is checked in the same condition, and it
		// resets once the axis returns to zero.
		if(Input.GetAxisRaw("Dodge_02") != 0 && dodgingCooldown == 0 && axisInUse == false){
			dodging = true;
			lockDir = true;
			dodgingTimer = 0.15f;
			axisInUse = true;
			dodgingCooldown = dodgingTimer + 0.6f;
			
		}
		
		if(Input.GetAxisRaw("Dodge_02") == 0) {
			axisInUse = false;
		}
		
		dodgingCooldown -= Time.deltaTime;
		if(dodgingCooldown <= 0) { dodgingCooldown = 0; }

		if(dodging == true) { GetComponent<Rigidbody2D>().velocity = new Vector2(facing * 10f, velocity.y); dodgingTimer -= Time.deltaTime; }
		if(dodgingTimer < 0) { dodging = false; lockDir = false; dodgingTimer = 0; GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);}
		
		
	}
	
	
	public void WallJump(){
		bool wallLeft = false;
		bool wallRight = false;
		
		if (controller.collisionInfo.left == true) {
			wallLeft = true;
			wallRight = false;
		}
		if (controller.collisionInfo.right == true) {
			wallRight = true;
			wallLeft = false;
		}
		
		if(canWallJump == true & Input.GetButtonDown("Jump_02")) {

			// Alternating-wall rule as in Player_01: each wall re-arms only after jumping off the
			// other wall or landing.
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
		if(isDead == true) {
			anim.SetBool("isDead", true);
			
		} else {
			anim.SetBool("isDead", false);	
		}
	}
	
	void Respawn() {
		
		respawnTimer -= Time.deltaTime;

		// After the 2 s countdown, this drops player_02_Dead where the character died and returns
		// the character to startingPos.
		if(respawnTimer < 0){
			respawnTimer = 0;
			isDead = false;
			anim.SetBool("isDead", false);
			player_02_Dead.SetActive(true);
			player_02_Dead.transform.position = transform.position;
			transform.position = startingPos;
		}
	}
	
	void Attack(){
		
		// Holding the stick below -0.8 blocks attacks, leaving Attack free for pick-up. The attack
		// lasts 0.5 s with a 0.8 s cooldown.
		if(Input.GetButtonDown("Attack_02") && attackCooldown == 0 && Input.GetAxis("LS_Vertical_02") >= -0.8f){
			attacking = true;
			attackTimer = 0.5f;
			attackCooldown = attackTimer + 0.3f;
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
		
		
		if(attackTimer < 0){
			attacking = false;
			attackTimer = 0;
			lockDir = false;
		}
	}
	
	void PickUp(){
		
		if(canPickUp == true){
			// Any downward stick value with Attack picks up, while Attack itself only requires the
			// stick to be at or above -0.8.
			if(Input.GetAxis("LS_Vertical_02") < 0 && Input.GetButtonDown("Attack_02")){
				pickedUp = true;
			}
		}
		
		int facing = (!facingRight) ? 1 : -1;
		
		if(pickedUp == true){
			player_01_Dead.transform.position = new Vector2(transform.position.x, transform.position.y + 1.5f);
			// The carried body's collider is off while carried and is re-enabled when thrown.
			player_01_Dead.GetComponent<BoxCollider2D>().enabled = false;
			anim.SetBool ("isLifting", true);
		} else {
			anim.SetBool ("isLifting", false);	
		}

		// The first Attack press while carrying arms the throw with a 0.5 s delay. A later press
		// after the delay applies 500 force in the direction of travel.
		if(pickedUp == true && Input.GetButtonDown("Attack_02") && canThrow == false){
			if(canThrow != true){
				canThrow = true;
				throwDelay = 0.5f;
			}
		}

		if(canThrow) { throwDelay -= Time.deltaTime; }
		if (throwDelay <= 0 && Input.GetButtonDown ("Attack_02")) {
			if (canThrow == true) {
				canPickUp = false;
				anim.SetBool ("isThrowing", true);
				canThrow = false;
				player_01_Dead.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (facing * 500f));
				player_01_Dead.GetComponent<BoxCollider2D>().enabled = true;
				pickedUp = false;
				throwDelay = 0.5f;
				anim.SetBool("isThrowing", false);
			}
		}
	}
	
}
