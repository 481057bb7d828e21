using UnityEngine;

public class Flicker : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// About one frame in ten toggles the light, so the flicker rate follows the frame rate.
		if(Random.Range(0f, 1f) > 0.9f){
			if(light.enabled){
				light.enabled = false;
			} else {
				light.enabled = true;
			}
		}
	}
}
