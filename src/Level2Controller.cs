/*
 * Runs the level's opening: starts audio, spawns clouds and holds the player without gravity. It
 * then steps the camera through fixed positions on a timeline. StickCamera puts MouseOrbit into
 * SetPosition mode, and CheckRestore returns it to orbiting after the hold.
 */
using UnityEngine;

public class Level2Controller : MonoBehaviour {
	public Transform cameraPosition;
	public Transform playerPosition;
	public float NumAnywhereClouds = 150;
	public float NumStaticClouds = 150;
	public Transform setCamera1;
	public Transform setCamera2;
	public Transform setCamera3;
	public Transform setCamera4;

	private float LevelStart;
	public Transform CloudHolder;

	private float CameraTimer;
	private float RestoreCameraTime;
	private float RestoreSpeedTime;
	private int StepComplete;
	
	void Start () {
		WoodenClouds.killCloudsByElev = false;
		AudioController.Play("Jungle", cameraPosition, 0.4f, 0f, 0f);
		AudioController.PlayMusic("LandingMusic", cameraPosition, 0.4f, 22f, 0f);
		
		LevelStart = Time.time;
		StickCamera(cameraPosition, false, 5f, 1f, 1f, 0f);
		playerPosition.rigidbody.useGravity = false;
		
		GameObject workObject;
		
		// The float division splits the count between two prefabs: 150 gives 75 of each, and an
		// odd 151 gives 76 of each.
		for(int i=0; i<NumAnywhereClouds/2; i++){
			workObject = Instantiate(Resources.Load("WoodenCloudLevel2")) as GameObject;
			AttachTo(CloudHolder, workObject.transform);
		}
		for(int i=0; i<NumAnywhereClouds/2; i++){
			workObject = Instantiate(Resources.Load("WoodenCloudLevel2Shadow")) as GameObject;
			AttachTo(CloudHolder, workObject.transform);
		}
		for(int i=0; i<NumStaticClouds; i++){
			workObject = Instantiate(Resources.Load("WoodenCloudLevel2Static")) as GameObject;
			AttachTo(CloudHolder, workObject.transform);
		}
	}
	
	/// <summary>
	/// With no parent set, clones stay at the scene root.
	/// </summary>
	private void AttachTo(Transform parent, Transform Child) {
		if(parent){
			Child.parent = parent;
		}
	}

	private void StickCamera(Transform position, bool follow = false, float Duration = 5f, float lerpSpeed = 1.0f, float slerpSpeed = 1.0f, float constantSpeedSeconds = 0f){	
		MouseOrbit mouseOrbit = cameraPosition.gameObject.GetComponent<MouseOrbit>();
		mouseOrbit.CameraMode = MouseOrbit.CameraModes.SetPosition;
		mouseOrbit.FollowPlayer = follow;
		mouseOrbit.SetPosition = position;
		mouseOrbit.LerpSpeed =  lerpSpeed;
		mouseOrbit.SlerpSpeed = slerpSpeed;
		mouseOrbit.ConstantSpeedSeconds = constantSpeedSeconds;
		
		// Any pending restore is cancelled, so the newest call decides when orbiting resumes. A
		// Duration of 0 leaves the camera fixed until changed.
		CameraTimer = 0;
		RestoreCameraTime = 0f;
		if(Duration > 0f){		
			CameraTimer = Duration;	
		}
	}
	
	private void SlowDownTime(float timeScale, float Duration = 0f) {
		Time.timeScale = timeScale;
		// Time.time advances at the new scale, so a Duration of 2 at scale 0.5 lasts 4 real
		// seconds.
		if(Duration > 0f){
			RestoreSpeedTime = Time.time + Duration;
		}
	}
	
	private void CheckRestore() {
		if(CameraTimer != 0){
			MouseOrbit mouseOrbit = cameraPosition.gameObject.GetComponent<MouseOrbit>();
			// The countdown starts only once the camera has arrived, so the hold lasts Duration
			// seconds from arrival.
			if(mouseOrbit.TargetReached){
				RestoreCameraTime = Time.time + CameraTimer;
				CameraTimer = 0;
			}
		}
		
		if(RestoreCameraTime != 0 && RestoreCameraTime < Time.time){
			RestoreCameraTime = 0;
			cameraPosition.gameObject.GetComponent<MouseOrbit>().CameraMode = MouseOrbit.CameraModes.MouseOrbit;
		}
		if(RestoreSpeedTime != 0 && RestoreSpeedTime < Time.time){
			RestoreSpeedTime = 0;
			Time.timeScale = 1;
		}
	}
	
	void Update () {
		CheckRestore();
		// Each step is gated by elapsed time and StepComplete, so it fires once. The checks are
		// not chained with else, so a long frame can run several steps at once.
		if(Time.time - LevelStart > 0.3f && StepComplete < 5) {
			StickCamera(setCamera1, false, 4f, 0.2f, 1f, 5f);
			StepComplete = 5;
		} if(Time.time - LevelStart > 5f && StepComplete < 12) {
			StickCamera(setCamera2, false, 4f, 0.2f, 0.1f, 1.5f);
			StepComplete = 12;
		} if(Time.time - LevelStart > 6.5f && StepComplete < 14) {
			StickCamera(setCamera3, false, 4f, 0.2f, 0.1f, 1.5f);
			StepComplete = 14;
		} if(Time.time - LevelStart > 8f && StepComplete < 15) {
			StickCamera(setCamera4, false, 4f, 0.2f, 0.4f, 4f);
			StepComplete = 15;
		} if(Time.time - LevelStart > 12f && StepComplete < 17) {
			StickCamera(setCamera4, true, 4f, 0.2f, 0.4f, 0f);
			StepComplete = 17;
		} if(Time.time - LevelStart > 12.1f && StepComplete < 18) {
			// Gravity returns 0.1 seconds after the camera switches to following.
			playerPosition.rigidbody.useGravity = true;
			StepComplete = 18;
		} if(Time.time - LevelStart > 20f && StepComplete < 19) {
			// At 20 seconds this forces orbiting even if a restore is still pending.
			cameraPosition.gameObject.GetComponent<MouseOrbit>().CameraMode = MouseOrbit.CameraModes.MouseOrbit;
			StepComplete = 19;
		}
	}
}
