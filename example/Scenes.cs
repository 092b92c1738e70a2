// Does the Unity engine's part of holding the game's scenes: one builder for each build index that
// the scripts load, making only the objects that the scripts look up, are handed or need on
// themselves, with the inspector fields that the scripts read.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Register must run before the first SceneManager.LoadScene, which calls the builder it sets
/// without a null check.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The layer of the floor and walls, the only one in the fighters' collision mask.
	/// </summary>
	public const int Ground = 8;

	public static void Register() {
		SceneManager.buildScene = Build;
	}

	/// <summary>
	/// Reports that objects a and b began to touch (OnTriggerEnter2D) or parted (OnTriggerExit2D):
	/// each gets the message with the other's collider.
	/// </summary>
	public static void Contact(string a, string b, string message) {
		// Find only sees active objects, so both must be active and named exactly; otherwise it
		// returns null and SendMessage throws.
		GameObject first = GameObject.Find(a), second = GameObject.Find(b);
		first.SendMessage(message, second.GetComponent<Collider2D>());
		second.SendMessage(message, first.GetComponent<Collider2D>());
	}

	/// <summary>
	/// Index 0 is the menu, 1 the story and 2 the fight. Any other index is a win screen: 3 makes
	/// Player_02_Wins, and every other value, such as 4, makes Player_01_Wins.
	/// </summary>
	static void Build(int level) {
		switch (level) {
			case 0:
				// This camera is left untagged, so Camera.main finds no camera while the menu is
				// loaded.
				GameObject cam = Make("Main_Camera", 0, 0);
				cam.AddComponent<Camera>();
				Sound(cam, "menu_start");
				cam.AddComponent<Menu>();
				GameObject music = Make("MenuMusic", 0, 0);
				Sound(music, "menu_music");
				music.AddComponent<MenuMusic>();
				break;
			case 1:
				GameObject story = Make("Story", 0, 0);
				story.AddComponent<Story>();
				story.AddComponent<StoryAudio>();
				break;
			case 2:
				Fight();
				break;
			default:
				Make(level == 3 ? "Player_02_Wins" : "Player_01_Wins", 0, 0).AddComponent<WinScript>();
				break;
		}
	}

	/// <summary>
	/// The two bodies and the blood are made first because each fighter and altar is handed the
	/// same three references.
	/// </summary>
	static void Fight() {
		Make("GameManager", 0, 0);
		// Tagged MainCamera so that Camera.main returns it; the fight tests expect it back at (0,
		// 2) after a death.
		GameObject cam = Make("Main_Camera", 0, 2);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		// The floor's top is at y 0 and the walls' inner faces are at x -10 and 10. So a fighter 1
		// wide and 2 high rests with its centre at y 1 and stops at x 9.5 or -9.5.
		GameObject floor = Solid(Make("Floor", 0, -0.5f), 20, 1);
		floor.AddComponent<Renderer>();
		floor.AddComponent<SpriteShadow>();
		Solid(Make("Wall_Left", -10.5f, 5), 1, 12);
		Solid(Make("Wall_Right", 10.5f, 5), 1, 12);

		GameObject dead1 = Body("Player_01_Dead");
		GameObject dead2 = Body("Player_02_Dead");
		// Kept inactive so GameObject.Find never returns it; copies made with Instantiate are
		// named BloodSplatter(Clone).
		GameObject blood = Make("BloodSplatter", 0, 0);
		blood.AddComponent<Renderer>();
		blood.SetActive(false);
		Fighter("Player_01", -5, true, dead1, dead2, blood);
		Fighter("Player_02", 5, false, dead1, dead2, blood);
		Swing("AttackCollider_01", -5);
		Swing("AttackCollider_02", 5);

		GameObject fireBreath = Make("FireBreath", 8, 2);
		fireBreath.SetActive(false);
		AltarFor("Altar_01", -8, true, dead1, dead2);
		AltarFor("Altar_02", 8, false, dead1, dead2).fireBreath = fireBreath;

		GameObject prop = Make("PickUp", 0, 0.5f);
		prop.AddComponent<BoxCollider2D>().isTrigger = true;
		prop.AddComponent<PickUp>();
	}

	static void Fighter(string name, float x, bool isPlayer1, GameObject dead1, GameObject dead2, GameObject blood) {
		GameObject fighter = Make(name, x, 1);
		fighter.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		fighter.AddComponent<Rigidbody2D>();
		fighter.AddComponent<Animator>();
		fighter.AddComponent<Renderer>();
		// 1 << 8 is 256, so the controller's rays hit only layer 8, the floor and walls; the
		// bodies, altars and prop stay on layer 0.
		fighter.AddComponent<Controller2D>().collisionMask = 1 << Ground;
		PlayerLogic logic = fighter.AddComponent<PlayerLogic>();
		logic.isPlayer1 = isPlayer1;
		// The death sounds are AudioSources, so Play prints the fighter's name with the clip; the
		// other sounds are bare clips with no object.
		logic.deathSound = Sound(fighter, "death");
		logic.deathSound2 = Sound(fighter, "death2");
		logic.attackSound = new AudioClip { name = "attack" };
		logic.jumpSound = new AudioClip { name = "jump" };
		logic.pickUpSound = new AudioClip { name = "pickup" };
		logic.throwSound = new AudioClip { name = "throw" };
		logic.bloodSplatter = blood;
		logic.player_01_Dead = dead1;
		logic.player_02_Dead = dead2;
	}

	static GameObject Body(string name) {
		GameObject body = Make(name, 0, 0);
		// Tagged with its own name and left inactive, so Find and Contact cannot reach it until
		// something activates it.
		body.tag = name;
		body.AddComponent<BoxCollider2D>();
		body.AddComponent<Rigidbody2D>();
		body.SetActive(false);
		return body;
	}

	static void Swing(string name, float x) {
		GameObject swing = Make(name, x, 1);
		swing.tag = name;
		swing.AddComponent<BoxCollider2D>().isTrigger = true;
	}

	static Altar AltarFor(string name, float x, bool isPlayer1, GameObject dead1, GameObject dead2) {
		GameObject obj = Make(name, x, 0.5f);
		obj.AddComponent<BoxCollider2D>().isTrigger = true;
		obj.AddComponent<Animator>();
		Altar altar = obj.AddComponent<Altar>();
		altar.isPlayer1 = isPlayer1;
		altar.Stage1 = Sound(obj, "stage1");
		altar.Stage2 = Sound(obj, "stage2");
		altar.Stage3 = Sound(obj, "stage3");
		altar.Player_01_Dead = dead1;
		altar.Player_02_Dead = dead2;
		return altar;
	}

	static GameObject Solid(GameObject obj, float width, float height) {
		obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		obj.layer = Ground;
		return obj;
	}

	static AudioSource Sound(GameObject obj, string clip) {
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static GameObject Make(string name, float x, float y) {
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector2(x, y);
		return obj;
	}
}
