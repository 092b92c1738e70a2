using UnityEngine;

public class MenuMusic : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once a "GameManager" object exists this music object removes itself; until then it is
		// kept across scene loads.
		if(GameObject.Find("GameManager"))
		{
			 Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
