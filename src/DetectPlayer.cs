using UnityEngine;

/// <summary>
/// Trigger sensor that reports whether a matching collider is inside, and can push objects tagged
/// BounceTarget.
/// </summary>
public class DetectPlayer : MonoBehaviour {
	private bool TriggerState;
	public string SensorTarget = string.Empty;
	public string otherTarget = string.Empty;
	public string BounceTarget = string.Empty;
	public float BounceForce = 100f;
	public bool StayOn;
	
	public bool GetTriggerState {
		get { return TriggerState; }
	}
	
	void OnTriggerEnter(Collider other) {
		
		// An empty SensorTarget matches any collider.
		if (SensorTarget == string.Empty || other.gameObject.tag == SensorTarget || other.gameObject.tag == otherTarget){
			TriggerState = true;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (BounceTarget != string.Empty && other.gameObject.tag == BounceTarget ){			
			// Pushes along world forward, scaled by the step's deltaTime.
			other.rigidbody.AddForce(Vector3.forward * BounceForce * Time.deltaTime);
		}
	}
	void OnTriggerExit(Collider other) {
		if (SensorTarget == string.Empty || other.gameObject.tag == SensorTarget || other.gameObject.tag == otherTarget){
			// With StayOn, the state latches true after the first entry.
			if(!StayOn){
				TriggerState = false;
				
			}
		}
	}
}
