/*
 * Waits for Start, then plays this object's audio and loads the next scene in build order 2
 * seconds later; Cancel quits.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{
	bool gameStart;

	float menuTimer = 2f;

	public AudioClip attackSound;

	GameObject cam;

	AudioSource camAudio;

	int screenCounter;

	// Use this for initialization
	void Start () 
	{
		camAudio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.Log (menuTimer);

		if (Input.GetButtonDown ("Start")) 
		{
			gameStart = true;
			screenCounter = 1;
			camAudio.Play ();
		}

		if (Input.GetButtonDown ("Cancel")) 
		{
			Application.Quit ();
		}

		if (gameStart) 
		{
		
			menuTimer -= Time.deltaTime;

			// screenCounter is only ever set to 1, so this check passes once Start has been
			// pressed.
			if (menuTimer <= 0 && screenCounter == 1) 
			{
				menuTimer = 0;
				Application.LoadLevel(Application.loadedLevel + 1);
				
			}
		} 


	}
}
