/*
 * Switches between a headset camera and a regular camera. At start it picks by whether a headset
 * is detected, then each frame follows hot-plugging and two buttons. OculusEnabled is public and
 * static, so other scripts can read the current mode.
 */
using UnityEngine;

public class DetectOculus : MonoBehaviour
{
	public GameObject oculusCamera;
	public GameObject regularCamera;
	public bool RecenterOnEnable;

	/// <summary>
	/// Static, so it is shared by every instance and kept across scene loads.
	/// </summary>
	private static bool OculusAutoEnabled;
	private bool MessageCleared;

	public static bool OculusEnabled = false;

	private bool CheckOculusPresence()
	{
		int numHmd = Ovr.Hmd.Detect();
		return (numHmd > 0);
	}

	private float keySafeTime;
	public float keySafe = 0.5f;

	void Start() {
		if(CheckOculusPresence()){
			EnableOculus();
			OculusAutoEnabled = true;
		} else {
			DisableOculus();
			OculusAutoEnabled = false;
		}
	}
	
	void EnableOculus() {
		OculusEnabled = true;
		oculusCamera.SetActive(true);
		regularCamera.SetActive(false);
		if(RecenterOnEnable){
			Recenter();
		}
	}
	
	void DisableOculus() {
		OculusEnabled = false;
		oculusCamera.SetActive(false);
		regularCamera.SetActive(true);
	}
	
	void Recenter() {
		OVRManager.display.RecenterPose();
	}
	
	void Update() {
		// After either button is pressed, both are ignored for keySafe seconds, 0.5 by default.
		if(Time.time > keySafeTime){
			if(Input.GetButton("RecenterOculus")) {
				if(OculusEnabled){
					Recenter();
				}
				keySafeTime = Time.time + keySafe;
			}
			
			if(Input.GetButton("ToggleOculus")){
				if(OculusEnabled){
					DisableOculus();
				} else if(CheckOculusPresence()){
					EnableOculus();
				}
				keySafeTime = Time.time + keySafe;
			}
		}
		
		// Turning the headset off by button leaves OculusAutoEnabled true, so it is not switched
		// back on while still plugged in.
		if(!OculusAutoEnabled && CheckOculusPresence()){
			EnableOculus();
			OculusAutoEnabled = true;
			Debug.Log("Oculus Plugged In");
		}
		if(OculusAutoEnabled && !CheckOculusPresence()){
			DisableOculus();
			OculusAutoEnabled = false;
			Debug.Log("Oculus Unplugged");
		}
		
		if(MessageCleared && OVRManager.isHSWDisplayed){
			MessageCleared = false;
		}
		if(!MessageCleared && !OVRManager.isHSWDisplayed){
			Debug.Log("Safety Warning Closed");
			Recenter();
			MessageCleared = true;
		}	
	}
}
