using UnityEngine;

/// <summary>
/// A cloud. While killCloudsByElev is on, a cloud that is below killElevation destroys itself.
/// </summary>
public class WoodenClouds : MonoBehaviour {
	/// <summary>
	/// Static, so one switch covers every cloud; Level2Controller turns it off.
	/// </summary>
	public static bool killCloudsByElev = true;
	public float killElevation = -20f;

	void Update () {
		if(killCloudsByElev && transform.position.y < killElevation){
			Destroy(gameObject);
		}
	}
}
