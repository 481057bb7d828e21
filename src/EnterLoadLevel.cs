/*
 * Releasing Enter or 1 loads scene index 1; releasing 2 loads scene index 2.
 */
using UnityEngine;

public class EnterLoadLevel : MonoBehaviour {
	
	private void Update(){
		if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Alpha1)){ // ENTER
			Application.LoadLevel(1);
		}
		if(Input.GetKeyUp(KeyCode.Alpha2)){ 
			Application.LoadLevel(2);
		}
	}
}
