using UnityEngine;

public class Floats : MonoBehaviour {
	public float Density = 6f;
	public float emergencyWaterShutoffElev = 120f;
	public float airDrag;
	public bool Underwater;
	public float WaterElevation;
	public float Upforce;
	
	void Update(){
		if(Underwater){
			// Force is added every frame in Update instead of FixedUpdate, so lift depends on
			// frame rate.
			gameObject.rigidbody.AddForce(0,Upforce,0);
		}
	}
}
