/*
 * Counts deliveries of the rival's dead body into this trigger and plays one animation stage and
 * sound per delivery. OnTriggerEnter2D bumps counter and hides that body. Update plays stages 1 to
 * 3 once each through the oneShot flags, and after stage 3 it loads a result scene.
 */
using UnityEngine;

public class Altar : MonoBehaviour {

	public GameObject Player_01_Dead;
	public GameObject Player_02_Dead;

	int counter;

	public bool isPlayer1 = true;

	Animator anim;

	string playerDead;

	public AudioSource Stage1;
	public AudioSource Stage2;
	public AudioSource Stage3;

	public GameObject fireBreath;
	float timer = 2.5f;

	GameObject cam;

	bool oneShot1;
	bool oneShot2;
	bool oneShot3;

	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator> ();

		cam = GameObject.Find ("Main_Camera");
		
		if(isPlayer1)
		{
			// Player one's altar accepts bodies tagged as player two's, and the other way round.
			playerDead = "Player_02_Dead";
		}
		else
		{
			playerDead = "Player_01_Dead";
		}
	}

    void OnTriggerEnter2D (Collider2D other)
    {
		if (other.gameObject.tag == playerDead)
        {
			counter++;
			if (isPlayer1) 
			{
				Player_02_Dead.SetActive(false);
			} 
			else 
			{
				Player_01_Dead.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		Debug.Log (timer);

		if (Input.GetButtonDown ("Cancel"))
		{
			Application.Quit ();
		}

		if(Input.GetKeyDown(KeyCode.F1))
		{
			Application.LoadLevel(2);
		}

		if (counter == 1) 
		{
			if(!oneShot1)
			{
				anim.SetInteger ("Stage", 1);
				Stage1.Play ();
				oneShot1 = true;
			}
		}
		
		else if (counter == 2) 
		{
			if(!oneShot2)
			{
				anim.SetInteger ("Stage", 2);
				Stage2.Play ();
				oneShot2 = true;
			}
		} 
		
		else if (counter == 3) 
		{
			// The timer runs only while counter equals 3, counting down from 2.5 seconds.
			timer -= Time.deltaTime;

			if(!oneShot3)
			{
				anim.SetInteger ("Stage", 3);
				Stage3.Play ();

				if(!isPlayer1)
				{
					fireBreath.SetActive(true);
				}

				oneShot3 = true;
			}
		}

		// Player one's altar loads scene 4 and the other altar loads scene 3.
		if(timer <= 0)
		{
			if(isPlayer1)
			{
				Application.LoadLevel(4);
			}

			if(!isPlayer1)
			{
				Application.LoadLevel(3);
			}	
		}
	}
}
