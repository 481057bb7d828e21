using UnityEngine;

/// <summary>
/// Main camera. Orbits its target (the Player) by the mouse, or, in SetPosition mode, flies to a
/// set shot for scripted scenes such as the level 2 intro.
/// </summary>
public class MouseOrbit : MonoBehaviour {
	public enum CameraModes { MouseOrbit, SetPosition }
	public CameraModes CameraMode = CameraModes.MouseOrbit;

	public Transform target;
	public float distance = 10f;
	/// <summary>
	/// Degrees turned per unit of mouse axis.
	/// </summary>
	public float xSpeed = 5f;
	public float ySpeed = 3f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public bool FollowPlayer;
	public Transform SetPosition;
	public float LerpSpeed = 1f;
	public float SlerpSpeed = 1f;
	/// <summary>
	/// Above 0 the camera flies at the constant speed that covers the shot in this many seconds;
	/// otherwise it lerps at LerpSpeed.
	/// </summary>
	public float ConstantSpeedSeconds;

	private float x;
	private float y;
	private Transform shot;
	private Vector3 shotStart;

	/// <summary>
	/// Level2Controller starts each shot's hold from this.
	/// </summary>
	public bool TargetReached {
		get { return CameraMode == CameraModes.SetPosition && Vector3.Distance(transform.position, SetPosition.position) < 0.1f; }
	}

	void Start () {
		if(!target){
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}

	void Update () {
		if(CameraMode == CameraModes.SetPosition){
			FlyToSetPosition();
		} else {
			shot = null;
			x += Input.GetAxis("Mouse X") * xSpeed;
			y = Mathf.Clamp(y - Input.GetAxis("Mouse Y") * ySpeed, yMinLimit, yMaxLimit);
			CameraFollow();
		}
	}

	/// <summary>
	/// Places the camera at once, distance from the target at the orbit angles, looking at it.
	/// </summary>
	public void CameraFollow() {
		transform.rotation = Quaternion.Euler(y, x, 0);
		transform.position = target.position - transform.rotation * Vector3.forward * distance;
	}

	void FlyToSetPosition() {
		// A new shot measures its constant speed from where the camera is when it begins.
		if(shot != SetPosition){
			shot = SetPosition;
			shotStart = transform.position;
		}
		if(ConstantSpeedSeconds > 0){
			float speed = Vector3.Distance(shotStart, SetPosition.position) / ConstantSpeedSeconds;
			transform.position = Vector3.MoveTowards(transform.position, SetPosition.position, speed * Time.deltaTime);
		} else {
			transform.position = Vector3.Lerp(transform.position, SetPosition.position, LerpSpeed * Time.deltaTime);
		}
		Quaternion look = SetPosition.rotation;
		if(FollowPlayer){
			look = Quaternion.LookRotation(target.position - transform.position);
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, look, SlerpSpeed * Time.deltaTime);
	}
}
