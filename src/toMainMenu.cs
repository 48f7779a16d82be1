using UnityEngine;

public class toMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(KeyCode.Escape)){
			
			// On Android, Escape is the back button. The scene name must match a scene in the
			// build settings.
			Application.LoadLevel("BPK_MainMenu");
		}	
	}
}
