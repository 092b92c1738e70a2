using UnityEngine;

/// <summary>
/// Win screen: Start reloads scene index 2, Cancel quits.
/// </summary>
public class WinScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Start"))
		{
			Application.LoadLevel(2);
		}
	
		if (Input.GetButtonDown("Cancel")) 
		{
			// Has no effect in the editor; only in a built player.
			Application.Quit();
		
		}
	}
}
