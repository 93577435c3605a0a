using UnityEngine;
using UnityEngine.SceneManagement;

public class auto_next_scene_event : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void next_scene()
	{
		// The "introduction" scene must be in the build settings, or loading fails.
		SceneManager.LoadScene("introduction");
	}
}
