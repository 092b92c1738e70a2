using UnityEngine;

/// <summary>
/// Has no behaviour; the scene's audio and scene change are handled by StoryAudio.
/// </summary>
public class Story : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
