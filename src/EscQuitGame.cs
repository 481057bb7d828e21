/*
 * Quits the application when the Escape key is released.
 */
using UnityEngine;

public class EscQuitGame : MonoBehaviour {
	
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)){ // ESC
			Application.Quit();
		}
	}
}
