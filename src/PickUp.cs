/*
 * Once Player_02 enters this trigger, keeps it pinned one unit above this object each frame and
 * throws it with E along the last horizontal input direction.
 */
using UnityEngine;

public class PickUp : MonoBehaviour 
{
	BoxCollider2D pickUpZone;
	bool pickedUp;
	GameObject player_02;
	float dir = -1;

	// Use this for initialization
	void Start () 
	{
		pickUpZone = GetComponent<BoxCollider2D> ();
		player_02 = GameObject.Find ("Player_02");
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.gameObject.name == "Player_02")
		{
			pickedUp = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetAxisRaw("Horizontal") == 1)
		{
			dir = 1;
		}
		
		else if(Input.GetAxisRaw("Horizontal") == -1)
		{
			dir = -1;
		}

		if(pickedUp)
		{
			player_02.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
		}
		if(Input.GetKeyDown(KeyCode.E) && pickedUp == true)
		{
			pickedUp = false;
			// dir starts at -1 and changes only on full-scale horizontal input, so the force of
			// 500 pushes left or right.
			player_02.GetComponent<Rigidbody2D>().AddForce(Vector2.right * (dir * 500));
		}
	}
}
