using UnityEngine;

public class SpriteShadow : MonoBehaviour {
	
	/// <summary>
	/// Hides the inherited Component.renderer member.
	/// </summary>
	Renderer renderer;
	
	// Use this for initialization
	void Start () {
		renderer = GetComponent<Renderer>();
		renderer.receiveShadows = true;
		
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
