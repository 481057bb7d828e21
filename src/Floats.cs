/*
 * Pushes the rigidbody up by Upforce each physics step while Underwater is set.
 */
using UnityEngine;

public class Floats : MonoBehaviour {
	public float Density = 6f;
	public float emergencyWaterShutoffElev = 120f;
	public float airDrag;
	public bool Underwater;
	public float WaterElevation;
	public float Upforce;
	
	void FixedUpdate(){
		if(Underwater){
			gameObject.rigidbody.AddForce(0,Upforce,0);
		}
	}
}
