using UnityEngine;

public class NotDestroyThis : MonoBehaviour {	
	// Use this for initialization
	void Awake () 
	{
		// Survives scene loads; adding it to one object per scene would leave duplicates.
		DontDestroyOnLoad(gameObject);
	}
}
