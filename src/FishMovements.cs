/*
 * Moves a fish toward random destinations within maxDist and rerolls its speed every speedChange
 * seconds. While the tagged player is closer than scareDistance, the fish flees at a faster speed.
 * Update moves and turns the fish toward its destination and picks a new heading on arrival. The
 * fright lasts a random few seconds after the player was last near.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour {
	
	private float speedChangeTime;
	public float TurnSpeed = 10f;
	public float maxDist = 20f;
	private Vector3 destination;
	
	private float Speed = 5f;
	public bool lockY = true;
	public float yMin = 23.5f;
	public float yMax = 75f;

	public float scareDistance = 5f;
	public float scareTimeMin = 3f;
	public float scareTimeMax = 6f;
	public float scareSpeedMultiplier = 5f;
	public Transform player;
	private bool scared;
	private float scareTimeStamp;

	public float minSize = 0.6f;
	public float maxSize = 1.4f;
	public float minSpeed = 0.5f;
	public float maxSpeed = 3f;
	public float speedChange = 0.5f;
	
	public bool NoPlayer;

	void FindNewHeading() {
		FindNewHeading(false);
	}

	void FindNewHeading(bool scared) {
		// Redraws until a line to the destination hits nothing in layer mask 1. Scared draws use
		// the flee direction only for the first 20 attempts, then fall back to random ones.
		int attempts = 0;

		do {
			if(scared && attempts < 20){
				Vector3 scareVector = transform.position - player.position;
				// The heading is away from the player's position, and maxDist sets its length: 20
				// units with the defaults.
				destination = transform.position + maxDist * ( scareVector.normalized + (Random.insideUnitSphere * 0.2f));
			} else {
				destination = transform.position + maxDist * Random.insideUnitSphere;
			}
			if(lockY){
				destination.y = transform.position.y;
			} else {
				destination.y = Mathf.Clamp(destination.y, yMin, yMax);
			}
			attempts++;
		} while(Physics.Linecast(transform.position, destination, 1));	
	}
	
	void Start () {
		float tempSize = Random.Range(minSize, maxSize);
		transform.localScale = new Vector3(tempSize,tempSize,tempSize);
		if(!NoPlayer){
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		FindNewHeading();
		FindNewSpeed();
	}

	void FindNewSpeed() {
		FindNewSpeed(false);
	}

	void FindNewSpeed(bool scared) {
		if(scared){
			// The defaults give scared speeds of 2.5 to 15.
			Speed = Random.Range(minSpeed * scareSpeedMultiplier, maxSpeed * scareSpeedMultiplier);
		} else {
			Speed = Random.Range(minSpeed, maxSpeed);
		}
		speedChangeTime = Time.time + speedChange;
	}
	
	void Update () {
		// Zero means no fright timer is running.
		if(scareTimeStamp != 0 && scareTimeStamp < Time.time ){
			scared = false;
			scareTimeStamp = 0;
		}
		
		if(player && Vector3.Distance(player.position, transform.position) < scareDistance){
			if(!scared){
				scared = true;
				// Setting the speed timer in the past and the destination on the fish makes this
				// same frame pick a scared heading and a scared speed.
				speedChangeTime = Time.time - 1f;
				destination = transform.position;
			}
			// Re-armed every frame the player is near, so with the defaults the fright lasts 3 to
			// 6 seconds after the player leaves.
			scareTimeStamp = Time.time + Random.Range(scareTimeMin, scareTimeMax);
		}
		
		if(Vector3.Distance(transform.position, destination) > 0.1f) {
			transform.position = Vector3.MoveTowards(transform.position, destination, Speed * Time.deltaTime);
			if(Vector3.Magnitude(destination - transform.position) > 0.1f){
				Quaternion rotation = Quaternion.LookRotation(destination - transform.position);
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, TurnSpeed * Time.deltaTime);
			}
		} else {
			FindNewHeading(scared);
		}
		
		if(Time.time > speedChangeTime) {
			FindNewSpeed(scared);	
		}			
	}
}
