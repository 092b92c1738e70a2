/*
 * Drives one of two fighters. It reads that player's input, builds a velocity from gravity, jumps
 * and smoothing, and passes each frame's displacement to Controller2D.Move, whose collisionInfo
 * feeds the next frame's jump and landing checks. Touching the rival's attack collider kills the
 * fighter; after two seconds Respawn leaves a body object at the death spot and returns the
 * fighter to its start. The fighter can lift the rival's body and throw it, and isPlayer1 picks
 * the input names and tags and mirrors facing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Controller2D))]
public class PlayerLogic : MonoBehaviour 
{
	Controller2D controller;
	
	Vector3 velocity;
	Renderer renderer;

	Animator anim;

	Vector2 input;
	bool ControllerInUse;
	GameObject Cam;

	float gravity;

	public float jumpHeight = 2.3f;
	public float timeToJumpApex = .3f;

	float jumpVelocity;
	float wallJumpCounterRight = 1;
	float wallJumpCounterLeft = 1;
	bool canDoubleJump;
	bool canWallJump;
	float velocityXSmoothing;
	
	public float accerlerationTimeAirborne = .07f;
	public float accerlerationTimeGrounded = .03f;
	public float moveSpeed = 7f;
	public float dodgeSpeed = 50f;
	
	bool facingRight;
	bool lockDir;

	bool dodging;
	bool axisInUse;
	float dodgingTimer;
	float dodgingCooldown;
	public float dodgeDistance;
	
	float dodgeXSmoothing;

	bool attacking;
	float attackTimer;
	float attackCooldown;
	
	float attackDampen;

	bool isDead;
	public GameObject bloodSplatter;
	Vector2 startingPos;
	float startingMoveSpeed;
	float respawnTimer = 2;

	bool isHurt;

	bool canPickUp;
	bool pickedUp;
	public GameObject player_01_Dead;
	public GameObject player_02_Dead;

	bool canThrow;
	float throwTimer;
	float throwDelay = 0.2f;

	public bool isPlayer1 = true;
	
	string jump;
	string horizontal;
	string vertical;
	string kbHorizontal;
	string kbVertical;
	string dodge;
	string kbDodge;
	string attack;
	string playerDead;
	string rivalAttackCollider;

	public AudioClip attackSound;
	public AudioClip jumpSound;
	public AudioSource deathSound;
	public AudioSource deathSound2;
	public AudioClip pickUpSound;
	public AudioClip throwSound;
	bool deathOneShot;

	float duration = 0.5f;
	float magnitude = 0.2f;
	Vector3 originalCamPos;

	// Use this for initialization
	void Start () 
	{
		// Each player gets its own input axis names, the rival body tag it may lift, and the rival
		// attack tag that kills it.
		if(isPlayer1)
		{
			jump = "Jump_01";
			horizontal = "LS_Horizontal_01";
			vertical = "LS_Vertical_01";
			kbHorizontal = "KB_Horizontal_01";
			kbVertical = "KB_Vertical_01";
			dodge = "Dodge_01";
			kbDodge = "KB_Dodge_01";
			attack = "Attack_01";
			playerDead = "Player_02_Dead";
			rivalAttackCollider = "AttackCollider_02";
		}
		
		else
		{
			jump = "Jump_02";
			horizontal = "LS_Horizontal_02";
			vertical = "LS_Vertical_02";
			kbHorizontal = "KB_Horizontal_02";
			kbVertical = "KB_Vertical_02";
			dodge = "Dodge_02";
			kbDodge = "KB_Dodge_02";
			attack = "Attack_02";
			playerDead = "Player_01_Dead";
			rivalAttackCollider = "AttackCollider_01";
		}

		controller = GetComponent<Controller2D> ();
		anim = GetComponent<Animator> ();

		// Jump kinematics from height and time to apex: with 2.3 and 0.3, gravity is about -51.1
		// and jumpVelocity about 15.3.
		gravity = -(2 * jumpHeight) / Mathf.Pow (timeToJumpApex, 2);
		jumpVelocity = Mathf.Abs (gravity) * timeToJumpApex;

		renderer = GetComponent<Renderer> ();

		renderer.receiveShadows = true;
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

		startingPos = new Vector2 (transform.position.x, transform.position.y);
		startingMoveSpeed = moveSpeed;

		Cam = GameObject.Find ("Main_Camera");
		originalCamPos = Cam.transform.position;
	}

	void Update() 
	{
		// These run before the ground jump below, so DoubleJump sees canDoubleJump from earlier
		// frames and cannot fire on the frame of a ground jump.
		if (!isDead) 
		{
			DoubleJump ();
			WallJump ();
			Attack();
		} 

		// collisionInfo comes from the previous Move; touching a ceiling or floor cancels vertical
		// speed so gravity does not build up while standing.
		if (controller.collisionInfo.above || controller.collisionInfo.below) 
		{
			velocity.y = 0;
		}

		if (controller.collisionInfo.below) 
		{
			canDoubleJump = false;
		}

		if (Input.GetButtonDown (jump) && controller.collisionInfo.below) 
		{
			velocity.y = jumpVelocity;
			canDoubleJump = true;
		}
		
		if (attacking && controller.collisionInfo.below) 
		{
			attackDampen = 3f;
		} 
		
		else 
		{
			attackDampen = 1f;
		}

		DetermineInput ();

		float targetVelocityX = input.x * moveSpeed / attackDampen;

		// SmoothDamp eases horizontal speed toward the target, faster on the ground (0.03 s) than
		// in the air (0.07 s); an attack on the ground divides the target by 3.
		velocity.x = Mathf.SmoothDamp (velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisionInfo.below) ? accerlerationTimeGrounded : accerlerationTimeAirborne);

		velocity.y += gravity * Time.deltaTime;
		
		// velocity is in units per second, so it is scaled to one frame's displacement before
		// Controller2D clips it.
		controller.Move (velocity * Time.deltaTime);

		// While dead, speed and jump are zeroed; the alive branch puts them back, with move speed
		// at the value it had at Start.
		if (isDead) 
		{
			Respawn ();
			moveSpeed = 0;
			jumpVelocity = 0;
		} 

		else 
		{
			Dodge (velocity);
			AnimationTransitions (targetVelocityX);
			respawnTimer = 2;

			moveSpeed = startingMoveSpeed;
			jumpVelocity = Mathf.Abs (gravity) * timeToJumpApex;

		}

		PickUp (velocity);

		Death ();
	}

	void DetermineInput()
	{
		// Input read here uses the flag from the previous frame; the checks below switch to the
		// stick once it passes 0.2 and back to the keyboard on a keyboard axis button press.
		if(ControllerInUse)
		{
			input = new Vector2(Input.GetAxisRaw(horizontal), Input.GetAxisRaw(vertical));
		}
		
		else
		{
			input = new Vector2(Input.GetAxisRaw(kbHorizontal), Input.GetAxisRaw(kbVertical));
		}
		
		if(Mathf.Abs(Input.GetAxis(horizontal)) > 0.2f || Mathf.Abs(Input.GetAxis(vertical)) > 0.2f)
		{
			ControllerInUse = true;
		}
		
		if(Input.GetButtonDown(kbHorizontal))
		{
			ControllerInUse = false;
		}
		
		if(Input.GetButtonDown(kbVertical))
		{
			ControllerInUse = false;
		}
	}

	void AnimationTransitions(float targetVelocityX)
	{
		bool collisionInfoBelow = controller.collisionInfo.below;

		float yVelSign = Mathf.Sign(velocity.y);

		//Direction
		if(targetVelocityX > 0 && !lockDir)
		{
			// For the same input, player two faces the opposite way to player one, and facing does
			// not change while lockDir is set by a dodge or attack.
			if(isPlayer1)
			{
				facingRight = true;
			}

			if(!isPlayer1)
			{
				facingRight = false;
			}
		}
		
		if(targetVelocityX < 0 && !lockDir)
		{
			if(isPlayer1)
			{
				facingRight = false;
			}
			
			if(!isPlayer1)
			{
				facingRight = true;
			}
		}
		
		if(facingRight)
		{
			transform.localScale = new Vector3(1, 1, 1);
		}
		
		if(!facingRight)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}

		//Grounded
		if(targetVelocityX == 0 && collisionInfoBelow)
		{
			anim.SetBool("isIdle", true);
		}
		
		else
		{
			anim.SetBool("isIdle", false);
		}

		if(targetVelocityX != 0 && collisionInfoBelow)
		{
			anim.SetBool("isRunning", true);
		}
		
		else
		{
			anim.SetBool("isRunning", false);
		}

		if(!collisionInfoBelow)
		{
			anim.SetBool("isJumping", true);
		}
		
		else
		{
			anim.SetBool("isJumping", false);
		}
		
		if(yVelSign == -1 && !collisionInfoBelow)
		{
			anim.SetBool("isFalling", true);
		}
		
		else
		{
			anim.SetBool("isFalling", false);
		}
	}
	
	void DoubleJump()
	{
		if (Input.GetButtonDown (jump) && canDoubleJump && !canWallJump) 
		{
			// The second jump is weaker: a jumpVelocity of 15.3 gives about 12.8.
			velocity.y = jumpVelocity/1.2f;
			canDoubleJump = false;
		}
	}
	
	void Dodge(Vector2 velocity)
	{
		int dir;

		if (isPlayer1) 
		{
			dir = facingRight ? 1 : -1;
		} 
		
		else 
		{
			dir = !facingRight ? 1 : -1;
		}
		
		// A dodge starts from the axis or the keyboard button only once the cooldown is zero;
		// axisInUse keeps a held axis from restarting it until the axis returns to zero.
		if ((Input.GetAxisRaw (dodge) != 0 && dodgingCooldown == 0) || (Input.GetButtonDown (kbDodge) && dodgingCooldown == 0)) 
		{
			if(!axisInUse)
			{
				dodging = true;
				lockDir = true;
				dodgingTimer = 0.15f;
				
				axisInUse = true;

				// The cooldown covers the 0.15 s dodge plus 0.6 s, so dodges start at least 0.75 s
				// apart.
				dodgingCooldown = dodgingTimer + 0.6f;
			}
		}
		
		if(Input.GetAxisRaw(dodge) == 0 && !Input.GetButtonDown(kbDodge))
		{
			axisInUse = false;
		}
		
		dodgingCooldown -= Time.deltaTime;
		
		if(dodgingCooldown <= 0)
		{
			dodgingCooldown = 0;
		}
		
		if(dodging)
		{
			// The dodge sets the Rigidbody2D velocity to 10 units per second in the facing
			// direction, keeping the passed-in vertical speed.
			GetComponent<Rigidbody2D>().velocity = new Vector2(dir * 10, velocity.y);
			dodgingTimer -= Time.deltaTime;
		}
		
		// When the timer drops below zero, the dodge ends, facing unlocks and the body's velocity
		// is zeroed.
		if(dodgingTimer < 0)
		{
			dodging = false;
			lockDir = false;
			dodgingTimer = 0;
			
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		}
	}
	
	public void WallJump()
	{
		bool WallSlideLeft = false;
		bool WallSlideRight = false;
		
		if (controller.collisionInfo.left) 
		{
			WallSlideLeft = true;
			WallSlideRight = false;
		}
		
		if (controller.collisionInfo.right) 
		{
			WallSlideRight = true;
			WallSlideLeft = false;
		}
		
		// Each wall side allows one jump until the other side or the ground is touched, so
		// repeated jumps on one wall do nothing; the kick pushes 15 units away from the wall.
		if (canWallJump == true && Input.GetButtonDown(jump) == true)
		{
			if(WallSlideLeft == true && wallJumpCounterLeft == 1)
			{
				velocity.y = jumpVelocity/1.2f;
				velocity.x += 15;
				
				wallJumpCounterLeft = 0;
				wallJumpCounterRight = 1;
			}
			
			if(WallSlideRight == true && wallJumpCounterRight == 1)
			{
				velocity.y = jumpVelocity/1.2f;
				velocity.x += -15;
				
				wallJumpCounterRight = 0;
				wallJumpCounterLeft = 1;
			}
		}
		
		// canWallJump stays true until landing, which also blocks DoubleJump for the rest of that
		// time in the air.
		if(controller.collisionInfo.left || controller.collisionInfo.right)
		{
			if(!controller.collisionInfo.below)
			{
				canWallJump = true;
			}
		}
		
		if(controller.collisionInfo.below)
		{
			canWallJump = false;
			wallJumpCounterRight = 1;
			wallJumpCounterLeft = 1;
		}
	}

	void Death()
	{
		if (isDead) 
		{
			anim.SetBool("isDead", true);
		} 
		
		else 
		{
			anim.SetBool("isDead", false);
		}
	}

	void Respawn()
	{

		// The timer counts down from 2 while dead; the alive branch of Update resets it every
		// frame.
		respawnTimer -= Time.deltaTime;
		
		if (respawnTimer < 0) 
		{
			respawnTimer = 0;
			isDead = false;
			anim.SetBool ("isDead", false);

			// The fighter's body object is activated where it died, and the fighter returns to the
			// position recorded at Start.
			if (isPlayer1) 
			{
				player_01_Dead.SetActive (true);
				player_01_Dead.transform.position = transform.position;
				transform.position = startingPos;
			} 
			
			else 
			{
				player_02_Dead.SetActive (true);
				player_02_Dead.transform.position = transform.position;
				transform.position = startingPos;
			}
		}
	}

	void Attack()
	{
		// Attack is refused while holding down, because down with attack is the pick-up input in
		// PickUp, and while a throw is armed.
		if(Input.GetButtonDown(attack) && attackCooldown == 0 && Input.GetAxis(vertical) >= -0.8f && Input.GetAxis(kbVertical) >= 0 && canThrow == false)
		{
			attacking = true;
			attackTimer = 0.5f;
			// The 0.5 s attack is followed by 0.3 s more cooldown, so attacks are 0.8 s apart.
			attackCooldown = attackTimer + 0.3f;
			AudioSource.PlayClipAtPoint(attackSound, Cam.transform.position, 0.1f);
		}
		
		attackCooldown -= Time.deltaTime;
		
		if(attackCooldown <= 0)
		{
			attackCooldown = 0;
		}
		
		if(attacking)
		{
			anim.SetBool("isAttacking", true);
			attackTimer -= Time.deltaTime;
			lockDir = true;
		}
		
		else
		{
			anim.SetBool("isAttacking", false);
		}
		
		if(attackTimer < 0)
		{
			attacking = false;
			attackTimer = 0;
			lockDir = false;
		}
	}

	void PickUp(Vector2 velocity)
	{
		if (canPickUp) 
		{
			// Either a keyboard down press or the stick below -0.8 with attack picks up, unless
			// already carrying.
			if ((Input.GetAxis (kbVertical) < 0 && Input.GetButtonDown (attack) || Input.GetAxis (vertical) < -0.8f && Input.GetButtonDown (attack)) && pickedUp == false) 
			{
				AudioSource.PlayClipAtPoint(pickUpSound, Cam.transform.position, 0.3f);
				pickedUp = true;
			}
		}

		int dir;
		
		if (isPlayer1) 
		{
			dir = facingRight ? 1 : -1;
		} else {
			dir = !facingRight ? 1 : -1;
		}
		

		// While carried, the rival body is held 1.5 units above this fighter every frame.
		if (pickedUp) 
		{
			if(isPlayer1)
			{
				player_02_Dead.transform.position = new Vector2 (transform.position.x, transform.position.y + 1.5f);
			}
			else
			{
				player_01_Dead.transform.position = new Vector2 (transform.position.x, transform.position.y + 1.5f);
			}

			anim.SetBool("isLifting", true);
		}
		
		else
		{
			anim.SetBool("isLifting", false);
		}
		
		
		// The same press that picks the body up also arms canThrow, so the next attack press after
		// 0.5 s throws it.
		if (Input.GetButtonDown (attack) && pickedUp == true && canThrow == false) 
		{
			canThrow = true;
			throwDelay = 0.5f;
		}
		
		if(canThrow)
		{
			throwDelay -= Time.deltaTime;
		}
		
		// Dying while carrying releases the body with no force. Otherwise the body is thrown with
		// a force of 500 in the facing direction and its collider is enabled. Either way canPickUp
		// is cleared, so the body's trigger must be entered again before another lift.
		if (isDead || (throwDelay <= 0 && Input.GetButtonDown (attack))) 
		{
			if (canThrow && !isDead) 
			{
				if(isPlayer1)
				{
					player_02_Dead.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * (dir * 500));
					player_02_Dead.GetComponent<BoxCollider2D>().enabled = true;
				}
				else
				{
					player_01_Dead.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * (dir * 500));
					player_01_Dead.GetComponent<BoxCollider2D>().enabled = true;
				}

			}

			canPickUp = false;
			anim.SetBool("isThrowing", true);
			canThrow = false;
			pickedUp = false;
			throwDelay = 0.5f;
			anim.SetBool("isThrowing", false);
		}
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.gameObject.tag == playerDead) 
		{
			canPickUp = true;
		}

		// The rival's attack kills at once, with sounds, camera shake, and a blood splatter that
		// is removed after 15 seconds.
		if (other.gameObject.tag == rivalAttackCollider) 
		{
			isDead = true;
			deathSound.Play();
			deathSound2.Play();
			PlayShake();
			
			var splat = Instantiate (bloodSplatter, this.transform.position, this.transform.rotation);
			Destroy (splat, 15f);
			
			deathOneShot = true;
		} 

		else 
		{
			deathOneShot = false;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.name == playerDead) 
		{
			canPickUp = false;
		}
	}

	void PlayShake()
	{
		StartCoroutine (Shake (originalCamPos));
	}
	
	IEnumerator Shake (Vector3 originalCamPos)
	{
		float elapsed = 0.0f;
		
		while (elapsed < duration)
		{       
			
			elapsed += Time.deltaTime;          
			
			float percentComplete = elapsed / duration;         
			// damper stays 1 for the first 75% of the shake and falls to 0 at the end; with a
			// duration of 0.5, the offsets fade from 0.375 s on.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			// Shake moves Camera.main around the Main_Camera position saved at Start and puts it
			// back there when done.
			Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
			
			yield return null;  
		}
		
		Camera.main.transform.position = originalCamPos;
	}
}
