/*
 * When the tagged player enters the trigger, moves it and the main camera by the offset from
 * fromObject to toObject.
 */
using UnityEngine;

public class HandlePipeTeleport : MonoBehaviour {
	
	public Transform fromObject;
	public Transform toObject;
	private Vector3 moveTo;
	private Transform camera;
	
	void Start () {
		// Computed once, so moving either end later has no effect.
		moveTo = toObject.position - fromObject.position;
		camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	void OnTriggerEnter( Collider other ){
		if(other.tag == "Player"){
			other.transform.position += moveTo;
			camera.position += moveTo;
			camera.gameObject.GetComponent<MouseOrbit>().CameraFollow();
		}
	}
}
