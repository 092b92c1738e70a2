/*
 * Pressing Start loads the scene at the next build index.
 */
using UnityEngine;

public class StoryAudio : MonoBehaviour {

	void Update () 
	{
		if (Input.GetButtonDown ("Start"))
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
